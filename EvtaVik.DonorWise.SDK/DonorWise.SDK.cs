/*
 * Defines the contract between a host application and its plugins: enums and records that cross
 * the boundary, the IDonorWiseApp services the host offers, and the interfaces a plugin or
 * general-ledger plugin implements. A host receives an IDonorWisePlugIn, can set its DonorWiseApp
 * and Settings, queries screen, role and filter metadata, then builds screens, tabs, bands and
 * editors through the Create methods. Each built object hands back an IPluginControl, which the
 * host loads into a native window and resizes. TPluginUserControl supplies that control behaviour
 * by reparenting its Win32 handle with the SetParent import in Plugins. TToolScreenHelper shows a
 * modal form owned by a raw window handle.
 */
using Borland.Delphi;
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Security;
using System.Windows.Forms;
using EvtaVik.DonorWise.SDK.Units;

namespace EvtaVik.DonorWise.SDK
{
    // Enums
    [Borland.Delphi.TUnitName("EvtaVik.DonorWise.SDK.Main")]
    public enum TDonorWiseTableType : byte
    {
        /// <summary>
        /// Values start at 1, so default(TDonorWiseTableType), which is 0, matches no member; the
        /// type is the TableName argument of GetTableProperty and SetTableProperty.
        /// </summary>
        REPORT = 1,
        CONTACT = 2,
        CONTACTGROUP = 3,
        CONTACTGROUPMEMBER = 4,
        COUNTRY = 5,
        ASSESSMENT = 6,
        ASSESSMENTSCHEME = 7,
        COA = 8,
        CURRENCY = 9,
        PAYMENTTYPE = 10,
        RC = 11,
        VALIDRCCOA = 12,
        DESIG = 13,
        MINISTRY = 14,
        DONOR = 15,
        BATCH = 16,
        DONATION = 17,
        GIFT = 18,
        MOTIVATION = 19,
        RECEIPT = 20
    }

    [Borland.Delphi.TUnitName("EvtaVik.DonorWise.SDK.Plugins")]
    public enum TScreenType : byte
    {
        /// <summary>
        /// OTHER is 0, so a default TScreenType equals OTHER; the value is passed to GetScreenInfo
        /// to choose which screens are listed.
        /// </summary>
        OTHER = 0,
        MAIN = 1,
        TOOL = 2,
        CONTACT_TAB = 3
    }

    [Borland.Delphi.TUnitName("EvtaVik.DonorWise.SDK.Plugins")]
    public enum TRoleType : byte
    {
        /// <summary>
        /// GetRolesForScreen returns an array of these byte values, 0 through 8.
        /// </summary>
        SECURITY_ADMIN = 0,
        BACKUP_OPERATOR = 1,
        OPERATOR = 2,
        REPORT_WRITER = 3,
        RESEARCH = 4,
        CONTACT_MANAGER = 5,
        FINANCIAL_DIRECTOR = 6,
        DB_SETUP = 7,
        AUDITOR = 8
    }

    // Records
    [TUnitName("EvtaVik.DonorWise.SDK.Plugins")]
    public struct TScreenInfo
    {
        public string Code;
        public string Title;
        public string Category;
        public string Hint;

        /// <summary>
        /// Parameters share the field names, so each assignment below needs the this prefix;
        /// without it each parameter would be assigned to itself and the fields would stay null.
        /// </summary>
        public TScreenInfo(string Code, string Title, string Category, string Hint)
        {
            this.Code = Code;
            this.Title = Title;
            this.Category = Category;
            this.Hint = Hint;
        }
    }

    [TUnitName("EvtaVik.DonorWise.SDK.Plugins")]
    public struct TContactFilterType
    {
        public string Code;
        public string Category;
        public string Description;

        /// <summary>
        /// As with TScreenInfo, this. is what separates each field from its same-named parameter.
        /// </summary>
        public TContactFilterType(string Code, string Category, string Description)
        {
            this.Code = Code;
            this.Category = Category;
            this.Description = Description;
        }
    }

    [TUnitName("EvtaVik.DonorWise.SDK.GL")]
    public struct TGLAccount 
    { 
        public string Code;
        public string Description;
    }

    [TUnitName("EvtaVik.DonorWise.SDK.GL")]
    public struct TGLSubAccount 
    { 
        public string Code;
        public string Description;
    }

