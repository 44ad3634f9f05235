namespace EvtaVik.DonorWise.PluginManager
{
    internal partial class PlugInAdapter : IComFriendlyDonorWisePlugIn
    {
    }
}
