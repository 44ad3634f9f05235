namespace EvtaVik.DonorWise.PluginManager
{
    internal partial class MainScreenAdapter : IComFriendlyDonorWiseMainScreen
    {
    }
}
