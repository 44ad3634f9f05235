/*
 * Declares the COM contract for listing and creating plugins and the class that exposes it. With
 * ClassInterfaceType.None, COM clients reach the class only through IDonorWisePluginManager, and
 * the fixed Guids keep its COM identity the same across builds.
 */
namespace EvtaVik.DonorWise.PluginManager
{
    using System;
    using System.Runtime.InteropServices;

    [Guid("03EFCDE8-394B-4D77-B84D-05884F698C93"), ComVisible(true)]
    public interface IDonorWisePluginManager
    {
        void Init(string PluginPath);
        void ListGLPlugins(out string[] PluginCodes, out string[] Descriptions);
        IComFriendlyDonorWiseGeneralLedgerPlugin CreateGLPlugin(string PluginCode);
        void ListPlugins(out string[] PluginCodes, out string[] Descriptions);
        IComFriendlyDonorWisePlugIn CreatePlugin(IComFriendlyDonorWiseApp DonorWiseApp, string PluginCode);
    }

    [ComVisible(true), Guid("80329E78-26F2-40EE-896D-71A9C835F497"), ClassInterface(ClassInterfaceType.None)]
    public partial class TDonorWisePluginManager : IDonorWisePluginManager
    {
    }
}
