namespace EvtaVik.DonorWise.PluginManager
{
    using System;
    using System.Runtime.InteropServices;
    using Borland.Delphi;

    internal partial class ConfigTabAdapter : IComFriendlyDonorWiseConfigTab
    {
        /// <summary>
        /// Metaclass of ConfigTabAdapter: the Self of its class methods.
        /// </summary>
        [CLSCompliant(false)]
        [ComVisible(false)]
        public class ConfigTabAdapterMeta : __na21253d601aa31a4612b438b
        {
            public ConfigTabAdapterMeta() { FInstanceTypeHandle = typeof(ConfigTabAdapter).TypeHandle; }
        }
    }
}
