/*
 * Passes a plugin's IPluginControl to COM callers as an IComFriendlyPluginControl, forwarding the
 * container-hosting, resize and tab-key calls unchanged. Unlike the other adapters, it implements
 * the interface with public methods directly, with no internal layer in between. Its remaining
 * members delegate to TObjectHelper, and the static constructor runs the Plugins unit's
 * initialization first.
 */
using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Borland.Delphi;
using EvtaVik.DonorWise.SDK;

namespace EvtaVik.DonorWise.PluginManager
{
    internal partial class PluginControlAdapter : IComFriendlyPluginControl
    {
        /// <summary>
        /// Set only by the constructor, which does not check it, so it holds whatever the wrapped
        /// screen or tab returned.
        /// </summary>
        internal IPluginControl FControl;

        internal PluginControlAdapter(IPluginControl Control)
        {
            FControl = Control;
        }

        /// <summary>
        /// The container is given as a raw window handle plus its size; hosting the control inside
        /// that window is done by the plugin's control.
        /// </summary>
        public void LoadIntoContainer(IntPtr ContainerWindow, int Width, int Height)
        {
            FControl.LoadIntoContainer(ContainerWindow, Width, Height);
        }

        public void Resize(int Width, int Height)
        {
            FControl.Resize(Width, Height);
        }

        public bool ProcessTabKey(bool forward)
        {
            // The forward flag is passed through, and the meaning of the returned flag is decided
            // by the wrapped control.
            return FControl.ProcessTabKey(forward);
        }

        public void Free()
        {
            TObjectHelper.Free(this);
        }

        [return: TAliasType(typeof(__na21253d601aa31a4612b438b))]
        public __na21253d601aa31a4612b438b ClassType()
        {
            return TObjectHelper.ClassType(this);
        }

        [TMethod(4)]
        public static string ClassName([In] PluginControlAdapterMeta Self)
        {
            return TObjectHelper.ClassName(Self);
        }

        [TMethod(4)]
        public static bool ClassNameIs([In] PluginControlAdapterMeta Self, [In] string Name)
        {
            return TObjectHelper.ClassNameIs(Self, Name);
        }

        [TMethod(4)]
        [return: TAliasType(typeof(__na21253d601aa31a4612b438b))]
        public static __na21253d601aa31a4612b438b ClassParent([In] PluginControlAdapterMeta Self)
        {
            return TObjectHelper.ClassParent(Self);
        }

        [TMethod(4)]
        public static Type ClassInfo([In] PluginControlAdapterMeta Self)
        {
            return TObjectHelper.ClassInfo(Self);
        }

        [TMethod(4)]
        public static bool InheritsFrom([In] PluginControlAdapterMeta Self, __na21253d601aa31a4612b438b AClass)
        {
            return TObjectHelper.InheritsFrom(Self, AClass);
        }

        [TMethod(4)]
        public static MemberInfo MethodAddress([In] PluginControlAdapterMeta Self, [In] string AName)
        {
            return TObjectHelper.MethodAddress(Self, AName);
        }

        [TMethod(4)]
        public static string MethodName([In] PluginControlAdapterMeta Self, MemberInfo ACode)
        {
            return TObjectHelper.MethodName(Self, ACode);
        }

        public object FieldAddress([In] string AName)
        {
            return TObjectHelper.FieldAddress(this, AName);
        }

        public void Dispatch(ref object Message)
        {
            TObjectHelper.Dispatch(this, ref Message);
        }

        static PluginControlAdapter()
        {
            // Runs the Plugins type's class constructor before this class is first used.
            RuntimeHelpers.RunClassConstructor(typeof(EvtaVik.DonorWise.PluginManager.Units.Plugins).TypeHandle);
        }
    }
}
