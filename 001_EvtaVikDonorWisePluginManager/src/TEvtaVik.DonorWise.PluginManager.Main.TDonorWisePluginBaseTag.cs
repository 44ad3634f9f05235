namespace EvtaVik.DonorWise.PluginManager
{
    internal partial class ConfigTabAdapter : IComFriendlyDonorWiseConfigTab
    {
    }
}
