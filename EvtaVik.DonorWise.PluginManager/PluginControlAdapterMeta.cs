namespace EvtaVik.DonorWise.PluginManager
{
    using System;
    using System.Runtime.InteropServices;
    using Borland.Delphi;

    internal partial class PluginControlAdapter : IComFriendlyPluginControl
    {
        /// <summary>
        /// Metaclass of PluginControlAdapter: the Self of its class methods.
        /// </summary>
        [CLSCompliant(false)]
        [ComVisible(false)]
        public class PluginControlAdapterMeta : __na21253d601aa31a4612b438b
        {
            public PluginControlAdapterMeta() { FInstanceTypeHandle = typeof(PluginControlAdapter).TypeHandle; }
        }
    }
}
