namespace EvtaVik.DonorWise.PluginManager
{
    internal partial class ContactInfoBandAdapter : IComFriendlyDonorWiseContactInfoBand
    {
    }
}
