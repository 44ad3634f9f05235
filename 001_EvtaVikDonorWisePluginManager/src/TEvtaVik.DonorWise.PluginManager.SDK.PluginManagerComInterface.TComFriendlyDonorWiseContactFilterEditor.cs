namespace EvtaVik.DonorWise.PluginManager
{
    internal partial class ContactFilterEditorAdapter : IComFriendlyDonorWiseContactFilterEditor
    {
    }
}
