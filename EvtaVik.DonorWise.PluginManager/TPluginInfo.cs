/*
 * Holds a description text and a System.Type, and its static constructor makes the Main unit
 * type's static initializer run before first use.
 */
using System;
using System.Runtime.InteropServices;

using Borland.Delphi;
using Borland.Delphi.Units;

namespace EvtaVik.DonorWise.PluginManager {

    [StructLayout(LayoutKind.Auto)]
    [TUnitNameAttribute(@"EvtaVik.DonorWise.PluginManager.Main")]
    public struct TPluginInfo {

        public string Description;
        public Type _Type;

        static TPluginInfo() {
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(EvtaVik.DonorWise.PluginManager.Units.Main).TypeHandle);
        }

    }
}
