/*
 * Defines the COM-visible contract a host uses to reach a general ledger plugin, plus a factory
 * that wraps an SDK ledger plugin in a GLPluginAdapter exposed through that contract.
 * TDonorWisePluginManager.CreateGLPlugin builds the plugin type and hands it to
 * CreateComFriendlyGLPluginAdapter, so the host receives only the interface declared here. The GL
 * class constructor runs its dependencies' class constructors before InitializeGL.
 */
using System;
using EvtaVik.DonorWise.PluginManager.Units;
using EvtaVik.DonorWise.SDK;
using EvtaVik.DonorWise.SDK.Units;
using System.Runtime.InteropServices;

namespace EvtaVik.DonorWise.PluginManager {
  /// <summary>
  /// The fixed Guid is the interface ID COM clients bind to, and COM lays methods out in
  /// declaration order, so changing the Guid, member order or signatures breaks clients built
  /// against this layout.
  /// </summary>
  [ComVisible(true), Guid("AB25C082-5DEA-4B3A-9724-C1A97F9E56B3")]
  public interface IComFriendlyDonorWiseGeneralLedgerPlugin {
    bool Configurable();
    void PromptToConfigure();
    void Connect();
    void Disconnect();
    bool HasGLAccountInfo();
    void GetGLAccounts(out string[] Codes, out string[] Descriptions);
    void GetGLSubAccounts(out string[] Codes, out string[] Descriptions);
    void GetGLValidAccountCombinations(out string[] GLAccountCodes, out string[] GLSubAccountCodes);
    bool HasCurrencyInfo();
    void GetCurrencies(out string[] Codes, out string[] Descriptions, out int[] DecimalPlaces);
    string GetBaseCurrency();
    bool Overrides_CalendarToFiscalPeriodDiff();
    bool Overrides_FiscalPeriod();
    bool Overrides_AccountingAllowsBackPost();
    bool Overrides_JournalSupportsUnicode();
    bool Overrides_EnforceValidCoaRc();
    int Get_CalendarToFiscalPeriodDiff();
    void Get_FiscalPeriod(out int PeriodMonth, out int PeriodYear);
    bool Get_AccountingAllowsBackPost();
    bool Get_JournalSupportsUnicode();
    bool Get_EnforceValidCoaRc();
    /// <summary>
    /// Journal lines arrive as one array per column; [In] makes the interop marshaler copy them
    /// into the call only, not back, while JournalPostCode comes back as an out value.
    /// </summary>
    void PostJournal([In] int DonorWiseBatchID, out string JournalPostCode, [In] string[] JournalInfo_Descriptions, [In] int[] JournalInfo_JournalEntryTypeIDs, [In] string[] JournalInfo_GLAccountCodes, [In] string[] JournalInfo_GLSubAccountCodes, [In] double[] JournalInfo_Debits, [In] double[] JournalInfo_Credits, [In] DateTime TranDate, [In] int FiscalPeriod, [In] int FiscalYear);
    bool IsJournalDeleted([In] int DonorWiseBatchID, [In] string JournalPostCode);
    void DeleteJournal([In] int DonorWiseBatchID, [In] string JournalPostCode);
    bool IsJournalPostingConfirmed([In] int DonorWiseBatchID, [In] string JournalPostCode);
  }
}

namespace EvtaVik.DonorWise.PluginManager.Units {
  public sealed class GL {
    public static IComFriendlyDonorWiseGeneralLedgerPlugin CreateComFriendlyGLPluginAdapter(IDonorWiseGeneralLedgerPlugin Plugin) {
      return new GLPluginAdapter(Plugin);
    }
    /// <summary>
    /// Runs the runtime and SDK unit class constructors before InitializeGL; RunClassConstructor on
    /// GL itself, already initializing, returns without running it again.
    /// </summary>
    static GL() {
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(GL).TypeHandle);
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Borland.Delphi.Units.System).TypeHandle);
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(EvtaVik.DonorWise.SDK.Units.Main).TypeHandle);
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(EvtaVik.DonorWise.SDK.Units.GL).TypeHandle);
      InitializeGL();
    }
    public static void InitializeGL() {}
  }
}
