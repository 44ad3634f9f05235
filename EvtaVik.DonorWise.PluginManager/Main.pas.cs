/*
 * Declares the COM-visible interface through which plugins reach the host application, and a
 * helper that reads a type's description. Main's class constructor pulls in the SDK units and this
 * assembly's GL and Plugins units before InitializeMain. Because TDonorWisePluginManager's class
 * constructor forces Main, loading the manager initializes all of these units.
 */
using System;
using System.Reflection;
using EvtaVik.DonorWise.SDK;
using EvtaVik.DonorWise.SDK.Units;
using System.ComponentModel;
using System.Runtime.InteropServices;
namespace EvtaVik.DonorWise.PluginManager {
  /// <summary>
  /// Host-side object passed to CreatePlugin, which wraps it in a DonorWiseAppAdapter before
  /// handing it to the plugin; its Guid and member order are fixed for COM clients.
  /// </summary>
  [ComVisible(true), Guid("C5FC6070-4C5A-4DCC-A9DF-01828AF7D86B")]
  public interface IComFriendlyDonorWiseApp {
    bool IsScreenAllowed(string ScreenCode);
    object GetDataTableFromSQL(string SQL);
    void ExecuteSQL(string SQL, out int RecsAffected);
    string GetTableProperty(string TableName, int ID, string FieldName);
    void SetTableProperty(string TableName, int ID, string FieldName, string Value);
    bool PromptToFindContact(string NameInfo, string AddrInfo, int[] NotContactIDs, out int ContactID);
    void PromptToImportBatch(string BatchName, string ImportProfileName, string CsvText);
    void MaintainContactFields(int[] ContactIDs);
  }
  namespace Units {
    public sealed class Main {
      /// <summary>
      /// Reads only DescriptionAttribute declared directly on AType, since inherit is false. No
      /// attribute gives an empty string, exactly one gives its Description text, and any larger
      /// count falls back to AType.Name; the plugin list methods return this beside each full type
      /// name.
      /// </summary>
      internal static string GetTypeDescription(Type AType) {
        object[] Attribs = AType.GetCustomAttributes(typeof(DescriptionAttribute),false);
        if (Attribs.Length==0)
          return "";
        else if (Attribs.Length==1)
          return ((DescriptionAttribute)Attribs[0]).Description;
        else
          return AType.Name;
      }
      static Main() {
        System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Main).TypeHandle);
        System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Borland.Delphi.Units.System).TypeHandle);
        System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(EvtaVik.DonorWise.SDK.Units.Main).TypeHandle);
        System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(EvtaVik.DonorWise.SDK.Units.GL).TypeHandle);
        System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(EvtaVik.DonorWise.SDK.Units.Plugins).TypeHandle);
        System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(GL).TypeHandle);
        System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Plugins).TypeHandle);
        InitializeMain();
      }
      public static void InitializeMain() {}
    }
  }
}
