namespace EvtaVik.DonorWise.PluginManager
{
    internal partial class PluginControlAdapter : IComFriendlyPluginControl
    {
    }
}
