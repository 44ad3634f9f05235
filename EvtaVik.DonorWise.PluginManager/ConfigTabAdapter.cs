/*
 * Wraps a plugin's IDonorWiseConfigTab so that it can be handed out as an
 * IComFriendlyDonorWiseConfigTab. Each interface member is an explicit implementation that calls
 * the internal method of the same name, and that method forwards straight to the wrapped tab.
 * GetControl also wraps the tab's control in a new PluginControlAdapter, so the caller only ever
 * sees COM-friendly types. The remaining public and static members delegate to Borland.Delphi's
 * TObjectHelper, and the static constructor makes sure the Plugins unit is initialized before this
 * class is used.
 */
using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Borland.Delphi;
using EvtaVik.DonorWise.SDK;

namespace EvtaVik.DonorWise.PluginManager
{
    internal partial class ConfigTabAdapter : IComFriendlyDonorWiseConfigTab
    {
        /// <summary>
        /// The wrapped tab, set once by the constructor; every forwarded call goes through it, so
        /// it must be non-null for any of them to work.
        /// </summary>
        internal IDonorWiseConfigTab FConfigTab;

        internal ConfigTabAdapter([In] IDonorWiseConfigTab ConfigTab)
        {
            FConfigTab = ConfigTab;
        }

        internal IComFriendlyPluginControl GetControl()
        {
            // A new adapter is made on each call, so two calls give two distinct wrappers around
            // whatever controls the tab returns.
            return new PluginControlAdapter(FConfigTab.GetControl());
        }

        IComFriendlyPluginControl IComFriendlyDonorWiseConfigTab.GetControl()
        {
            return GetControl();
        }

        internal string TabName()
        {
            return FConfigTab.TabName();
        }

        string IComFriendlyDonorWiseConfigTab.TabName()
        {
            return TabName();
        }

        internal void ReadValues()
        {
            // ReadValues and ApplyValues add nothing of their own; when and in what order they run
            // is left to the caller and the wrapped tab.
            FConfigTab.ReadValues();
        }

        void IComFriendlyDonorWiseConfigTab.ReadValues()
        {
            ReadValues();
        }

        internal void ApplyValues()
        {
            FConfigTab.ApplyValues();
        }

        void IComFriendlyDonorWiseConfigTab.ApplyValues()
        {
            ApplyValues();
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
        public static string ClassName([In] ConfigTabAdapterMeta Self)
        {
            return TObjectHelper.ClassName(Self);
        }

        [TMethod(4)]
        public static bool ClassNameIs([In] ConfigTabAdapterMeta Self, [In] string Name)
        {
            return TObjectHelper.ClassNameIs(Self, Name);
        }

        [TMethod(4)]
        [return: TAliasType(typeof(__na21253d601aa31a4612b438b))]
        public static __na21253d601aa31a4612b438b ClassParent([In] ConfigTabAdapterMeta Self)
        {
            return TObjectHelper.ClassParent(Self);
        }

        [TMethod(4)]
        public static Type ClassInfo([In] ConfigTabAdapterMeta Self)
        {
            return TObjectHelper.ClassInfo(Self);
        }

        [TMethod(4)]
        public static bool InheritsFrom([In] ConfigTabAdapterMeta Self, __na21253d601aa31a4612b438b AClass)
        {
            return TObjectHelper.InheritsFrom(Self, AClass);
        }

        [TMethod(4)]
        public static MemberInfo MethodAddress([In] ConfigTabAdapterMeta Self, [In] string AName)
        {
            return TObjectHelper.MethodAddress(Self, AName);
        }

        [TMethod(4)]
        public static string MethodName([In] ConfigTabAdapterMeta Self, MemberInfo ACode)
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

        /// <summary>
        /// RunClassConstructor forces the Plugins type's static initialization to run first, no
        /// matter which adapter class is touched first.
        /// </summary>
        static ConfigTabAdapter()
        {
            RuntimeHelpers.RunClassConstructor(typeof(EvtaVik.DonorWise.PluginManager.Units.Plugins).TypeHandle);
        }
    }
}
