// Stand-in for the host program. On Windows the native host creates TDonorWisePluginManager over
// COM and calls it; here this WinForms program calls IDonorWisePluginManager directly, offers the
// host services (IComFriendlyDonorWiseApp) over an SQLite database, and makes each call by a command
// typed on standard input, one a line (README lists them).
using System;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using EvtaVik.DonorWise.PluginManager;
using EvtaVik.DonorWise.SDK;
using Mono.Data.Sqlite;

namespace EvtaVik.DonorWise.Host
{
    public class THost : IComFriendlyDonorWiseApp
    {
        static readonly CultureInfo Invariant = CultureInfo.InvariantCulture;
        readonly IDonorWisePluginManager FManager = new TDonorWisePluginManager();
        readonly SqliteConnection FDatabase;
        readonly Form FWindow = new Form { Text = "DonorWise host", ClientSize = new Size(640, 480) };
        Panel FPanel;
        string[] FRoles = Enum.GetNames(typeof(TRoleType));
        IComFriendlyDonorWiseGeneralLedgerPlugin FGL;
        IComFriendlyDonorWisePlugIn FAddOn;
        IComFriendlyPluginControl FLoaded;
        IComFriendlyDonorWiseMainScreen FMain;
        IComFriendlyDonorWiseContactTab FTab;
        IComFriendlyDonorWiseConfigTab FConfig;
        IComFriendlyDonorWiseContactFilter FFilter;
        IComFriendlyDonorWiseContactFilterEditor FEditor;

        THost(string AddOnFolder, string DatabaseFile)
        {
            FDatabase = new SqliteConnection("Data Source=" + (DatabaseFile ?? ":memory:"));
            FDatabase.Open();
            FManager.Init(AddOnFolder);
            string[] Codes, Descriptions;
            FManager.ListGLPlugins(out Codes, out Descriptions);
            Print("GL plug-in", Codes, Descriptions);
            FManager.ListPlugins(out Codes, out Descriptions);
            Print("add-on", Codes, Descriptions);
            FWindow.Resize += delegate { if (FLoaded != null) FLoaded.Resize(FPanel.ClientSize.Width, FPanel.ClientSize.Height); };
        }

        [STAThread]
        static void Main(string[] Args)
        {
            if (Args.Length < 1)
            {
                Console.WriteLine("usage: Host.exe ADDON_FOLDER [DATABASE_FILE]");
                return;
            }
            THost Host = new THost(Args[0], Args.Length > 1 ? Args[1] : null);
            Host.FWindow.Shown += delegate { new Thread(Host.ReadCommands) { IsBackground = true }.Start(); };
            Application.Run(Host.FWindow);
        }

        void ReadCommands()
        {
            string Line;
            while ((Line = Console.ReadLine()) != null && Line.Trim() != "quit")
                if (Line.Trim() != "") FWindow.Invoke((Action)(() => Run(Line.Trim())));
            FWindow.Invoke((Action)FWindow.Close);
        }

        static void Print(string Kind, params string[][] Columns)
        {
            for (int Row = 0; Row < Columns[0].Length; Row++)
                Console.WriteLine(Kind + ": " + string.Join(" | ", Columns.Select(Column => Column[Row])));
        }

        static string Arg(string[] Words, int Index)
        {
            if (Index >= Words.Length) throw new ArgumentException("missing argument " + Index);
            return Words[Index];
        }

        static int Number(string[] Words, int Index) { return int.Parse(Arg(Words, Index), Invariant); }

        /// <summary>Puts an add-on control into a new panel filling the window, hiding the one loaded before.</summary>
        void Load(IComFriendlyPluginControl Control)
        {
            if (FPanel != null) FPanel.Visible = false;
            FPanel = new Panel { Dock = DockStyle.Fill };
            FWindow.Controls.Add(FPanel);
            FLoaded = Control;
            Control.LoadIntoContainer(FPanel.Handle, FPanel.ClientSize.Width, FPanel.ClientSize.Height);
        }

