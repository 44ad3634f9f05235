namespace EvtaVik.DonorWise.PluginManager
{
    internal partial class GLPluginAdapter : IComFriendlyDonorWiseGeneralLedgerPlugin
    {
    }
}
