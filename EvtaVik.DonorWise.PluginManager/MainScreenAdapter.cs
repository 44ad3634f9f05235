/*
 * Presents a plugin's IDonorWiseMainScreen as an IComFriendlyDonorWiseMainScreen. Explicit
 * interface members call internal methods of the same name, and those pass straight through to the
 * wrapped screen, so refresh, modified-state, save and cancel decisions all stay with the plugin.
 * GetControl is the one member that converts a value: it wraps the returned control in a
 * PluginControlAdapter. Object-style members such as Free and ClassName delegate to TObjectHelper,
 * and the static constructor runs the Plugins unit's initialization first.
 */
using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Borland.Delphi;
using EvtaVik.DonorWise.SDK;

namespace EvtaVik.DonorWise.PluginManager
{
    internal partial class MainScreenAdapter : IComFriendlyDonorWiseMainScreen
    {
        /// <summary>
        /// Assigned only in the constructor; the adapter holds no other state, so its behaviour is
        /// exactly that of this screen.
        /// </summary>
        internal IDonorWiseMainScreen FMainScreen;

        internal MainScreenAdapter([In] IDonorWiseMainScreen MainScreen)
        {
            FMainScreen = MainScreen;
        }

        internal IComFriendlyPluginControl GetControl()
        {
            // A fresh PluginControlAdapter is made on each call; nothing is cached here.
            return new PluginControlAdapter(FMainScreen.GetControl());
        }

        IComFriendlyPluginControl IComFriendlyDonorWiseMainScreen.GetControl()
        {
            return GetControl();
        }

        internal bool CanRefresh()
        {
            // This only reports the screen's answer. The adapter does not check it before Refresh,
            // so a caller that wants that guard must call CanRefresh itself.
            return FMainScreen.CanRefresh();
        }

        bool IComFriendlyDonorWiseMainScreen.CanRefresh()
        {
            return CanRefresh();
        }

        internal void Refresh()
        {
            FMainScreen.Refresh();
        }

        void IComFriendlyDonorWiseMainScreen.Refresh()
        {
            Refresh();
        }

        internal bool Modified()
        {
            // Modified, Save and Cancel map one to one onto the screen; any rule about calling
            // Save or Cancel only when Modified is true lives with the caller or the screen, not
            // here.
            return FMainScreen.Modified();
        }

        bool IComFriendlyDonorWiseMainScreen.Modified()
        {
            return Modified();
        }

        internal void Save()
        {
            FMainScreen.Save();
        }

        void IComFriendlyDonorWiseMainScreen.Save()
        {
            Save();
        }

        internal void Cancel()
        {
            FMainScreen.Cancel();
        }

        void IComFriendlyDonorWiseMainScreen.Cancel()
        {
            Cancel();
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
        public static string ClassName([In] MainScreenAdapterMeta Self)
        {
            return TObjectHelper.ClassName(Self);
        }

        [TMethod(4)]
        public static bool ClassNameIs([In] MainScreenAdapterMeta Self, [In] string Name)
        {
            return TObjectHelper.ClassNameIs(Self, Name);
        }

        [TMethod(4)]
        [return: TAliasType(typeof(__na21253d601aa31a4612b438b))]
        public static __na21253d601aa31a4612b438b ClassParent([In] MainScreenAdapterMeta Self)
        {
            return TObjectHelper.ClassParent(Self);
        }

        [TMethod(4)]
        public static Type ClassInfo([In] MainScreenAdapterMeta Self)
        {
            return TObjectHelper.ClassInfo(Self);
        }

        [TMethod(4)]
        public static bool InheritsFrom([In] MainScreenAdapterMeta Self, __na21253d601aa31a4612b438b AClass)
        {
            return TObjectHelper.InheritsFrom(Self, AClass);
        }

        [TMethod(4)]
        public static MemberInfo MethodAddress([In] MainScreenAdapterMeta Self, [In] string AName)
        {
            return TObjectHelper.MethodAddress(Self, AName);
        }

        [TMethod(4)]
        public static string MethodName([In] MainScreenAdapterMeta Self, MemberInfo ACode)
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
        /// Forces the Plugins type's class constructor to run before any member of this adapter is
        /// used.
        /// </summary>
        static MainScreenAdapter()
        {
            RuntimeHelpers.RunClassConstructor(typeof(EvtaVik.DonorWise.PluginManager.Units.Plugins).TypeHandle);
        }
    }
}
