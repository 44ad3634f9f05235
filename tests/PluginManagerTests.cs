/*
 * Runs the plug-in manager the way the host does, through its host-facing interfaces. Each test
 * gets a fresh manager pointed at a new temporary folder that holds a copy of this test assembly,
 * so the recording add-ons and ledger defined beside these tests are the plug-ins it finds. Tests
 * create adapters by type code, call them, and check the returned values and the order of entries
 * in the shared Calls log. The recording types keep static state that every test touches, so the
 * constructor resets it and parallel test runs are switched off for the assembly.
 */
using System;
using System.IO;
using EvtaVik.DonorWise.PluginManager;
using EvtaVik.DonorWise.SDK;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace EvtaVik.DonorWise.Tests
{
    /// <summary>The manager and its adapters, called as the host calls them, through IDonorWisePluginManager.</summary>
    public class PluginManagerTests
    {
        /// <summary>
        /// Codes are namespace-qualified type names, the form the listings below expect back.
        /// </summary>
        const string AddOnCode = "EvtaVik.DonorWise.Tests.RecordingAddOn";
        const string LedgerCode = "EvtaVik.DonorWise.Tests.RecordingLedger";
        /// <summary>
        /// xUnit builds a new class instance for every test, so each test gets its own manager.
        /// </summary>
        readonly IDonorWisePluginManager Manager = new TDonorWisePluginManager();
        /// <summary>
        /// The "N" format gives a Guid with no hyphens, which makes a new folder name for every
        /// test instance.
        /// </summary>
        readonly string Folder = Path.Combine(Path.GetTempPath(), "addons-" + Guid.NewGuid().ToString("N"));

        /// <summary>The manager scans a folder holding a copy of this assembly, whose add-ons are the recording ones.</summary>
        public PluginManagerTests()
        {
            // The log and the Empty switch are static and outlive each test, so they are reset
            // before the manager can create anything.
            Calls.Log.Clear();
            RecordingLedger.Empty = false;
            Directory.CreateDirectory(Folder);
            // The copy must exist before Init scans the folder. The target name cannot already
            // exist because the folder is brand new.
            File.Copy(typeof(PluginManagerTests).Assembly.Location, Path.Combine(Folder, "Tests.dll"));
            Manager.Init(Folder);
        }

        /// <summary>
        /// Each opened add-on gets its own RecordingHost, which the manager wraps before handing it
        /// over.
        /// </summary>
        IComFriendlyDonorWisePlugIn Open(string Code = AddOnCode)
        {
            return Manager.CreatePlugin(new RecordingHost(), Code);
        }

        IComFriendlyDonorWiseGeneralLedgerPlugin Ledger()
        {
            return Manager.CreateGLPlugin(LedgerCode);
        }

        [Fact]
        public void DiscoversTheSampleAddOns()
        {
            // Re-initialising on another folder is expected to replace the lists: only the
            // sample's two types appear, and none of the recording ones.
            Manager.Init(SampleAddOnTests.SampleFolder);
            string[] Codes, Descriptions;
            Manager.ListGLPlugins(out Codes, out Descriptions);
            Assert.Equal(new[] { "EvtaVik.DonorWise.SampleAddOn.TTextLedger" }, Codes);
            Assert.Equal(new[] { "Plain-text ledger" }, Descriptions);
            Manager.ListPlugins(out Codes, out Descriptions);
            Assert.Equal(new[] { "EvtaVik.DonorWise.SampleAddOn.TNotesAddOn" }, Codes);
            Assert.Equal(new[] { "Contact notes" }, Descriptions);
        }

        [Fact]
        public void SecondInitListsEachTypeOnce()
        {
            // Init already ran on this folder in the constructor. Running it again must not double
            // the entries.
            Manager.Init(Folder);
            string[] Codes, Descriptions;
            Manager.ListPlugins(out Codes, out Descriptions);
            Assert.Equal(new[] { AddOnCode, "EvtaVik.DonorWise.Tests.PlainAddOn" }, Codes);
            // PlainAddOn has no Description attribute, so its listed description is expected to be
            // the empty string.
            Assert.Equal(new[] { "Recording add-on", "" }, Descriptions);
            Manager.ListGLPlugins(out Codes, out Descriptions);
            Assert.Equal(new[] { LedgerCode }, Codes);
            Assert.Equal(new[] { "Recording ledger" }, Descriptions);
        }

        [Fact]
        public void UnknownCodesAreRefusedAndCodesMatchWithoutCase()
        {
            // Assert.Throws matches the exact type, so the manager must throw a plain Exception
            // here, not a subclass.
            Assert.Equal("Plugin Type [No.Such] not found.", Assert.Throws<Exception>(() => Manager.CreateGLPlugin("No.Such")).Message);
            Assert.Equal("Plugin Type [No.Such] not found.", Assert.Throws<Exception>(() => Open("No.Such")).Message);
            // Matching ignores case: a lower-case ledger code and an upper-case add-on code still
            // resolve to the recording types.
            Assert.True(Manager.CreateGLPlugin(LedgerCode.ToLower()).Configurable());
            Assert.Equal("REC_", Open(AddOnCode.ToUpper()).GetScreenCodePrefix());
        }

        [Fact]
        public void OpensAGLPlugin()
        {
            IComFriendlyDonorWiseGeneralLedgerPlugin GL = Ledger();
            GL.PromptToConfigure();
            GL.Connect();
            GL.Disconnect();
            // The adapter passes each call straight through in the order made, and the log shows
            // it.
            Assert.Equal(new[] { "PromptToConfigure", "Connect", "Disconnect" }, Calls.Log);
        }

        [Fact]
        public void GivesTheChartOfAccountsAndCurrencies()
        {
            IComFriendlyDonorWiseGeneralLedgerPlugin GL = Ledger();
            string[] Codes, Descriptions, SubCodes;
            int[] Decimals;
            Assert.True(GL.HasGLAccountInfo());
            // The ledger returns TGLAccount objects, and the adapter splits them into parallel
            // code and description arrays at matching indexes.
            GL.GetGLAccounts(out Codes, out Descriptions);
            Assert.Equal(new[] { "1000", "4000" }, Codes);
            Assert.Equal(new[] { "Cash", "Gifts" }, Descriptions);
            GL.GetGLSubAccounts(out Codes, out Descriptions);
            Assert.Equal(new[] { "10" }, Codes);
            Assert.Equal(new[] { "North" }, Descriptions);
            // Valid combinations come back as account codes in the first array and sub-account
            // codes in the second.
            GL.GetGLValidAccountCombinations(out Codes, out SubCodes);
            Assert.Equal(new[] { "4000" }, Codes);
            Assert.Equal(new[] { "10" }, SubCodes);
            // HasCurrencyInfo is false, yet GetCurrencies still returns the ledger's list, so the
            // adapter does not gate one on the other.
            Assert.False(GL.HasCurrencyInfo());
            GL.GetCurrencies(out Codes, out Descriptions, out Decimals);
            Assert.Equal(new[] { "JPY" }, Codes);
            Assert.Equal(new[] { "Yen" }, Descriptions);
            Assert.Equal(new[] { 0 }, Decimals);
            Assert.Equal("JPY", GL.GetBaseCurrency());
        }

        [Fact]
        public void NullListsFromAPlugInGiveEmptyArrays()
        {
            // With Empty set, every ledger list method returns null. Each out array is expected to
            // be empty rather than null.
            RecordingLedger.Empty = true;
            IComFriendlyDonorWiseGeneralLedgerPlugin GL = Ledger();
            string[] Codes, Descriptions, Titles, Hints;
            int[] Decimals;
            GL.GetGLAccounts(out Codes, out Descriptions);
            Assert.Empty(Codes);
            Assert.Empty(Descriptions);
            GL.GetGLSubAccounts(out Codes, out Descriptions);
            Assert.Empty(Codes);
            GL.GetGLValidAccountCombinations(out Codes, out Descriptions);
            Assert.Empty(Descriptions);
            GL.GetCurrencies(out Codes, out Descriptions, out Decimals);
            Assert.Empty(Decimals);
            // PlainAddOn returns null from all its list methods, and the add-on adapter must also
            // turn those into empty arrays.
            IComFriendlyDonorWisePlugIn Plain = Open("EvtaVik.DonorWise.Tests.PlainAddOn");
            Plain.GetScreenInfo("TOOL", out Codes, out Titles, out Descriptions, out Hints);
            Assert.Empty(Hints);
            Assert.Empty(Plain.GetRolesForScreen("X"));
            Plain.GetContactFilterTypes(out Codes, out Titles, out Descriptions);
            Assert.Empty(Descriptions);
        }

        [Fact]
        public void GivesThePeriodRules()
        {
            IComFriendlyDonorWiseGeneralLedgerPlugin GL = Ledger();
            // Each Overrides_ flag and its Get_ value pass through separately. Get_FiscalPeriod
            // and Get_JournalSupportsUnicode still answer although their flags are false.
            Assert.True(GL.Overrides_CalendarToFiscalPeriodDiff());
            Assert.Equal(6, GL.Get_CalendarToFiscalPeriodDiff());
            Assert.False(GL.Overrides_FiscalPeriod());
            int Month, Year;
            GL.Get_FiscalPeriod(out Month, out Year);
            Assert.Equal(new[] { 7, 2026 }, new[] { Month, Year });
            Assert.True(GL.Overrides_AccountingAllowsBackPost());
            Assert.False(GL.Get_AccountingAllowsBackPost());
            Assert.False(GL.Overrides_JournalSupportsUnicode());
            Assert.True(GL.Get_JournalSupportsUnicode());
            Assert.True(GL.Overrides_EnforceValidCoaRc());
            Assert.True(GL.Get_EnforceValidCoaRc());
        }

        [Fact]
        public void PostsAJournalAsLineRecords()
        {
            string Code;
            // The parallel arrays are descriptions, entry type IDs, account codes, sub-account
            // codes, debits and credits. The adapter zips them by index into TJournalLineItem
            // records.
            Ledger().PostJournal(12, out Code, new[] { "Gift", "Cash" }, new[] { 1, 2 }, new[] { "4000", "1000" }, new[] { "10", "" },
                new[] { 0.0, 25.5 }, new[] { 25.5, 0.0 }, new DateTime(2026, 12, 3), 6, 2027);
            // The ledger builds the code from the batch (12), period (6), fiscal year and the
            // transaction date's day (3).
            Assert.Equal("J12/6/2027/3", Code);
            Assert.Equal(2, RecordingLedger.Posted.Length);
            TJournalLineItem Second = RecordingLedger.Posted[1];
            // Index 1 takes the second element of each array: "Cash", type 2, account "1000",
            // empty sub-account, debit 25.5 and credit 0.
            Assert.Equal("Cash|2|1000||25.5|0", Second.Description + "|" + Second.JournalEntryTypeID + "|" + Second.GLAccountCode + "|" + Second.GLSubAccountCode + "|" + Second.Debit + "|" + Second.Credit);
        }

        [Fact]
        public void AJournalWithUnequalArraysIsRefusedBeforeThePlugInIsCalled()
        {
            // Posted is cleared first, and the recording PostJournal always sets it. A null
            // afterwards proves the plug-in never ran.
            RecordingLedger.Posted = null;
            string Code;
            // The credits array is empty while the others hold one item each. The adapter is
            // expected to throw InvalidOperationException.
            Assert.Throws<InvalidOperationException>(() => Ledger().PostJournal(1, out Code, new[] { "Gift" }, new[] { 1 }, new[] { "4000" }, new[] { "10" },
                new[] { 1.0 }, new double[0], DateTime.Today, 1, 2026));
            Assert.Null(RecordingLedger.Posted);
        }

        [Fact]
        public void FollowsAPostedJournal()
        {
            IComFriendlyDonorWiseGeneralLedgerPlugin GL = Ledger();
            // The recording ledger confirms only batch 7 and reports deleted only the code "gone".
            Assert.True(GL.IsJournalPostingConfirmed(7, "J7"));
            Assert.False(GL.IsJournalPostingConfirmed(8, "J8"));
            Assert.True(GL.IsJournalDeleted(7, "gone"));
            GL.DeleteJournal(7, "J7");
            Assert.Equal("Delete 7 J7", Calls.Last);
        }

        [Fact]
        public void OpensAnAddOnWithTheHostHandedOverAndClosesIt()
        {
            IComFriendlyDonorWisePlugIn AddOn = Open();
            // The add-on is reached through RecordingAddOn.Current, which its constructor sets.
            // Creating it must hand it a host object.
            Assert.NotNull(RecordingAddOn.Current.DonorWiseApp);
            AddOn.set_Settings("NOTES");
            Assert.Equal("NOTES", RecordingAddOn.Current.Settings);
            Assert.Equal("NOTES", AddOn.get_Settings());
            AddOn.Close();
            // Close is expected to clear the host reference the add-on holds.
            Assert.Null(RecordingAddOn.Current.DonorWiseApp);
        }

        [Fact]
        public void ListsTheScreens()
        {
            IComFriendlyDonorWisePlugIn AddOn = Open();
            string[] Codes, Titles, Categories, Hints;
            // The screen type arrives as a string. "MAIN" selects the add-on's main screens, and
            // each TScreenInfo is spread across four parallel arrays.
            AddOn.GetScreenInfo("MAIN", out Codes, out Titles, out Categories, out Hints);
            Assert.Equal("REC_MAIN|Main|Records|The main screen", Codes[0] + "|" + Titles[0] + "|" + Categories[0] + "|" + Hints[0]);
            // Role values come back as their names.
            Assert.Equal(new[] { "OPERATOR", "AUDITOR" }, AddOn.GetRolesForScreen("REC_MAIN"));
            // The recording add-on returns the code's length, so "REC_MAIN" gives 8.
            Assert.Equal(8, AddOn.GetScreenItemCount("REC_MAIN"));
            // "REPORT" is expected to raise ArgumentException instead of reaching the add-on.
            Assert.Throws<ArgumentException>(() => AddOn.GetScreenInfo("REPORT", out Codes, out Titles, out Categories, out Hints));
        }

        [Fact]
        public void DrivesTheMainScreen()
        {
            // RecordingControl serves as both the screen and its control, so both kinds of call
            // land in one log.
            IComFriendlyDonorWiseMainScreen Screen = Open().CreateMainScreen("REC_MAIN");
            IComFriendlyPluginControl Control = Screen.GetControl();
            // The window handle and the size reach the control unchanged, and the log shows the
            // handle's numeric value.
            Control.LoadIntoContainer(new IntPtr(99), 300, 200);
            Control.Resize(400, 250);
            // The recording control returns the direction it was given, so false comes back for a
            // backward tab.
            Assert.False(Control.ProcessTabKey(false));
            Assert.True(Screen.CanRefresh());
            Screen.Refresh();
            Assert.True(Screen.Modified());
            Screen.Save();
            Screen.Cancel();
            // CanRefresh and Modified log nothing, which is why only the action calls appear.
            Assert.Equal(new[] { "Load 99 300x200", "Resize 400x250", "Tab False", "Refresh", "Save", "Cancel" }, Calls.Log);
        }

        [Fact]
        public void ShowsAToolScreenOverTheHostWindow()
        {
            Open().ShowToolScreen("REC_TOOL", new IntPtr(77));
            // The host window handle is passed through unchanged to the add-on.
            Assert.Equal("Tool REC_TOOL 77", Calls.Last);
        }

        [Fact]
        public void DrivesAContactTab()
        {
            IComFriendlyDonorWiseContactTab Tab = Open().CreateContactTab("REC_TAB");
            Assert.Equal("Notes", Tab.TabName());
            Assert.Equal(2, Tab.PreferredTabIndex());
            Tab.SetContactID(5);
            Assert.True(Tab.Modified());
            Tab.Save();
            Tab.Cancel();
            Tab.GetControl().Resize(10, 20);
            // The log shows the control from GetControl is the same recording object as the tab.
            Assert.Equal(new[] { "Contact 5", "Save", "Cancel", "Resize 10x20" }, Calls.Log);
        }

        [Fact]
        public void GivesAContactInfoBandItsHeight()
        {
            IComFriendlyDonorWisePlugIn AddOn = Open();
            Assert.Equal(1, AddOn.GetContactInfoBandCount());
            int Height;
            // The band overload computes height as contact ID times 10, so contact 4 gives 40.
            AddOn.CreateContactInfoBand(0).SetContactID(4, out Height);
            Assert.Equal(40, Height);
        }

        [Fact]
        public void DrivesAConfigTab()
        {
            IComFriendlyDonorWisePlugIn AddOn = Open();
            Assert.Equal(1, AddOn.GetConfigTabCount());
            IComFriendlyDonorWiseConfigTab Tab = AddOn.CreateConfigTab(0);
            Assert.Equal("Notes", Tab.TabName());
            Tab.ReadValues();
            Tab.ApplyValues();
            // TabName logs nothing, so only the two value calls appear, in the order made.
            Assert.Equal(new[] { "ReadValues", "ApplyValues" }, Calls.Log);
        }

        [Fact]
        public void TheFilterEditorGetsThePlugInsOwnFilter()
        {
            IComFriendlyDonorWisePlugIn AddOn = Open();
            string[] Codes, Categories, Descriptions;
            AddOn.GetContactFilterTypes(out Codes, out Categories, out Descriptions);
            Assert.Equal("RANGE|Contacts|By ID", Codes[0] + "|" + Categories[0] + "|" + Descriptions[0]);
            IComFriendlyDonorWiseContactFilter Filter = AddOn.CreateContactFilter("RANGE");
            // The new filter starts with Settings "5", and all three strings are built from it.
            Assert.Equal("IDs from 5|ID >= 5|ID", Filter.GetDescription() + "|" + Filter.GetFilterSQL() + "|" + Filter.GetDefaultSortSQL());
            Assert.Equal(new[] { "ID" }, Filter.GetDefaultSortIDs());
            IComFriendlyDonorWiseContactFilterEditor Editor = AddOn.CreateContactFilterEditor("RANGE");
            Editor.LoadFromFilter(Filter);
            // The editor must be handed the plug-in's own RecordingFilter, not the adapter
            // wrapping it.
            RecordingFilter Own = Assert.IsType<RecordingFilter>(RecordingControl.Loaded);
            Editor.SaveToFilter(Filter);
            Assert.Equal("saved", Own.Settings);
            // SaveToFilter writes "saved" into that same object, so the wrapper's description
            // changes with it.
            Assert.Equal("IDs from saved", Filter.GetDescription());
            // Saving into a null filter is expected to end in NullReferenceException.
            Assert.Throws<NullReferenceException>(() => Editor.SaveToFilter(null));
        }

        [Fact]
        public void ColoursAndHelpsDeleteAContact()
        {
            IComFriendlyDonorWisePlugIn AddOn = Open();
            int Color;
            Assert.True(AddOn.Supports_GetContactColor());
            // The recording add-on echoes the contact ID as the colour and succeeds for any
            // positive ID.
            Assert.True(AddOn.GetContactColor(0xFF00, out Color));
            Assert.Equal(0xFF00, Color);
            // Both Supports_ answers are true because RecordingAddOn implements the two optional
            // interfaces.
            Assert.True(AddOn.Supports_HelpDeleteContactID());
            AddOn.HelpDeleteContactID(9);
            Assert.Equal("HelpDelete 9", Calls.Last);
        }

        [Fact]
        public void AnAddOnWithoutTheOptionalInterfacesGetsTheDefaults()
        {
            IComFriendlyDonorWisePlugIn Plain = Open("EvtaVik.DonorWise.Tests.PlainAddOn");
            // Color starts at -1 so the test can see the adapter overwrite it with 0.
            int Color = -1;
            Assert.False(Plain.Supports_GetContactColor());
            Assert.False(Plain.GetContactColor(5, out Color));
            Assert.Equal(0, Color);
            Assert.False(Plain.Supports_HelpDeleteContactID());
            // Without the optional interface, the call is expected to do nothing, which leaves the
            // log empty.
            Plain.HelpDeleteContactID(5);
            Assert.Empty(Calls.Log);
        }

        [Fact]
        public void AddOnsReachTheHostServices()
        {
            Open();
            // The add-on holds the manager's wrapper around RecordingHost, and host calls made
            // through it are checked here.
            IDonorWiseApp App = RecordingAddOn.Current.DonorWiseApp;
            Assert.True(App.IsScreenAllowed("REC_MAIN"));
            Assert.False(App.IsScreenAllowed("REC_TOOL"));
            int Count;
            App.ExecuteSQL("DELETE FROM CONTACT", out Count);
            Assert.Equal(3, Count);
            // The table-type enum reaches the host as its name, which the recording host echoes
            // back.
            Assert.Equal("CONTACT.3.NOTES", App.GetTableProperty(TDonorWiseTableType.CONTACT, 3, "NOTES"));
            App.SetTableProperty(TDonorWiseTableType.GIFT, 4, "AMOUNT", "10");
            int Found;
            Assert.True(App.PromptToFindContact("Ann", "Main St", new int[0], out Found));
            Assert.Equal(42, Found);
            // The recording host always offers contact 42 and reports failure when 42 is in the
            // excluded list.
            Assert.False(App.PromptToFindContact("Ann", "Main St", new[] { 42 }, out Found));
            App.PromptToImportBatch("B1", "Default", "1,2");
            App.MaintainContactFields(new[] { 1, 2 });
            // IsScreenAllowed, GetTableProperty and PromptToFindContact log nothing, so only these
            // four calls appear.
            Assert.Equal(new[] { "SQL DELETE FROM CONTACT", "Set GIFT.4.AMOUNT=10", "Import B1 Default 1,2", "Maintain 1,2" }, Calls.Log);
        }
    }
}
