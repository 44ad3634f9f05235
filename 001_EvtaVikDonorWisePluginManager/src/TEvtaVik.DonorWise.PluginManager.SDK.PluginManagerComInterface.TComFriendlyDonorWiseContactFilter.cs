namespace EvtaVik.DonorWise.PluginManager
{
    internal partial class ContactFilterAdapter : IComFriendlyDonorWiseContactFilter
    {
    }
}