        void Run(string Line)
        {
            string[] Words = Line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            string Rest = Line.Substring(Words[0].Length).Trim();
            string[] Codes, Descriptions, Titles, Categories, Hints;
            int Value;
            try
            {
                switch (Words[0])
                {
                    case "sql":
                        ExecuteSQL(Rest, out Value);
                        Console.WriteLine(Value + " rows affected");
                        break;
                    case "roles":
                        FRoles = Arg(Words, 1).Split(',');
                        break;
                    case "gl":
                        FGL = FManager.CreateGLPlugin(Arg(Words, 1));
                        Console.WriteLine("configurable: " + FGL.Configurable());
                        break;
                    case "configure": FGL.PromptToConfigure(); break;
                    case "connect": FGL.Connect(); break;
                    case "disconnect": FGL.Disconnect(); break;
                    case "accounts":
                        Console.WriteLine("has account info: " + FGL.HasGLAccountInfo());
                        FGL.GetGLAccounts(out Codes, out Descriptions);
                        Print("account", Codes, Descriptions);
                        FGL.GetGLSubAccounts(out Codes, out Descriptions);
                        Print("sub-account", Codes, Descriptions);
                        FGL.GetGLValidAccountCombinations(out Codes, out Descriptions);
                        Print("valid", Codes, Descriptions);
                        break;
                    case "currencies":
                        int[] Decimals;
                        Console.WriteLine("has currency info: " + FGL.HasCurrencyInfo());
                        FGL.GetCurrencies(out Codes, out Descriptions, out Decimals);
                        Print("currency", Codes, Descriptions, Decimals.Select(D => D + " decimals").ToArray());
                        Console.WriteLine("base currency: " + FGL.GetBaseCurrency());
                        break;
                    case "overrides":
                        Overrides();
                        break;
                    case "post":
                        Post(Words);
                        break;
                    case "confirmed":
                        Console.WriteLine("confirmed: " + FGL.IsJournalPostingConfirmed(Number(Words, 1), Arg(Words, 2)));
                        break;
                    case "deleted":
                        Console.WriteLine("deleted: " + FGL.IsJournalDeleted(Number(Words, 1), Arg(Words, 2)));
                        break;
                    case "delete": FGL.DeleteJournal(Number(Words, 1), Arg(Words, 2)); break;
                    case "addon":
                        FAddOn = FManager.CreatePlugin(this, Arg(Words, 1));
                        Console.WriteLine("screen code prefix: " + FAddOn.GetScreenCodePrefix() + ", config tabs: " + FAddOn.GetConfigTabCount()
                            + ", info bands: " + FAddOn.GetContactInfoBandCount() + ", contact colour: " + FAddOn.Supports_GetContactColor()
                            + ", help delete: " + FAddOn.Supports_HelpDeleteContactID());
                        break;
                    case "settings":
                        if (Rest == "") Console.WriteLine("settings: " + FAddOn.get_Settings());
                        else FAddOn.set_Settings(Rest);
                        break;
                    case "close": FAddOn.Close(); break;
                    case "screens":
                        FAddOn.GetScreenInfo(Arg(Words, 1), out Codes, out Titles, out Categories, out Hints);
                        Print("screen", Codes, Titles, Categories, Hints,
                            Codes.Select(Code => "roles " + string.Join(",", FAddOn.GetRolesForScreen(Code))).ToArray(),
                            Codes.Select(Code => FAddOn.GetScreenItemCount(Code) + " items").ToArray());
                        break;
                    case "main":
                        FMain = FAddOn.CreateMainScreen(Arg(Words, 1));
                        FTab = null;
                        Load(FMain.GetControl());
                        break;
                    case "tool": FAddOn.ShowToolScreen(Arg(Words, 1), FWindow.Handle); break;
                    case "contact":
                        FTab = FAddOn.CreateContactTab(Arg(Words, 1));
                        FMain = null;
                        Load(FTab.GetControl());
                        FTab.SetContactID(Number(Words, 2));
                        Console.WriteLine("tab: " + FTab.TabName() + ", preferred index " + FTab.PreferredTabIndex());
                        break;
                    case "band":
                        IComFriendlyDonorWiseContactInfoBand Band = FAddOn.CreateContactInfoBand(Number(Words, 1));
                        Load(Band.GetControl());
                        Band.SetContactID(Number(Words, 2), out Value);
                        FLoaded.Resize(FPanel.ClientSize.Width, Value);
                        Console.WriteLine("height: " + Value);
                        break;
                    case "config":
                        FConfig = FAddOn.CreateConfigTab(Number(Words, 1));
                        FConfig.ReadValues();
                        Load(FConfig.GetControl());
                        Console.WriteLine("tab: " + FConfig.TabName());
                        break;
                    case "apply": FConfig.ApplyValues(); break;
                    case "refresh":
                        if (FMain != null && FMain.CanRefresh()) FMain.Refresh();
                        else Console.WriteLine("cannot refresh");
                        break;
                    case "modified": Console.WriteLine("modified: " + (FMain != null ? FMain.Modified() : FTab.Modified())); break;
                    case "save": if (FMain != null) FMain.Save(); else FTab.Save(); break;
                    case "cancel": if (FMain != null) FMain.Cancel(); else FTab.Cancel(); break;
                    case "tab": Console.WriteLine("moved: " + FLoaded.ProcessTabKey(true)); break;
                    case "backtab": Console.WriteLine("moved: " + FLoaded.ProcessTabKey(false)); break;
                    case "filters":
                        FAddOn.GetContactFilterTypes(out Codes, out Categories, out Descriptions);
                        Print("filter", Codes, Categories, Descriptions);
                        break;
                    case "filter":
                        FFilter = FAddOn.CreateContactFilter(Arg(Words, 1));
                        FEditor = FAddOn.CreateContactFilterEditor(Arg(Words, 1));
                        FEditor.LoadFromFilter(FFilter);
                        Load(FEditor.GetControl());
                        break;
                    case "savefilter":
                        FEditor.SaveToFilter(FFilter);
                        Console.WriteLine("description: " + FFilter.GetDescription());
                        Console.WriteLine("filter SQL: " + FFilter.GetFilterSQL());
                        Console.WriteLine("sort SQL: " + FFilter.GetDefaultSortSQL() + ", sort IDs: " + string.Join(",", FFilter.GetDefaultSortIDs()));
                        break;
                    case "color":
                        if (!FAddOn.Supports_GetContactColor()) Console.WriteLine("contact colour not supported");
                        else if (FAddOn.GetContactColor(Number(Words, 1), out Value)) Console.WriteLine("colour: #" + Value.ToString("X6"));
                        else Console.WriteLine("no colour");
                        break;
                    case "forget":
                        if (FAddOn.Supports_HelpDeleteContactID()) FAddOn.HelpDeleteContactID(Number(Words, 1));
                        else Console.WriteLine("help delete not supported");
                        break;
                    default:
                        Console.WriteLine("unknown command: " + Words[0]);
                        break;
                }
            }
            catch (Exception E)
            {
                Console.WriteLine("error: " + (E is NullReferenceException ? "nothing open for " + Words[0] : E.GetBaseException().Message));
            }
        }

