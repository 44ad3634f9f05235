/*
 * Holds a description text and a System.Type; its static constructor makes the Main unit type's
 * static initializer run before this struct is first used.
 */
using System;
using System.Runtime.InteropServices;

using Borland.Delphi;
using Borland.Delphi.Units;

namespace EvtaVik.DonorWise.PluginManager {

    [StructLayout(LayoutKind.Auto)]
    [TUnitNameAttribute(@"EvtaVik.DonorWise.PluginManager.Main")]
    public struct TGLPluginInfo {

        public string Description;
        public Type _Type;

        static TGLPluginInfo() {
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(EvtaVik.DonorWise.PluginManager.Units.Main).TypeHandle);
        }

    }
}
