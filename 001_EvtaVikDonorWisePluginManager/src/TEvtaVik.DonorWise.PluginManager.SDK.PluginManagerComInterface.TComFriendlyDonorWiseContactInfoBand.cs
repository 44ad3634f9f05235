namespace EvtaVik.DonorWise.PluginManager
{
    internal partial class ContactTabAdapter : IComFriendlyDonorWiseContactTab
    {
    }
}