        void Overrides()
        {
            int Month, Year;
            Console.WriteLine("calendar to fiscal period diff: " + (FGL.Overrides_CalendarToFiscalPeriodDiff() ? FGL.Get_CalendarToFiscalPeriodDiff().ToString() : "not overridden"));
            if (FGL.Overrides_FiscalPeriod())
            {
                FGL.Get_FiscalPeriod(out Month, out Year);
                Console.WriteLine("fiscal period: " + Month + "/" + Year);
            }
            else Console.WriteLine("fiscal period: not overridden");
            Console.WriteLine("allows back post: " + (FGL.Overrides_AccountingAllowsBackPost() ? FGL.Get_AccountingAllowsBackPost().ToString() : "not overridden"));
            Console.WriteLine("journal supports unicode: " + (FGL.Overrides_JournalSupportsUnicode() ? FGL.Get_JournalSupportsUnicode().ToString() : "not overridden"));
            Console.WriteLine("enforce valid COA/RC: " + (FGL.Overrides_EnforceValidCoaRc() ? FGL.Get_EnforceValidCoaRc().ToString() : "not overridden"));
        }

        /// <summary>post BATCH DATE PERIOD YEAR LINE..., each LINE description;entrytypeid;account;subaccount;debit;credit.</summary>
        void Post(string[] Words)
        {
            string[][] Lines = Words.Skip(5).Select(Word => Word.Split(';')).ToArray();
            if (Lines.Length == 0 || Lines.Any(Fields => Fields.Length != 6)) throw new ArgumentException("each line needs description;entrytypeid;account;subaccount;debit;credit");
            string PostCode;
            FGL.PostJournal(Number(Words, 1), out PostCode, Lines.Select(F => F[0]).ToArray(), Lines.Select(F => int.Parse(F[1], Invariant)).ToArray(),
                Lines.Select(F => F[2]).ToArray(), Lines.Select(F => F[3]).ToArray(), Lines.Select(F => double.Parse(F[4], Invariant)).ToArray(),
                Lines.Select(F => double.Parse(F[5], Invariant)).ToArray(), DateTime.ParseExact(Arg(Words, 2), "yyyy-MM-dd", Invariant), Number(Words, 3), Number(Words, 4));
            Console.WriteLine("post code: " + PostCode);
        }

