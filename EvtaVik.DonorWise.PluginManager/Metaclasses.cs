/*
 * Gives TDonorWisePluginManager and GLPluginAdapter each a nested metaclass that serves as a class
 * reference and factory. The first time a metaclass type is used, its static constructor stores a
 * new metaclass instance in the outer class's private static FMetaclass field. It then forces the
 * outer class's static constructor to run. CreateInstance on a metaclass builds a new outer
 * instance, and the adapter's version passes along the given ledger plugin.
 */
using System;
using System.Runtime.InteropServices;
using Borland.Delphi;
using EvtaVik.DonorWise.SDK;

namespace EvtaVik.DonorWise.PluginManager
{
    #region ComClasses

    [TUnitName("EvtaVik.DonorWise.PluginManager.Main")]
    public partial class TDonorWisePluginManager : IDonorWisePluginManager
    {
        #region Class Constructor Support

        [CLSCompliant(false)]
        [ComVisible(false)]
        public class PluginManagerMetaclass : __na21253d601aa31a4612b438b
        {
            //This is a constructor in the class that supports Delphi-style class constructors
            public PluginManagerMetaclass() { FInstanceTypeHandle = typeof(TDonorWisePluginManager).TypeHandle; }

            static PluginManagerMetaclass()
            {
                // FMetaclass is assigned before the outer static constructor is triggered, so any
                // code there that reads FMetaclass finds it already set.
                FMetaclass = new PluginManagerMetaclass();
                // RunClassConstructor runs the outer type's static constructor at most once, and
                // does nothing if that constructor has already run.
                System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TDonorWisePluginManager).TypeHandle);
            }

            //Create method for class factory support
            public virtual object CreateInstance()
            {
                return new TDonorWisePluginManager();
            }
        }

        #endregion

        #region Class constructor

        private static PluginManagerMetaclass FMetaclass;

        #endregion

    }
    #endregion

    partial class GLPluginAdapter : IComFriendlyDonorWiseGeneralLedgerPlugin
    {
        #region Class Constructor Support

        [CLSCompliant(false)]
        [ComVisible(false)]
        public class GLPluginAdapterMetaclass : __na21253d601aa31a4612b438b
        {
            //This is a constructor in the class that supports Delphi-style class constructors
            public GLPluginAdapterMetaclass() { FInstanceTypeHandle = typeof(GLPluginAdapter).TypeHandle; }

            static GLPluginAdapterMetaclass()
            {
                FMetaclass = new GLPluginAdapterMetaclass();
                // The adapter follows the same order: store FMetaclass first, then run the outer
                // static constructor.
                System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(GLPluginAdapter).TypeHandle);
            }

            //Create method for class factory support
            public virtual object CreateInstance(IDonorWiseGeneralLedgerPlugin Plugin)
            {
                // Each call returns a fresh adapter around the given plugin, and no instance is
                // cached.
                return new GLPluginAdapter(Plugin);
            }
        }
        #endregion

        #region Class constructor

        private static GLPluginAdapterMetaclass FMetaclass;

        #endregion
    }
}
