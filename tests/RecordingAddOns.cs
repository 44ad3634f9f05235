/*
 * Recording doubles for the plug-in manager tests: two add-ons, a ledger, a shared control, a
 * filter and a host. Most of them append a line to one static log for each action call. Static
 * fields carry what the tests need to inspect afterwards: the add-on instance the manager created,
 * the last journal posted, the filter an editor was loaded with, and a switch that makes the
 * ledger's lists null. Return values are fixed or derived from the arguments, so each test can
 * predict them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using EvtaVik.DonorWise.PluginManager;
using EvtaVik.DonorWise.SDK;

namespace EvtaVik.DonorWise.Tests
{
    /// <summary>Add-ons, a ledger and a host of the tests' own, each writing every call it gets to one log.</summary>
    public static class Calls
    {
        /// <summary>
        /// One list shared by all recording types, so a test can check the order of calls across
        /// objects.
        /// </summary>
        public static readonly List<string> Log = new List<string>();
        /// <summary>
        /// Reads the newest entry. With an empty log the index is -1 and the list throws.
        /// </summary>
        public static string Last { get { return Log[Log.Count - 1]; } }
    }

    /// <summary>
    /// One class stands in for every control kind, so whatever the manager creates logs to the same
    /// place.
    /// </summary>
    public class RecordingControl : IPluginControl, IDonorWiseMainScreen, IDonorWiseContactTab, IDonorWiseContactInfoBand, IDonorWiseConfigTab, IDonorWiseContactFilterEditor
    {
        /// <summary>
        /// Returns itself, so calls made on a screen's or tab's control reach this same object.
        /// </summary>
        public IPluginControl GetControl() { return this; }
        public void LoadIntoContainer(IntPtr ContainerWindow, int Width, int Height) { Calls.Log.Add("Load " + ContainerWindow + " " + Width + "x" + Height); }
        public void Resize(int Width, int Height) { Calls.Log.Add("Resize " + Width + "x" + Height); }
        /// <summary>
        /// Echoes the direction back as the result, which lets a test tell the two directions
        /// apart.
        /// </summary>
        public bool ProcessTabKey(bool forward) { Calls.Log.Add("Tab " + forward); return forward; }
        public bool CanRefresh() { return true; }
        public void Refresh() { Calls.Log.Add("Refresh"); }
        public bool Modified() { return true; }
        public void Save() { Calls.Log.Add("Save"); }
        public void Cancel() { Calls.Log.Add("Cancel"); }
        public string TabName() { return "Notes"; }
        public int PreferredTabIndex() { return 2; }
        public void SetContactID(int ContactID) { Calls.Log.Add("Contact " + ContactID); }
        /// <summary>
        /// Used by contact info bands. The height is derived from the ID, so contact 4 gives 40.
        /// </summary>
        public void SetContactID(int ContactID, out int Height) { Height = ContactID * 10; }
        public void ReadValues() { Calls.Log.Add("ReadValues"); }
        public void ApplyValues() { Calls.Log.Add("ApplyValues"); }
        /// <summary>
        /// Keeps the last filter handed to an editor, so a test can check its type.
        /// </summary>
        public static IDonorWiseContactFilter Loaded;
        public void LoadFromFilter(IDonorWiseContactFilter Filter) { Loaded = Filter; }
        /// <summary>
        /// Writes to whatever filter it is given, so a null filter fails here.
        /// </summary>
        public void SaveToFilter(IDonorWiseContactFilter Filter) { Filter.Settings = "saved"; }
    }

    public class RecordingFilter : IDonorWiseContactFilter
    {
        public string Settings { get; set; }
        /// <summary>
        /// Description and SQL are built from Settings, so a change to it shows up in both.
        /// </summary>
        public string GetDescription() { return "IDs from " + Settings; }
        public string GetFilterSQL() { return "ID >= " + Settings; }
        public string GetDefaultSortSQL() { return "ID"; }
        public string[] GetDefaultSortIDs() { return new[] { "ID" }; }
    }

    /// <summary>
    /// The manager's listings show this attribute text as the add-on's description.
    /// </summary>
    [Description("Recording add-on")]
    public class RecordingAddOn : IDonorWisePlugIn, IDonorWisePlugIn_ContactColor, IDonorWisePlugIn_ContactDeleteParticipant
    {
        public static RecordingAddOn Current;
        /// <summary>
        /// Publishes the newest instance, because the manager builds add-ons itself and the test
        /// holds no direct reference.
        /// </summary>
        public RecordingAddOn() { Current = this; }
        public string Settings { get; set; }
        public IDonorWiseApp DonorWiseApp { get; set; }
        public int GetConfigTabCount() { return 1; }
        public IDonorWiseConfigTab CreateConfigTab(int Index) { return new RecordingControl(); }
        public string GetScreenCodePrefix() { return "REC_"; }
        public TScreenInfo[] GetScreenInfo(TScreenType ScreenType)
        {
            // Only MAIN returns a screen. Other types give null, which the adapter must turn into
            // an empty array.
            return ScreenType == TScreenType.MAIN ? new[] { new TScreenInfo("REC_MAIN", "Main", "Records", "The main screen") } : null;
        }
        public TRoleType[] GetRolesForScreen(string ScreenCode)
        {
            return ScreenCode == "REC_MAIN" ? new[] { TRoleType.OPERATOR, TRoleType.AUDITOR } : null;
        }
        /// <summary>
        /// The item count is the code's length, for example 8 for "REC_MAIN".
        /// </summary>
        public int GetScreenItemCount(string ScreenCode) { return ScreenCode.Length; }
        public IDonorWiseMainScreen CreateMainScreen(string ScreenCode) { return new RecordingControl(); }
        public void ShowToolScreen(string ScreenCode, IntPtr MainWindow) { Calls.Log.Add("Tool " + ScreenCode + " " + MainWindow); }
        public IDonorWiseContactTab CreateContactTab(string ScreenCode) { return new RecordingControl(); }
        public int GetContactInfoBandCount() { return 1; }
        public IDonorWiseContactInfoBand CreateContactInfoBand(int Index) { return new RecordingControl(); }
        public TContactFilterType[] GetContactFilterTypes() { return new[] { new TContactFilterType("RANGE", "Contacts", "By ID") }; }
        /// <summary>
        /// Each new filter starts with Settings "5".
        /// </summary>
        public IDonorWiseContactFilter CreateContactFilter(string FilterCode) { return new RecordingFilter { Settings = "5" }; }
        public IDonorWiseContactFilterEditor CreateContactFilterEditor(string FilterCode) { return new RecordingControl(); }
        /// <summary>
        /// The colour echoes the ID, and success requires a positive ID.
        /// </summary>
        public bool GetContactColor(int ContactID, out int ColorAsRGB) { ColorAsRGB = ContactID; return ContactID > 0; }
        public void HelpDeleteContactID(int ContactID) { Calls.Log.Add("HelpDelete " + ContactID); }
    }

    /// <summary>An add-on with no optional interface, whose lists are all null.</summary>
    public class PlainAddOn : IDonorWisePlugIn
    {
        public string Settings { get; set; }
        public IDonorWiseApp DonorWiseApp { get; set; }
        /// <summary>
        /// The zero counts and null results pair with the null lists to cover the adapter's
        /// empty-result handling.
        /// </summary>
        public int GetConfigTabCount() { return 0; }
        public IDonorWiseConfigTab CreateConfigTab(int Index) { return null; }
        public string GetScreenCodePrefix() { return ""; }
        public TScreenInfo[] GetScreenInfo(TScreenType ScreenType) { return null; }
        public TRoleType[] GetRolesForScreen(string ScreenCode) { return null; }
        public int GetScreenItemCount(string ScreenCode) { return 0; }
        public IDonorWiseMainScreen CreateMainScreen(string ScreenCode) { return null; }
        public void ShowToolScreen(string ScreenCode, IntPtr MainWindow) { }
        public IDonorWiseContactTab CreateContactTab(string ScreenCode) { return null; }
        public int GetContactInfoBandCount() { return 0; }
        public IDonorWiseContactInfoBand CreateContactInfoBand(int Index) { return null; }
        public TContactFilterType[] GetContactFilterTypes() { return null; }
        public IDonorWiseContactFilter CreateContactFilter(string FilterCode) { return null; }
        public IDonorWiseContactFilterEditor CreateContactFilterEditor(string FilterCode) { return null; }
    }

    /// <summary>
    /// The manager's ledger listing shows this attribute text as the description.
    /// </summary>
    [Description("Recording ledger")]
    public class RecordingLedger : IDonorWiseGeneralLedgerPlugin
    {
        /// <summary>
        /// Set by a test to make every list method return null. The test constructor resets it to
        /// false.
        /// </summary>
        public static bool Empty;
        /// <summary>
        /// Holds the line items from the last PostJournal. Tests set it to null to detect whether
        /// posting happened.
        /// </summary>
        public static TJournalLineItem[] Posted;
        public bool Configurable() { return true; }
        public void PromptToConfigure() { Calls.Log.Add("PromptToConfigure"); }
        public void Connect() { Calls.Log.Add("Connect"); }
        public void Disconnect() { Calls.Log.Add("Disconnect"); }
        public string ConfigurationString { get; set; }
        public bool HasGLAccountInfo() { return true; }
        public void GetGLAccounts(out TGLAccount[] GLAccounts)
        {
            GLAccounts = Empty ? null : new[] { new TGLAccount { Code = "1000", Description = "Cash" }, new TGLAccount { Code = "4000", Description = "Gifts" } };
        }
        public void GetGLSubAccounts(out TGLSubAccount[] GLSubAccounts)
        {
            GLSubAccounts = Empty ? null : new[] { new TGLSubAccount { Code = "10", Description = "North" } };
        }
        public void GetGLValidAccountCombinations(out TGLValidAccountCombination[] GLValidAccountCombinations)
        {
            GLValidAccountCombinations = Empty ? null : new[] { new TGLValidAccountCombination { GLAccountCode = "4000", GLSubAccountCode = "10" } };
        }
        public bool HasCurrencyInfo() { return false; }
        public void GetCurrencies(out TCurrency[] Currencies)
        {
            Currencies = Empty ? null : new[] { new TCurrency { Code = "JPY", Description = "Yen", DecimalPlaces = 0 } };
        }
        public string GetBaseCurrency() { return "JPY"; }
        /// <summary>
        /// The Overrides_ answers are mixed true and false, so tests can see each flag and value
        /// pass through on its own.
        /// </summary>
        public bool Overrides_CalendarToFiscalPeriodDiff() { return true; }
        public bool Overrides_FiscalPeriod() { return false; }
        public bool Overrides_AccountingAllowsBackPost() { return true; }
        public bool Overrides_JournalSupportsUnicode() { return false; }
        public bool Overrides_EnforceValidCoaRc() { return true; }
        public int Get_CalendarToFiscalPeriodDiff() { return 6; }
        public void Get_FiscalPeriod(out int PeriodMonth, out int PeriodYear) { PeriodMonth = 7; PeriodYear = 2026; }
        public bool Get_AccountingAllowsBackPost() { return false; }
        public bool Get_JournalSupportsUnicode() { return true; }
        public bool Get_EnforceValidCoaRc() { return true; }
        public void PostJournal(int DonorWiseBatchID, out string JournalPostCode, TJournalLineItem[] JournalInfo, DateTime TranDate, int FiscalPeriod, int FiscalYear)
        {
            Posted = JournalInfo;
            // The code joins the batch, period, year and the date's day. Batch 12, period 6, day 3
            // gives "J12/" + "6/" + year + "/3".
            JournalPostCode = "J" + DonorWiseBatchID + "/" + FiscalPeriod + "/" + FiscalYear + "/" + TranDate.Day;
        }
        public bool IsJournalDeleted(int DonorWiseBatchID, string JournalPostCode) { return JournalPostCode == "gone"; }
        public void DeleteJournal(int DonorWiseBatchID, string JournalPostCode) { Calls.Log.Add("Delete " + DonorWiseBatchID + " " + JournalPostCode); }
        /// <summary>
        /// Only batch 7 counts as confirmed, whatever code is passed.
        /// </summary>
        public bool IsJournalPostingConfirmed(int DonorWiseBatchID, string JournalPostCode) { return DonorWiseBatchID == 7; }
    }

    /// <summary>
    /// Plays the host the manager wraps for add-ons. Table names arrive here as strings.
    /// </summary>
    public class RecordingHost : IComFriendlyDonorWiseApp
    {
        public bool IsScreenAllowed(string ScreenCode) { return ScreenCode == "REC_MAIN"; }
        public object GetDataTableFromSQL(string SQL) { return null; }
        /// <summary>
        /// Always reports 3 records affected, whatever the SQL.
        /// </summary>
        public void ExecuteSQL(string SQL, out int RecsAffected) { Calls.Log.Add("SQL " + SQL); RecsAffected = 3; }
        public string GetTableProperty(string TableName, int ID, string FieldName) { return TableName + "." + ID + "." + FieldName; }
        public void SetTableProperty(string TableName, int ID, string FieldName, string Value) { Calls.Log.Add("Set " + TableName + "." + ID + "." + FieldName + "=" + Value); }
        public bool PromptToFindContact(string NameInfo, string AddrInfo, int[] NotContactIDs, out int ContactID)
        {
            ContactID = 42;
            // Always offers contact 42 and fails only when 42 is among the excluded IDs.
            return Array.IndexOf(NotContactIDs, 42) < 0;
        }
        public void PromptToImportBatch(string BatchName, string ImportProfileName, string CsvText) { Calls.Log.Add("Import " + BatchName + " " + ImportProfileName + " " + CsvText); }
        /// <summary>
        /// The IDs are joined with commas, so 1 and 2 log as "Maintain 1,2".
        /// </summary>
        public void MaintainContactFields(int[] ContactIDs) { Calls.Log.Add("Maintain " + string.Join(",", ContactIDs)); }
    }
}