    [TUnitName("EvtaVik.DonorWise.SDK.GL")]
    public struct TGLValidAccountCombination 
    { 
        /// <summary>
        /// Each entry holds one account code and one sub-account code;
        /// GetGLValidAccountCombinations fills an array of them.
        /// </summary>
        public string GLAccountCode;
        public string GLSubAccountCode;
    }

    [TUnitName("EvtaVik.DonorWise.SDK.GL")]
    public struct TCurrency 
    { 
        public string Code;
        public string Description;
        /// <summary>
        /// DecimalPlaces travels beside the code as a plain int; the struct itself does no
        /// rounding.
        /// </summary>
        public int DecimalPlaces;
    }

    [TUnitName("EvtaVik.DonorWise.SDK.GL")]
    public struct TJournalLineItem 
    { 
        public string Description;
        public int JournalEntryTypeID;
        public string GLAccountCode;
        public string GLSubAccountCode;
        /// <summary>
        /// Debit and Credit are doubles, so amounts are binary floating point and can carry
        /// rounding error when summed.
        /// </summary>
        public double Debit;
        public double Credit;
    }

    // Interfaces
    [Borland.Delphi.TUnitName("EvtaVik.DonorWise.SDK.Main")]
    public interface IDonorWiseApp
    {
        bool IsScreenAllowed(string ScreenCode);
        DataTable GetDataTableFromSQL(string SQL);
        /// <summary>
        /// The affected row count comes back through the out parameter rather than a return value.
        /// </summary>
        void ExecuteSQL(string SQL, out int RecsAffected);
        string GetTableProperty(TDonorWiseTableType TableName, int ID, string FieldName);
        void SetTableProperty(TDonorWiseTableType TableName, int ID, string FieldName, string Value);
        /// <summary>
        /// The bool result reports whether a contact was chosen; NotContactIDs lists IDs the caller
        /// passes for exclusion.
        /// </summary>
        bool PromptToFindContact(string NameInfo, string AddrInfo, int[] NotContactIDs, out int ContactID);
        void PromptToImportBatch(string BatchName, string ImportProfileName, string CsvText);
        void MaintainContactFields(int[] ContactIDs);
    }

    [Borland.Delphi.TUnitName("EvtaVik.DonorWise.SDK.GL")]
    public interface IDonorWiseGeneralLedgerPlugin
    {
        /// <summary>
        /// Configurable and PromptToConfigure sit beside the ConfigurationString property, which is
        /// hidden from property grids.
        /// </summary>
        bool Configurable();
        void PromptToConfigure();
        void Connect();
        void Disconnect();
        [Browsable(false)]
        string ConfigurationString { get; set; }
        bool HasGLAccountInfo();
        void GetGLAccounts(out TGLAccount[] GLAccounts);
        void GetGLSubAccounts(out TGLSubAccount[] GLSubAccounts);
        void GetGLValidAccountCombinations(out TGLValidAccountCombination[] GLValidAccountCombinations);
        bool HasCurrencyInfo();
        void GetCurrencies(out TCurrency[] Currencies);
        string GetBaseCurrency();
        /// <summary>
        /// Each Overrides_ query has a Get_ member of the same name below it.
        /// </summary>
        bool Overrides_CalendarToFiscalPeriodDiff();
        bool Overrides_FiscalPeriod();
        bool Overrides_AccountingAllowsBackPost();
        bool Overrides_JournalSupportsUnicode();
        bool Overrides_EnforceValidCoaRc();
        int Get_CalendarToFiscalPeriodDiff();
        /// <summary>
        /// The fiscal period comes back as a month and a year through two out parameters.
        /// </summary>
        void Get_FiscalPeriod(out int PeriodMonth, out int PeriodYear);
        bool Get_AccountingAllowsBackPost();
        bool Get_JournalSupportsUnicode();
        bool Get_EnforceValidCoaRc();
        /// <summary>
        /// The JournalPostCode produced here, together with the batch ID, is the pair that
        /// IsJournalDeleted, DeleteJournal and IsJournalPostingConfirmed take.
        /// </summary>
        void PostJournal(int DonorWiseBatchID, out string JournalPostCode, TJournalLineItem[] JournalInfo, DateTime TranDate, int FiscalPeriod, int FiscalYear);
        bool IsJournalDeleted(int DonorWiseBatchID, string JournalPostCode);
        void DeleteJournal(int DonorWiseBatchID, string JournalPostCode);
        bool IsJournalPostingConfirmed(int DonorWiseBatchID, string JournalPostCode);
    }

