namespace EvtaVik.DonorWise.PluginManager
{
    using System;
    using System.Runtime.InteropServices;
    using Borland.Delphi;

    internal partial class PlugInAdapter : IComFriendlyDonorWisePlugIn
    {
        /// <summary>
        /// Metaclass of PlugInAdapter: the Self of its class methods.
        /// </summary>
        [CLSCompliant(false)]
        [ComVisible(false)]
        public class PlugInAdapterMeta : __na21253d601aa31a4612b438b
        {
            public PlugInAdapterMeta() { FInstanceTypeHandle = typeof(PlugInAdapter).TypeHandle; }
        }
    }
}
