/*
 * Stores one free-text note per contact in a column of the host's CONTACT table, and shows it in
 * three places built from TNoteEditor: a main screen with a contact finder, a contact tab, and a
 * read-only info band. The note is read and written through the host's table-property calls.
 * TNotesAddOn answers the host's catalogue queries for screens, roles, the config tab and the
 * contact filter. It passes itself to every control it creates, so editors, the config tab and the
 * tool form all share its Settings-derived field name and its saved-note counter. Alongside these
 * sit a contact filter by ID range with its editor, and a tool form that sends typed text to the
 * host as SQL or as a CSV batch.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using EvtaVik.DonorWise.SDK;

namespace EvtaVik.DonorWise.SampleAddOn
{
    /// <summary>
    /// Keeps a note for each contact in a field of the host's CONTACT table (Settings names the field).
    /// </summary>
    [Description("Contact notes")]
    public class TNotesAddOn : IDonorWisePlugIn, IDonorWisePlugIn_ContactColor, IDonorWisePlugIn_ContactDeleteParticipant
    {
        /// <summary>
        /// Every screen code begins with "NOTES_", the prefix GetScreenCodePrefix reports, and
        /// GetRolesForScreen switches on these same constants.
        /// </summary>
        public const string MainScreen = "NOTES_MAIN", ToolScreen = "NOTES_TOOL", ContactTab = "NOTES_TAB", RangeFilter = "NOTES_ID_RANGE";
        /// <summary>
        /// Raised by TNoteEditor.Save on any editor of this instance and reported by
        /// GetScreenItemCount; it is held only in memory and starts at zero for each instance.
        /// </summary>
        internal int FSavedCount;

        public string Settings { get; set; }
        public IDonorWiseApp DonorWiseApp { get; set; }

        /// <summary>
        /// A null or empty Settings falls back to the column "NOTES"; any other value is used as
        /// given. The config tab trims before storing, so a blank entry there returns to the
        /// default.
        /// </summary>
        internal string NotesField { get { return string.IsNullOrEmpty(Settings) ? "NOTES" : Settings; } }

        internal string ReadNote(int ContactID)
        {
            // A missing value comes back as null and is turned into "", so GetContactColor and
            // Modified can test for "no note" by comparing with "".
            return DonorWiseApp.GetTableProperty(TDonorWiseTableType.CONTACT, ContactID, NotesField) ?? "";
        }

        internal void WriteNote(int ContactID, string Note)
        {
            DonorWiseApp.SetTableProperty(TDonorWiseTableType.CONTACT, ContactID, NotesField, Note);
        }

        public int GetConfigTabCount() { return 1; }
        /// <summary>
        /// Index is ignored, which fits the single tab that GetConfigTabCount reports.
        /// </summary>
        public IDonorWiseConfigTab CreateConfigTab(int Index) { return new TNotesConfigTab(this); }
        public string GetScreenCodePrefix() { return "NOTES_"; }

        public TScreenInfo[] GetScreenInfo(TScreenType ScreenType)
        {
            // Each supported screen type yields exactly one screen; any other type yields an empty
            // array rather than null.
            switch (ScreenType)
            {
                case TScreenType.MAIN: return new[] { new TScreenInfo(MainScreen, "Contact notes", "Contacts", "Find a contact and keep a note on them") };
                case TScreenType.TOOL: return new[] { new TScreenInfo(ToolScreen, "SQL tool", "Tools", "Run SQL, query the database or import a batch") };
                case TScreenType.CONTACT_TAB: return new[] { new TScreenInfo(ContactTab, "Notes", "Contacts", "The contact's note") };
                default: return new TScreenInfo[0];
            }
        }

        public TRoleType[] GetRolesForScreen(string ScreenCode)
        {
            // A code not declared above gets an empty role list.
            switch (ScreenCode)
            {
                case MainScreen: return new[] { TRoleType.CONTACT_MANAGER, TRoleType.OPERATOR };
                case ToolScreen: return new[] { TRoleType.DB_SETUP, TRoleType.SECURITY_ADMIN };
                case ContactTab: return new[] { TRoleType.CONTACT_MANAGER, TRoleType.RESEARCH };
                default: return new TRoleType[0];
            }
        }

        /// <summary>The notes saved through this add-on since it was opened.</summary>
        public int GetScreenItemCount(string ScreenCode) { return FSavedCount; }

        /// <summary>
        /// Only the main screen is built with the finder (name box, Find and Fields buttons); the
        /// ScreenCode argument is ignored.
        /// </summary>
        public IDonorWiseMainScreen CreateMainScreen(string ScreenCode) { return new TNoteEditor(this, true); }

        public void ShowToolScreen(string ScreenCode, IntPtr MainWindow)
        {
            // Permission is checked each time the tool is opened. Only an allowed code reaches
            // TToolScreenHelper.ShowDialog with the host's window handle; any other code gets a
            // message box naming it.
            if (DonorWiseApp.IsScreenAllowed(ScreenCode))
                TToolScreenHelper.ShowDialog(new TSqlToolForm(this), MainWindow);
            else
                MessageBox.Show("You are not allowed to open " + ScreenCode + ".", "SQL tool");
        }

        public IDonorWiseContactTab CreateContactTab(string ScreenCode) { return new TNoteEditor(this, false); }
        public int GetContactInfoBandCount() { return 1; }
        /// <summary>
        /// Index is ignored; the band is a finder-less editor that the two-argument SetContactID
        /// switches to read-only.
        /// </summary>
        public IDonorWiseContactInfoBand CreateContactInfoBand(int Index) { return new TNoteEditor(this, false); }

        public TContactFilterType[] GetContactFilterTypes()
        {
            return new[] { new TContactFilterType(RangeFilter, "Contacts", "Contacts by ID range") };
        }

        /// <summary>
        /// FilterCode is ignored because RangeFilter is the only filter type offered. Each call
        /// returns a new filter with null Settings, which Range reads as 0 to 0.
        /// </summary>
        public IDonorWiseContactFilter CreateContactFilter(string FilterCode) { return new TIdRangeFilter(); }
        public IDonorWiseContactFilterEditor CreateContactFilterEditor(string FilterCode) { return new TIdRangeEditor(); }

        /// <summary>Contacts with a note are shown in light yellow.</summary>
        public bool GetContactColor(int ContactID, out int ColorAsRGB)
        {
            // ToArgb puts alpha in the top byte, so masking with 0xFFFFFF keeps only the 24-bit
            // red-green-blue value. The colour is set on every call; only the returned bool, which
            // means "has a note", says whether to use it.
            ColorAsRGB = Color.LightYellow.ToArgb() & 0xFFFFFF;
            return ReadNote(ContactID) != "";
        }

        /// <summary>
        /// Clearing writes "" into the field, so afterwards GetContactColor reports false for that
        /// contact.
        /// </summary>
        public void HelpDeleteContactID(int ContactID) { WriteNote(ContactID, ""); }
    }

    /// <summary>
    /// One contact's note: the main screen (with a finder), the contact tab, and the read-only info band.
    /// </summary>
    public class TNoteEditor : TPluginUserControl, IDonorWiseMainScreen, IDonorWiseContactTab, IDonorWiseContactInfoBand
    {
        /// <summary>
        /// All reads, writes and the save counter go through the add-on that created this editor.
        /// </summary>
        readonly TNotesAddOn FAddOn;
        /// <summary>
        /// Zero means no contact has been chosen yet. While it is zero, Modified returns false and
        /// the Fields button does nothing.
        /// </summary>
        int FContactID;
        /// <summary>
        /// FName and FContact are created for every editor but are added to Controls only when the
        /// editor has a finder.
        /// </summary>
        readonly TextBox FName = new TextBox { Location = new Point(8, 8), Width = 160 };
        readonly Label FContact = new Label { Location = new Point(8, 36), AutoSize = true };
        /// <summary>
        /// Anchored on all four sides, so the note box grows and shrinks with the control when the
        /// host resizes it.
        /// </summary>
        readonly TextBox FNote = new TextBox { Location = new Point(8, 60), Multiline = true, Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Bottom };

        public TNoteEditor(TNotesAddOn AddOn, bool WithFinder)
        {
            FAddOn = AddOn;
            Size = new Size(400, 260);
            // With a finder, the note sits below the 60-pixel finder row with 8-pixel margins
            // (8+384+8 = 400 wide, 60+192+8 = 260 high). Without one, it covers the whole 400 by
            // 260 control.
            FNote.Bounds = WithFinder ? new Rectangle(8, 60, 384, 192) : new Rectangle(0, 0, 400, 260);
            Controls.Add(FNote);
            // The contact tab and the info band stop here, holding only the note box.
            if (!WithFinder) return;
            Button Find = new Button { Text = "Find", Location = new Point(176, 6) };
            Button Fields = new Button { Text = "Fields", Location = new Point(256, 6) };
            Find.Click += delegate { FindContact(); };
            Fields.Click += delegate { if (FContactID != 0) FAddOn.DonorWiseApp.MaintainContactFields(new[] { FContactID }); };
            Controls.AddRange(new Control[] { FName, Find, Fields, FContact });
        }

        void FindContact()
        {
            int ContactID;
            // Passes the name box text, no address and no excluded IDs. The contact changes only
            // when the host reports a find, so a cancelled search keeps the current contact and
            // any unsaved edits.
            if (FAddOn.DonorWiseApp.PromptToFindContact(FName.Text, "", new int[0], out ContactID))
                SetContactID(ContactID);
        }

        /// <summary>
        /// Reloads the stored note over whatever is in the text box. Refresh and Cancel call it
        /// with the current ID to throw away unsaved edits.
        /// </summary>
        public void SetContactID(int ContactID)
        {
            FContactID = ContactID;
            FContact.Text = "Contact " + ContactID;
            FNote.Text = FAddOn.ReadNote(ContactID);
        }

        public void SetContactID(int ContactID, out int Height)
        {
            SetContactID(ContactID);
            FNote.ReadOnly = true;
            // Wraps the text at the control's current width and adds 8 pixels. For example, a note
            // that wraps to three 15-pixel lines gives 45 + 8 = 53, while an empty note gives 0.
            Height = FNote.Text == "" ? 0 : TextRenderer.MeasureText(FNote.Text, FNote.Font, new Size(Width, 0), TextFormatFlags.WordBreak).Height + 8;
        }

        public bool CanRefresh() { return true; }
        public new void Refresh() { SetContactID(FContactID); }
        /// <summary>
        /// Reads the stored value on each call, so text edited back to exactly the stored note
        /// counts as unmodified.
        /// </summary>
        public bool Modified() { return FContactID != 0 && FNote.Text != FAddOn.ReadNote(FContactID); }

        /// <summary>
        /// Writes even when nothing changed, and every call raises the shared FSavedCount.
        /// </summary>
        public void Save()
        {
            FAddOn.WriteNote(FContactID, FNote.Text);
            FAddOn.FSavedCount++;
        }

        public void Cancel() { SetContactID(FContactID); }
        public string TabName() { return "Notes"; }
        public int PreferredTabIndex() { return 1; }
    }

    /// <summary>Settings: which CONTACT field holds the notes.</summary>
    public class TNotesConfigTab : TPluginUserControl, IDonorWiseConfigTab
    {
        readonly TNotesAddOn FAddOn;
        readonly TextBox FField = new TextBox { Location = new Point(120, 8), Width = 160 };

        public TNotesConfigTab(TNotesAddOn AddOn)
        {
            FAddOn = AddOn;
            Controls.Add(new Label { Text = "Notes field", Location = new Point(8, 11), AutoSize = true });
            Controls.Add(FField);
        }

        public string TabName() { return "Contact notes"; }
        /// <summary>
        /// Shows the effective field name, so with empty Settings the box reads "NOTES" rather than
        /// blank.
        /// </summary>
        public void ReadValues() { FField.Text = FAddOn.NotesField; }
        /// <summary>
        /// Every editor reads the field name through the add-on, so the new value applies to their
        /// next read or write.
        /// </summary>
        public void ApplyValues() { FAddOn.Settings = FField.Text.Trim(); }
    }

    /// <summary>Contacts whose ID lies in a range; Settings holds the two numbers as "From,To".</summary>
    public class TIdRangeFilter : IDonorWiseContactFilter
    {
        public string Settings { get; set; }

        internal static int[] Range(string Settings)
        {
            // Split always returns at least one element, so Parts[0] exists even for null or empty
            // Settings.
            string[] Parts = (Settings ?? "").Split(',');
            int From, To;
            int.TryParse(Parts[0], NumberStyles.Integer, CultureInfo.InvariantCulture, out From);
            // A failed parse leaves From at 0, and a missing or unparsable second part makes To
            // equal From. Examples: "10,20" gives [10,20], "15" gives [15,15], null gives [0,0],
            // "abc,5" gives [0,5].
            if (Parts.Length < 2 || !int.TryParse(Parts[1], NumberStyles.Integer, CultureInfo.InvariantCulture, out To)) To = From;
            return new[] { From, To };
        }

        public string GetDescription()
        {
            int[] R = Range(Settings);
            return "Contacts with ID from " + R[0] + " to " + R[1];
        }

        public string GetFilterSQL()
        {
            int[] R = Range(Settings);
            // Invariant formatting puts only digits and an optional minus sign into the SQL.
            // BETWEEN includes both ends, so "10,20" selects IDs 10 through 20.
            return "CONTACT.ID BETWEEN " + R[0].ToString(CultureInfo.InvariantCulture) + " AND " + R[1].ToString(CultureInfo.InvariantCulture);
        }

        public string GetDefaultSortSQL() { return "CONTACT.ID"; }
        public string[] GetDefaultSortIDs() { return new[] { "ID" }; }
    }

    public class TIdRangeEditor : TPluginUserControl, IDonorWiseContactFilterEditor
    {
        /// <summary>
        /// Minimum stays at the default 0 and Maximum covers every non-negative int ID.
        /// </summary>
        readonly NumericUpDown FFrom = new NumericUpDown { Location = new Point(60, 8), Maximum = int.MaxValue };
        readonly NumericUpDown FTo = new NumericUpDown { Location = new Point(60, 36), Maximum = int.MaxValue };

        public TIdRangeEditor()
        {
            Controls.Add(new Label { Text = "From ID", Location = new Point(8, 10), AutoSize = true });
            Controls.Add(FFrom);
            Controls.Add(new Label { Text = "To ID", Location = new Point(8, 38), AutoSize = true });
            Controls.Add(FTo);
        }

        public void LoadFromFilter(IDonorWiseContactFilter Filter)
        {
            int[] R = TIdRangeFilter.Range(Filter.Settings);
            // Negative values from Settings are clamped to 0, because NumericUpDown throws when
            // Value is set below Minimum.
            FFrom.Value = Math.Max(0, R[0]);
            FTo.Value = Math.Max(0, R[1]);
        }

        public void SaveToFilter(IDonorWiseContactFilter Filter)
        {
            // Writes the shown text in the "From,To" form that Range reads back; for example, 10
            // and 20 become "10,20".
            Filter.Settings = FFrom.Text.Trim() + "," + FTo.Text.Trim();
        }
    }

    /// <summary>The tool screen: runs the text as SQL, queries it, or imports it as a batch.</summary>
    public class TSqlToolForm : Form
    {
        readonly TNotesAddOn FAddOn;
        readonly TextBox FText = new TextBox { Multiline = true, Bounds = new Rectangle(8, 8, 464, 80) };
        readonly Label FResult = new Label { Bounds = new Rectangle(8, 126, 464, 20) };
        readonly DataGridView FGrid = new DataGridView { Bounds = new Rectangle(8, 150, 464, 200), ReadOnly = true };

        public TSqlToolForm(TNotesAddOn AddOn)
        {
            FAddOn = AddOn;
            Text = "SQL tool";
            ClientSize = new Size(480, 360);
            Controls.AddRange(new Control[] { FText, FResult, FGrid });
            AddButton("Run", 8, delegate
            {
                int RecsAffected;
                // The row count shown is whatever ExecuteSQL reports through RecsAffected.
                FAddOn.DonorWiseApp.ExecuteSQL(FText.Text, out RecsAffected);
                FResult.Text = RecsAffected + " rows affected";
            });
            AddButton("Query", 96, delegate
            {
                // The grid binds whatever object the host returns for the query.
                FGrid.DataSource = FAddOn.DonorWiseApp.GetDataTableFromSQL(FText.Text);
                FResult.Text = FGrid.RowCount + " rows";
            });
            AddButton("Import", 184, delegate
            {
                // The batch name carries the current local time to the minute in yyyy-MM-dd HH:mm
                // form, and the text is handed over under the "CSV" import profile.
                FAddOn.DonorWiseApp.PromptToImportBatch("Notes import " + DateTime.Now.ToString("yyyy-MM-dd HH:mm"), "CSV", FText.Text);
                FResult.Text = "Sent to the batch import";
            });
        }

        /// <summary>
        /// Places each button on the row at y 94 at the given left edge. Any exception from Work is
        /// caught in the click handler, and its innermost message is shown in FResult instead of
        /// leaving the handler.
        /// </summary>
        void AddButton(string Caption, int Left, Action Work)
        {
            Button Button = new Button { Text = Caption, Location = new Point(Left, 94) };
            Button.Click += delegate
            {
                try { Work(); }
                catch (Exception E) { FResult.Text = E.GetBaseException().Message; }
            };
            Controls.Add(Button);
        }
    }
}