    [Borland.Delphi.TUnitName("EvtaVik.DonorWise.SDK.Plugins")]
    public interface IPluginControl
    {
        /// <summary>
        /// The container is a native window handle, not a WinForms control.
        /// </summary>
        void LoadIntoContainer(IntPtr ContainerWindow, int Width, int Height);
        void Resize(int Width, int Height);
        bool ProcessTabKey(bool forward);
    }

    [Borland.Delphi.TUnitName("EvtaVik.DonorWise.SDK.Plugins")]
    public interface IDonorWisePlugIn
    {
        [System.ComponentModel.Browsable(false)]
        string Settings { get; set; }
        [System.ComponentModel.Browsable(false)]
        IDonorWiseApp DonorWiseApp { get; set; }
        /// <summary>
        /// Count and Create go together: CreateConfigTab takes an Index, and GetConfigTabCount
        /// gives the count; GetContactInfoBandCount and CreateContactInfoBand pair the same way.
        /// </summary>
        int GetConfigTabCount();
        IDonorWiseConfigTab CreateConfigTab(int Index);
        string GetScreenCodePrefix();
        TScreenInfo[] GetScreenInfo(TScreenType ScreenType);
        TRoleType[] GetRolesForScreen(string ScreenCode);
        int GetScreenItemCount(string ScreenCode);
        IDonorWiseMainScreen CreateMainScreen(string ScreenCode);
        void ShowToolScreen(string ScreenCode, IntPtr MainWindow);
        IDonorWiseContactTab CreateContactTab(string ScreenCode);
        int GetContactInfoBandCount();
        IDonorWiseContactInfoBand CreateContactInfoBand(int Index);
        TContactFilterType[] GetContactFilterTypes();
        IDonorWiseContactFilter CreateContactFilter(string FilterCode);
        IDonorWiseContactFilterEditor CreateContactFilterEditor(string FilterCode);
    }

    [Borland.Delphi.TUnitName("EvtaVik.DonorWise.SDK.Plugins")]
    public interface IDonorWiseConfigTab
    {
        IPluginControl GetControl();
        string TabName();
        void ReadValues();
        void ApplyValues();
    }

    [Borland.Delphi.TUnitName("EvtaVik.DonorWise.SDK.Plugins")]
    public interface IDonorWiseMainScreen
    {
        IPluginControl GetControl();
        bool CanRefresh();
        void Refresh();
        bool Modified();
        void Save();
        void Cancel();
    }

    [Borland.Delphi.TUnitName("EvtaVik.DonorWise.SDK.Plugins")]
    public interface IDonorWiseContactTab
    {
        IPluginControl GetControl();
        string TabName();
        int PreferredTabIndex();
        void SetContactID(int ContactID);
        bool Modified();
        void Save();
        void Cancel();
    }

    [Borland.Delphi.TUnitName("EvtaVik.DonorWise.SDK.Plugins")]
    public interface IDonorWiseContactInfoBand
    {
        IPluginControl GetControl();
        /// <summary>
        /// The band reports the height it wants through Height after it receives the contact.
        /// </summary>
        void SetContactID(int ContactID, out int Height);
    }

    [Borland.Delphi.TUnitName("EvtaVik.DonorWise.SDK.Plugins")]
    public interface IDonorWiseContactFilter
    {
        [Browsable(false)]
        string Settings { get; set; }
        string GetDescription();
        /// <summary>
        /// The filter supplies its SQL and sort as strings.
        /// </summary>
        string GetFilterSQL();
        string GetDefaultSortSQL();
        string[] GetDefaultSortIDs();
    }

    [Borland.Delphi.TUnitName("EvtaVik.DonorWise.SDK.Plugins")]
    public interface IDonorWiseContactFilterEditor
    {
        IPluginControl GetControl();
        void LoadFromFilter(IDonorWiseContactFilter Filter);
        void SaveToFilter(IDonorWiseContactFilter Filter);
    }

    [Borland.Delphi.TUnitName("EvtaVik.DonorWise.SDK.Plugins")]
    public interface IDonorWisePlugIn_ContactColor
    {
        /// <summary>
        /// The bool result says whether a colour was supplied; ColorAsRGB holds it as one int.
        /// </summary>
        bool GetContactColor(int ContactID, out int ColorAsRGB);
    }

