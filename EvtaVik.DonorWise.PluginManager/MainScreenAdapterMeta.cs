namespace EvtaVik.DonorWise.PluginManager
{
    using System;
    using System.Runtime.InteropServices;
    using Borland.Delphi;

    internal partial class MainScreenAdapter : IComFriendlyDonorWiseMainScreen
    {
        /// <summary>
        /// Metaclass of MainScreenAdapter: the Self of its class methods.
        /// </summary>
        [CLSCompliant(false)]
        [ComVisible(false)]
        public class MainScreenAdapterMeta : __na21253d601aa31a4612b438b
        {
            public MainScreenAdapterMeta() { FInstanceTypeHandle = typeof(MainScreenAdapter).TypeHandle; }
        }
    }
}
