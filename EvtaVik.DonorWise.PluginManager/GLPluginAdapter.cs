/*
 * Wraps an IDonorWiseGeneralLedgerPlugin so that it can be driven through
 * IComFriendlyDonorWiseGeneralLedgerPlugin. The members of that interface pass only strings,
 * numbers, flags, DateTime values and parallel arrays. Each explicit interface member calls a
 * protected internal method of the same name, and that method forwards to the wrapped plugin held
 * in FPlugin. Where the plugin works with arrays of records (accounts, sub-accounts, account
 * combinations, currencies, journal lines), the adapter converts between those records and one
 * array per field. It unpacks records on the way out and rebuilds them on the way in for
 * PostJournal. The constructor sets the wrapped plugin, and no member checks it for null.
 */
using System;
using System.Runtime.InteropServices;

using Borland.Delphi;
using Borland.Delphi.Units;

using EvtaVik.DonorWise.PluginManager;
using EvtaVik.DonorWise.PluginManager.Units;
using EvtaVik.DonorWise.SDK;

namespace EvtaVik.DonorWise.PluginManager {
    internal partial class GLPluginAdapter : IComFriendlyDonorWiseGeneralLedgerPlugin {
        /// <summary>
        /// The plugin every member delegates to; the constructor assigns it, and because it is
        /// internal, other code in the assembly can replace it, after which all calls go to the new
        /// plugin.
        /// </summary>
        internal IDonorWiseGeneralLedgerPlugin FPlugin;
        /// <summary>
        /// Each capability has this pair: a protected internal method that calls the plugin, and an
        /// explicit interface implementation that calls that method, so callers inside the assembly
        /// and callers through the interface run the same code.
        /// </summary>
        protected internal bool Configurable() {
            return FPlugin.Configurable();
        }
        bool IComFriendlyDonorWiseGeneralLedgerPlugin.Configurable() {
            return this.Configurable();
        }
        protected internal void PromptToConfigure() {
            FPlugin.PromptToConfigure();
        }
        void IComFriendlyDonorWiseGeneralLedgerPlugin.PromptToConfigure() {
            this.PromptToConfigure();
        }
        protected internal void Connect() {
            FPlugin.Connect();
        }
        void IComFriendlyDonorWiseGeneralLedgerPlugin.Connect() {
            this.Connect();
        }
        protected internal void Disconnect() {
            FPlugin.Disconnect();
        }
        void IComFriendlyDonorWiseGeneralLedgerPlugin.Disconnect() {
            this.Disconnect();
        }
        /// <summary>
        /// ConfigurationString is exposed as a get_/set_ method pair that reads and writes the
        /// plugin's ConfigurationString property directly, with no copy or validation in between.
        /// </summary>
        protected internal string get_ConfigurationString() {
            return FPlugin.ConfigurationString;
        }
        protected internal void set_ConfigurationString([In] string Value) {
            FPlugin.ConfigurationString = Value;
        }
        protected internal bool HasGLAccountInfo() {
            return FPlugin.HasGLAccountInfo();
        }
        bool IComFriendlyDonorWiseGeneralLedgerPlugin.HasGLAccountInfo() {
            return this.HasGLAccountInfo();
        }
        /// <summary>
        /// Splits each TGLAccount into two parallel arrays, so that Codes[i] and Descriptions[i]
        /// describe the same account. A null array from the plugin is treated as empty: both
        /// outputs become zero-length arrays, never null. For example, three accounts give two
        /// arrays of length 3 in the plugin's order.
        /// </summary>
        protected internal void GetGLAccounts(out string[] Codes, out string[] Descriptions) {
            TGLAccount[] GLAccounts;
            FPlugin.GetGLAccounts(out GLAccounts);
            int Count = GLAccounts != null ? GLAccounts.Length : 0;
            Codes = new string[Count];
            Descriptions = new string[Count];
            for (int Index = 0; Index < Count; Index++) {
                Codes[Index] = GLAccounts[Index].Code;
                Descriptions[Index] = GLAccounts[Index].Description;
            }
        }
        void IComFriendlyDonorWiseGeneralLedgerPlugin.GetGLAccounts(out string[] Codes, out string[] Descriptions) {
            this.GetGLAccounts(out Codes, out Descriptions);
        }
        /// <summary>
        /// Same unpacking as GetGLAccounts, applied to TGLSubAccount records; output order follows
        /// the plugin's array, and a null array gives two empty arrays.
        /// </summary>
        protected internal void GetGLSubAccounts(out string[] Codes, out string[] Descriptions) {
            TGLSubAccount[] GLSubAccounts;
            FPlugin.GetGLSubAccounts(out GLSubAccounts);
            int Count = GLSubAccounts != null ? GLSubAccounts.Length : 0;
            Codes = new string[Count];
            Descriptions = new string[Count];
            for (int Index = 0; Index < Count; Index++) {
                Codes[Index] = GLSubAccounts[Index].Code;
                Descriptions[Index] = GLSubAccounts[Index].Description;
            }
        }
        void IComFriendlyDonorWiseGeneralLedgerPlugin.GetGLSubAccounts(out string[] Codes, out string[] Descriptions) {
            this.GetGLSubAccounts(out Codes, out Descriptions);
        }
        /// <summary>
        /// Returns each valid combination as a pair at the same index, so GLAccountCodes[i] goes
        /// with GLSubAccountCodes[i]. With combinations (A,1) and (A,2), both arrays have length 2
        /// and account code A appears twice, because duplicates are copied as given.
        /// </summary>
        protected internal void GetGLValidAccountCombinations(out string[] GLAccountCodes, out string[] GLSubAccountCodes) {
            TGLValidAccountCombination[] GLValidAccountCombinations;
            FPlugin.GetGLValidAccountCombinations(out GLValidAccountCombinations);
            int Count = GLValidAccountCombinations != null ? GLValidAccountCombinations.Length : 0;
            GLAccountCodes = new string[Count];
            GLSubAccountCodes = new string[Count];
            for (int Index = 0; Index < Count; Index++) {
                GLAccountCodes[Index] = GLValidAccountCombinations[Index].GLAccountCode;
                GLSubAccountCodes[Index] = GLValidAccountCombinations[Index].GLSubAccountCode;
            }
        }
        void IComFriendlyDonorWiseGeneralLedgerPlugin.GetGLValidAccountCombinations(out string[] GLAccountCodes, out string[] GLSubAccountCodes) {
            this.GetGLValidAccountCombinations(out GLAccountCodes, out GLSubAccountCodes);
        }
        protected internal bool HasCurrencyInfo() {
            return FPlugin.HasCurrencyInfo();
        }
        bool IComFriendlyDonorWiseGeneralLedgerPlugin.HasCurrencyInfo() {
            return this.HasCurrencyInfo();
        }
        /// <summary>
        /// Unpacks TCurrency records into three parallel arrays of equal length, including each
        /// currency's DecimalPlaces; null from the plugin yields three empty arrays.
        /// </summary>
        protected internal void GetCurrencies(out string[] Codes, out string[] Descriptions, out int[] DecimalPlaces) {
            TCurrency[] Currencies;
            FPlugin.GetCurrencies(out Currencies);
            int Count = Currencies != null ? Currencies.Length : 0;
            Codes = new string[Count];
            Descriptions = new string[Count];
            DecimalPlaces = new int[Count];
            for (int Index = 0; Index < Count; Index++) {
                Codes[Index] = Currencies[Index].Code;
                Descriptions[Index] = Currencies[Index].Description;
                DecimalPlaces[Index] = Currencies[Index].DecimalPlaces;
            }
        }
        void IComFriendlyDonorWiseGeneralLedgerPlugin.GetCurrencies(out string[] Codes, out string[] Descriptions, out int[] DecimalPlaces) {
            this.GetCurrencies(out Codes, out Descriptions, out DecimalPlaces);
        }
        protected internal string GetBaseCurrency() {
            return FPlugin.GetBaseCurrency();
        }
        string IComFriendlyDonorWiseGeneralLedgerPlugin.GetBaseCurrency() {
            return this.GetBaseCurrency();
        }
        /// <summary>
        /// Each Overrides_ flag and its matching Get_ method are forwarded separately; the adapter
        /// neither checks one before calling the other nor caches results, so every call reaches
        /// the plugin.
        /// </summary>
        protected internal bool Overrides_CalendarToFiscalPeriodDiff() {
            return FPlugin.Overrides_CalendarToFiscalPeriodDiff();
        }
        bool IComFriendlyDonorWiseGeneralLedgerPlugin.Overrides_CalendarToFiscalPeriodDiff() {
            return this.Overrides_CalendarToFiscalPeriodDiff();
        }
        protected internal bool Overrides_FiscalPeriod() {
            return FPlugin.Overrides_FiscalPeriod();
        }
        bool IComFriendlyDonorWiseGeneralLedgerPlugin.Overrides_FiscalPeriod() {
            return this.Overrides_FiscalPeriod();
        }
        protected internal bool Overrides_AccountingAllowsBackPost() {
            return FPlugin.Overrides_AccountingAllowsBackPost();
        }
        bool IComFriendlyDonorWiseGeneralLedgerPlugin.Overrides_AccountingAllowsBackPost() {
            return this.Overrides_AccountingAllowsBackPost();
        }
        protected internal bool Overrides_JournalSupportsUnicode() {
            return FPlugin.Overrides_JournalSupportsUnicode();
        }
        bool IComFriendlyDonorWiseGeneralLedgerPlugin.Overrides_JournalSupportsUnicode() {
            return this.Overrides_JournalSupportsUnicode();
        }
        protected internal bool Overrides_EnforceValidCoaRc() {
            return FPlugin.Overrides_EnforceValidCoaRc();
        }
        bool IComFriendlyDonorWiseGeneralLedgerPlugin.Overrides_EnforceValidCoaRc() {
            return this.Overrides_EnforceValidCoaRc();
        }
        protected internal int Get_CalendarToFiscalPeriodDiff() {
            return FPlugin.Get_CalendarToFiscalPeriodDiff();
        }
        int IComFriendlyDonorWiseGeneralLedgerPlugin.Get_CalendarToFiscalPeriodDiff() {
            return this.Get_CalendarToFiscalPeriodDiff();
        }
        /// <summary>
        /// The plugin writes both out parameters directly, and the adapter passes them through
        /// untouched.
        /// </summary>
        protected internal void Get_FiscalPeriod(out int PeriodMonth, out int PeriodYear) {
            FPlugin.Get_FiscalPeriod(out PeriodMonth, out PeriodYear);
        }
        void IComFriendlyDonorWiseGeneralLedgerPlugin.Get_FiscalPeriod(out int PeriodMonth, out int PeriodYear) {
            this.Get_FiscalPeriod(out PeriodMonth, out PeriodYear);
        }
        protected internal bool Get_AccountingAllowsBackPost() {
            return FPlugin.Get_AccountingAllowsBackPost();
        }
        bool IComFriendlyDonorWiseGeneralLedgerPlugin.Get_AccountingAllowsBackPost() {
            return this.Get_AccountingAllowsBackPost();
        }
        protected internal bool Get_JournalSupportsUnicode() {
            return FPlugin.Get_JournalSupportsUnicode();
        }
        bool IComFriendlyDonorWiseGeneralLedgerPlugin.Get_JournalSupportsUnicode() {
            return this.Get_JournalSupportsUnicode();
        }
        protected internal bool Get_EnforceValidCoaRc() {
            return FPlugin.Get_EnforceValidCoaRc();
        }
        bool IComFriendlyDonorWiseGeneralLedgerPlugin.Get_EnforceValidCoaRc() {
            return this.Get_EnforceValidCoaRc();
        }
        /// <summary>
        /// Rebuilds journal lines from six parallel arrays into TJournalLineItem records before
        /// handing them to the plugin, the reverse of the Get methods above. All arrays must have
        /// the same length, with null counting as length 0; otherwise an InvalidOperationException
        /// is thrown before the plugin is called.
        /// </summary>
        protected internal void PostJournal([In] int DonorWiseBatchID, out string JournalPostCode, [In] string[] JournalInfo_Descriptions, [In] int[] JournalInfo_JournalEntryTypeIDs, [In] string[] JournalInfo_GLAccountCodes, [In] string[] JournalInfo_GLSubAccountCodes, [In] double[] JournalInfo_Debits, [In] double[] JournalInfo_Credits, [In] DateTime TranDate, [In] int FiscalPeriod, [In] int FiscalYear) {
            TJournalLineItem[] JournalInfo;
            // The Descriptions array fixes the line count, and every other array is measured
            // against it.
            int JournalInfo_Length = JournalInfo_Descriptions != null ? JournalInfo_Descriptions.Length : 0;
            JournalInfo = new TJournalLineItem[JournalInfo_Length];
            if ((JournalInfo_Descriptions != null ? JournalInfo_Descriptions.Length : 0) != JournalInfo_Length) throw new InvalidOperationException("Assertion failure");
            // Any mismatch stops the call here: with two descriptions but only one credit, the
            // Credits check throws and the plugin is never reached. If every array is null, all
            // checks pass and the plugin receives a zero-length line array.
            if ((JournalInfo_JournalEntryTypeIDs != null ? JournalInfo_JournalEntryTypeIDs.Length : 0) != JournalInfo_Length) throw new InvalidOperationException("Assertion failure");
            if ((JournalInfo_GLAccountCodes != null ? JournalInfo_GLAccountCodes.Length : 0) != JournalInfo_Length) throw new InvalidOperationException("Assertion failure");
            if ((JournalInfo_GLSubAccountCodes != null ? JournalInfo_GLSubAccountCodes.Length : 0) != JournalInfo_Length) throw new InvalidOperationException("Assertion failure");
            if ((JournalInfo_Debits != null ? JournalInfo_Debits.Length : 0) != JournalInfo_Length) throw new InvalidOperationException("Assertion failure");
            if ((JournalInfo_Credits != null ? JournalInfo_Credits.Length : 0) != JournalInfo_Length) throw new InvalidOperationException("Assertion failure");
            // Sets each line field by field, taking position Index from every array so that the
            // description, type, account, sub-account, debit and credit of one line stay together.
            for (int Index = 0; Index < JournalInfo_Length; Index++) {
                JournalInfo[Index].Description = JournalInfo_Descriptions[Index];
                JournalInfo[Index].JournalEntryTypeID = JournalInfo_JournalEntryTypeIDs[Index];
                JournalInfo[Index].GLAccountCode = JournalInfo_GLAccountCodes[Index];
                JournalInfo[Index].GLSubAccountCode = JournalInfo_GLSubAccountCodes[Index];
                JournalInfo[Index].Debit = JournalInfo_Debits[Index];
                JournalInfo[Index].Credit = JournalInfo_Credits[Index];
            }
            // JournalPostCode comes back from the plugin and reaches the caller unchanged; the
            // batch ID together with this code are the arguments that IsJournalDeleted,
            // DeleteJournal and IsJournalPostingConfirmed accept.
            FPlugin.PostJournal(DonorWiseBatchID, out JournalPostCode, JournalInfo, TranDate, FiscalPeriod, FiscalYear);
        }
        void IComFriendlyDonorWiseGeneralLedgerPlugin.PostJournal(int DonorWiseBatchID, out string JournalPostCode, string[] JournalInfo_Descriptions, int[] JournalInfo_JournalEntryTypeIDs, string[] JournalInfo_GLAccountCodes, string[] JournalInfo_GLSubAccountCodes, double[] JournalInfo_Debits, double[] JournalInfo_Credits, DateTime TranDate, int FiscalPeriod, int FiscalYear) {
            this.PostJournal(DonorWiseBatchID, out JournalPostCode, JournalInfo_Descriptions, JournalInfo_JournalEntryTypeIDs, JournalInfo_GLAccountCodes, JournalInfo_GLSubAccountCodes, JournalInfo_Debits, JournalInfo_Credits, TranDate, FiscalPeriod, FiscalYear);
        }
        /// <summary>
        /// Journal lookup, removal and confirmation pass the batch ID and post code straight to the
        /// plugin, with no checking here.
        /// </summary>
        protected internal bool IsJournalDeleted([In] int DonorWiseBatchID, [In] string JournalPostCode) {
            return FPlugin.IsJournalDeleted(DonorWiseBatchID, JournalPostCode);
        }
        bool IComFriendlyDonorWiseGeneralLedgerPlugin.IsJournalDeleted(int DonorWiseBatchID, string JournalPostCode) {
            return this.IsJournalDeleted(DonorWiseBatchID, JournalPostCode);
        }
        protected internal void DeleteJournal([In] int DonorWiseBatchID, [In] string JournalPostCode) {
            FPlugin.DeleteJournal(DonorWiseBatchID, JournalPostCode);
        }
        void IComFriendlyDonorWiseGeneralLedgerPlugin.DeleteJournal(int DonorWiseBatchID, string JournalPostCode) {
            this.DeleteJournal(DonorWiseBatchID, JournalPostCode);
        }
        protected internal bool IsJournalPostingConfirmed([In] int DonorWiseBatchID, [In] string JournalPostCode) {
            return FPlugin.IsJournalPostingConfirmed(DonorWiseBatchID, JournalPostCode);
        }
        bool IComFriendlyDonorWiseGeneralLedgerPlugin.IsJournalPostingConfirmed(int DonorWiseBatchID, string JournalPostCode) {
            return this.IsJournalPostingConfirmed(DonorWiseBatchID, JournalPostCode);
        }
        /// <summary>
        /// Stores the plugin without a null check; a null plugin makes every later member throw a
        /// NullReferenceException when it dereferences FPlugin.
        /// </summary>
        public GLPluginAdapter(IDonorWiseGeneralLedgerPlugin Plugin) {
            FPlugin = Plugin;
        }
        /// <summary>
        /// RunClassConstructor ensures the GL unit type's static initializer has run before this
        /// adapter type is first used; if it has already run, the call has no further effect.
        /// </summary>
        static GLPluginAdapter() {
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(EvtaVik.DonorWise.PluginManager.Units.GL).TypeHandle);
        }
    }
}