        SqliteCommand Command(string SQL, params object[] Values)
        {
            SqliteCommand Result = new SqliteCommand(SQL, FDatabase);
            for (int Index = 0; Index < Values.Length; Index++) Result.Parameters.AddWithValue("@P" + Index, Values[Index]);
            return Result;
        }

        static string Name(string Identifier) { return "\"" + Identifier.Replace("\"", "\"\"") + "\""; }

        public bool IsScreenAllowed(string ScreenCode)
        {
            return FAddOn != null && FAddOn.GetRolesForScreen(ScreenCode).Intersect(FRoles).Any();
        }

        public object GetDataTableFromSQL(string SQL)
        {
            DataTable Result = new DataTable();
            using (SqliteDataAdapter Adapter = new SqliteDataAdapter(Command(SQL))) Adapter.Fill(Result);
            return Result;
        }

        public void ExecuteSQL(string SQL, out int RecsAffected)
        {
            using (SqliteCommand Statement = Command(SQL)) RecsAffected = Statement.ExecuteNonQuery();
        }

        public string GetTableProperty(string TableName, int ID, string FieldName)
        {
            using (SqliteCommand Query = Command("SELECT " + Name(FieldName) + " FROM " + Name(TableName) + " WHERE ID = @P0", ID))
            {
                object Result = Query.ExecuteScalar();
                return Result == null || Result is DBNull ? null : Convert.ToString(Result, Invariant);
            }
        }

        public void SetTableProperty(string TableName, int ID, string FieldName, string Value)
        {
            using (SqliteCommand Update = Command("UPDATE " + Name(TableName) + " SET " + Name(FieldName) + " = @P1 WHERE ID = @P0", ID, Value))
                Update.ExecuteNonQuery();
        }

        /// <summary>Asks the user for a contact ID; an empty answer or an excluded ID finds none.</summary>
        public bool PromptToFindContact(string NameInfo, string AddrInfo, int[] NotContactIDs, out int ContactID)
        {
            ContactID = 0;
            using (Form Dialog = new Form { Text = "Find contact", ClientSize = new Size(320, 100), FormBorderStyle = FormBorderStyle.FixedDialog })
            {
                TextBox Answer = new TextBox { Bounds = new Rectangle(100, 44, 212, 20) };
                Button Ok = new Button { Text = "OK", Location = new Point(237, 70), DialogResult = DialogResult.OK };
                Dialog.Controls.AddRange(new Control[] {
                    new Label { Text = "Name: " + NameInfo + "   Address: " + AddrInfo, Bounds = new Rectangle(8, 12, 304, 20) },
                    new Label { Text = "Contact ID", Location = new Point(8, 47), AutoSize = true }, Answer, Ok });
                Dialog.AcceptButton = Ok;
                return Dialog.ShowDialog(FWindow) == DialogResult.OK && int.TryParse(Answer.Text.Trim(), out ContactID)
                    && (NotContactIDs == null || !NotContactIDs.Contains(ContactID));
            }
        }

        public void PromptToImportBatch(string BatchName, string ImportProfileName, string CsvText)
        {
            Console.WriteLine("import batch " + BatchName + " with profile " + ImportProfileName + ":");
            Console.WriteLine(CsvText);
        }

        public void MaintainContactFields(int[] ContactIDs)
        {
            Console.WriteLine("maintain the fields of contacts " + string.Join(",", ContactIDs));
        }
    }
}