    [Borland.Delphi.TUnitName("EvtaVik.DonorWise.SDK.Plugins")]
    public interface IDonorWisePlugIn_ContactDeleteParticipant
    {
        void HelpDeleteContactID(int ContactID);
    }

    // Classes
    // Class 'TPluginUserControl'
    [Borland.Delphi.TUnitName("EvtaVik.DonorWise.SDK.Plugins")]
    public class TPluginUserControl : UserControl, IPluginControl
    {
        /// <summary>
        /// Returns the control itself; a subclass that also implements a screen, tab, band or
        /// editor interface gets its GetControl from here.
        /// </summary>
        public IPluginControl GetControl()
        {
            return this;
        }

        /// <summary>
        /// The new modifier hides the inherited ContainerControl.ProcessTabKey instead of
        /// overriding it, and simply calls it; the explicit implementation below makes it reachable
        /// through IPluginControl.
        /// </summary>
        protected new bool ProcessTabKey(bool forward)
        {
            return base.ProcessTabKey(forward);
        }
        bool IPluginControl.ProcessTabKey(bool forward)
        {
            return ProcessTabKey(forward);
        }

        /// <summary>
        /// Virtual so subclasses can extend loading. Reading Handle creates the window handle if it
        /// does not yet exist, and SetParent then makes ContainerWindow its native parent. The
        /// control is placed at the container's origin and sized to the given width and height.
        /// </summary>
        protected virtual void LoadIntoContainer(IntPtr ContainerWindow, int Width, int Height)
        {
            Visible = true;
            // The previous parent returned by SetParent is discarded, and no error is checked
            // here.
            Plugins.SetParent(Handle, ContainerWindow);
            Location = new Point(0, 0);
            Resize(Width,Height);
        }
        void IPluginControl.LoadIntoContainer(IntPtr ContainerWindow, int Width, int Height)
        {
            LoadIntoContainer(ContainerWindow,Width,Height);
        }

        /// <summary>
        /// The IPluginControl.Resize implementation and LoadIntoContainer both come through here,
        /// setting Size in one step.
        /// </summary>
        protected void Resize(int Width, int Height)
        {
            Size = new Size(Width, Height);
        }
        void IPluginControl.Resize(int Width, int Height)
        {
            Resize(Width,Height);
        }
    }

    // Class 'TToolScreenHelper'
    [TUnitName("EvtaVik.DonorWise.SDK.Plugins")]
    public sealed class TToolScreenHelper
    { 
        /// <summary>
        /// Wrapping the raw handle lets WinForms use a native window it did not create as the modal
        /// owner; the form's DialogResult is returned unchanged.
        /// </summary>
        public static DialogResult ShowDialog(Form Form, IntPtr MainWindow)
        {
            return Form.ShowDialog(new TWindowHandleWrapper(MainWindow));
        }
    }

    internal partial class TWindowHandleWrapper : System.Windows.Forms.IWin32Window
    {
        /// <summary>
        /// Holds the raw handle exactly as given; nothing checks it or releases it.
        /// </summary>
        private readonly IntPtr FHandle;

        /// <summary>
        /// Explicit implementation, so Handle is reachable only through an IWin32Window reference.
        /// </summary>
        IntPtr System.Windows.Forms.IWin32Window.Handle => FHandle;

        internal TWindowHandleWrapper(IntPtr handle) => FHandle = handle;
    }
}

namespace EvtaVik.DonorWise.SDK.Units
{
    // Class 'Main'
    [Borland.Delphi.TUnitName("EvtaVik.DonorWise.SDK.Main")]
    public sealed class Main
    {
    }

    // Class 'GL'
    [Borland.Delphi.TUnitName("EvtaVik.DonorWise.SDK.GL")]
    public sealed class GL
    {
    }

    // Class 'Plugins'
    [Borland.Delphi.TUnitName("EvtaVik.DonorWise.SDK.Plugins")]
    public sealed class Plugins
    {
        /// <summary>
        /// SetLastError lets callers read the Win32 error through Marshal.GetLastWin32Error, and
        /// SuppressUnmanagedCodeSecurity skips the code-access security stack walk on each call.
        /// The signature has no strings, so CharSet has no effect on marshalling.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Ansi, ExactSpelling = false, SetLastError = true)]
        [SuppressUnmanagedCodeSecurity]
        internal static extern IntPtr SetParent(IntPtr hWndChild, IntPtr hWndNewParent);
    }
}
