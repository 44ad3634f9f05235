/*
 * Finds plugin types by loading every DLL in one folder, then lets a host list them and create
 * instances by type name. Init fills one array of general ledger plugin types and one of general
 * plugin types; the List methods turn an array into full names and descriptions, and the Create
 * methods look a name up in the same array, construct it and wrap it in a COM-friendly adapter.
 * Init must run first: before it both arrays are empty, so lists come back empty and every create
 * throws. Each explicit IDonorWisePluginManager member forwards to its protected internal
 * counterpart.
 */
using System;
using EvtaVik.DonorWise.SDK;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;

namespace EvtaVik.DonorWise.PluginManager {
  public partial class TDonorWisePluginManager : IDonorWisePluginManager {
    internal string FPluginPath;
    /// <summary>
    /// Start as empty arrays rather than null, so the List and Create methods work before Init.
    /// </summary>
    internal Type[] FGLPlugins = new Type[0];
    internal Type[] FPlugins = new Type[0];
    protected internal void Init(string PluginPath) {
      FPluginPath = PluginPath;
      // Only the top folder is searched; a missing folder throws here, before the lists below are
      // cleared, so earlier results stay.
      string[] PluginFilenames = Directory.GetFiles(PluginPath, "*.dll");
      Type[] AssemblyTypes;
      Assembly PluginAssembly;
      // Clearing here makes a repeated Init replace the earlier lists instead of appending to
      // them.
      FGLPlugins = new Type[0];
      FPlugins = new Type[0];
      foreach (string PluginFilename in PluginFilenames) {
        // A file that fails to load or to list its types throws out of Init, leaving the lists
        // holding only types found in earlier files.
        PluginAssembly = Assembly.LoadFrom(PluginFilename);
        AssemblyTypes = PluginAssembly.GetTypes();
        foreach (Type AssemblyType in AssemblyTypes) {
          // The two checks are independent, so a type implementing both interfaces appears in both
          // arrays.
          if (typeof(IDonorWiseGeneralLedgerPlugin).IsAssignableFrom(AssemblyType)) {
            // Growing by one per match keeps types in discovery order, which is the order the List
            // methods return.
            Array.Resize(ref FGLPlugins, FGLPlugins.Length + 1);
            FGLPlugins[FGLPlugins.Length-1] = AssemblyType;
          }
          if (typeof(IDonorWisePlugIn).IsAssignableFrom(AssemblyType)) {
            Array.Resize(ref FPlugins, FPlugins.Length + 1);
            FPlugins[FPlugins.Length-1] = AssemblyType;
          }
        }
      }
    }

    void IDonorWisePluginManager.Init(string PluginPath) {
      Init(PluginPath);
    }
    protected internal void ListGLPlugins(out string[] PluginCodes, out string[] Descriptions) {
      int PC;
      PluginCodes = new string[FGLPlugins.Length];
      Descriptions = new string[FGLPlugins.Length];
      for (PC = 0; PC <= FGLPlugins.Length-1; PC++) {
        // FullName is the code CreateGLPlugin matches on, so any listed code can be passed
        // straight back.
        PluginCodes[PC] = FGLPlugins[PC].FullName;
        Descriptions[PC] = Units.Main.GetTypeDescription(FGLPlugins[PC]);
      }
    }

    void IDonorWisePluginManager.ListGLPlugins(out string[] PluginCodes, out string[] Descriptions) {
      ListGLPlugins(out PluginCodes, out Descriptions);
    }
    protected internal IComFriendlyDonorWiseGeneralLedgerPlugin CreateGLPlugin(string PluginCode) {
      int ThisOne;
      Type PluginType = null;
      for (ThisOne = 0; ThisOne <= FGLPlugins.Length-1; ThisOne++) {
        // Both sides are upper-cased, so "x.y.Ledger" and "X.Y.LEDGER" pick the same type, and the
        // first match wins. A null PluginCode throws NullReferenceException here, but with no
        // plugins loaded the loop never runs and the not-found exception is thrown instead.
        if (PluginCode.ToUpper()==FGLPlugins[ThisOne].FullName.ToUpper()) {
          PluginType = FGLPlugins[ThisOne];
          break;
        }
      }
      if (PluginType==null)
        throw new Exception("Plugin Type ["+PluginCode+"] not found.");
      // Each call builds a new instance; a type without a public parameterless constructor makes
      // Activator.CreateInstance throw.
      return Units.GL.CreateComFriendlyGLPluginAdapter((IDonorWiseGeneralLedgerPlugin)Activator.CreateInstance(PluginType));
    }

    IComFriendlyDonorWiseGeneralLedgerPlugin IDonorWisePluginManager.CreateGLPlugin(string PluginCode) {
      return CreateGLPlugin(PluginCode);
    }
    protected internal void ListPlugins(out string[] PluginCodes, out string[] Descriptions) {
      int PC;
      PluginCodes = new string[FPlugins.Length];
      Descriptions = new string[FPlugins.Length];
      for (PC = 0; PC <= FPlugins.Length-1; PC++) {
        PluginCodes[PC] = FPlugins[PC].FullName;
        Descriptions[PC] = Units.Main.GetTypeDescription(FPlugins[PC]);
      }
    }

    void IDonorWisePluginManager.ListPlugins(out string[] PluginCodes, out string[] Descriptions) {
      ListPlugins(out PluginCodes, out Descriptions);
    }
    protected internal IComFriendlyDonorWisePlugIn CreatePlugin(IComFriendlyDonorWiseApp DonorWiseApp, string PluginCode) {
      int ThisOne;
      Type PluginType = null;
      for (ThisOne = 0; ThisOne <= FPlugins.Length-1; ThisOne++) {
        if (PluginCode.ToUpper()==FPlugins[ThisOne].FullName.ToUpper()) {
          PluginType = FPlugins[ThisOne];
          break;
        }
      }
      if (PluginType==null)
        throw new Exception("Plugin Type ["+PluginCode+"] not found.");
      IDonorWisePlugIn Plugin = (IDonorWisePlugIn)Activator.CreateInstance(PluginType);
      // The host object is wrapped and assigned before the plugin goes to its adapter, so the
      // plugin already holds it when returned.
      Plugin.DonorWiseApp = new DonorWiseAppAdapter(DonorWiseApp);
      return Units.Plugins.CreateComFriendlyPluginAdapter(Plugin);
    }

    IComFriendlyDonorWisePlugIn IDonorWisePluginManager.CreatePlugin(IComFriendlyDonorWiseApp DonorWiseApp, string PluginCode) {
      return CreatePlugin(DonorWiseApp, PluginCode);
    }

    static TDonorWisePluginManager() {
      // Forcing Units.Main's class constructor also runs the GL and Plugins units through its
      // chain.
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(EvtaVik.DonorWise.PluginManager.Units.Main).TypeHandle);
    }
  }
}
