/*
 * Serves a general ledger from a '|'-separated text file. Connect reads every non-blank line into
 * FRecords as an array of fields, and each lookup filters that list by its first field, the record
 * kind. Account, currency and override queries only read the cached records. PostJournal appends
 * new JOURNAL and LINE records to both the file and the cache, while DeleteJournal changes a
 * cached JOURNAL's status and rewrites the whole file from the cache. Lookups need a prior
 * Connect; after Disconnect they throw until Connect runs again.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using EvtaVik.DonorWise.SDK;

namespace EvtaVik.DonorWise.SampleAddOn
{
    /// <summary>
    /// A general ledger kept in a plain-text file, one record a line with its fields split by '|'
    /// (README gives the format). ConfigurationString is the file's path.
    /// </summary>
    [Description("Plain-text ledger")]
    public class TTextLedger : IDonorWiseGeneralLedgerPlugin
    {
        static readonly CultureInfo Invariant = CultureInfo.InvariantCulture;
        string FPath = "ledger.txt";
        /// <summary>
        /// Null until Connect. Each element is one line split on '|', with the kind at index 0.
        /// DeleteJournal edits these same arrays in place before writing them back.
        /// </summary>
        List<string[]> FRecords;

        public string ConfigurationString
        {
            get { return FPath; }
            // A null or empty value falls back to "ledger.txt"; a relative path resolves against
            // the process's current directory when the file is read.
            set { FPath = string.IsNullOrEmpty(value) ? "ledger.txt" : value; }
        }

        public bool Configurable() { return true; }

        public void PromptToConfigure()
        {
            using (Form Dialog = new Form { Text = "Ledger file", ClientSize = new Size(420, 70), FormBorderStyle = FormBorderStyle.FixedDialog })
            {
                TextBox Path = new TextBox { Text = FPath, Bounds = new Rectangle(8, 8, 404, 20) };
                Button Ok = new Button { Text = "OK", Location = new Point(256, 38), DialogResult = DialogResult.OK };
                Button Cancel = new Button { Text = "Cancel", Location = new Point(337, 38), DialogResult = DialogResult.Cancel };
                Dialog.Controls.AddRange(new Control[] { Path, Ok, Cancel });
                Dialog.AcceptButton = Ok;
                Dialog.CancelButton = Cancel;
                // Only OK stores the path, trimmed and passed through the setter, so a blank entry
                // restores the default. The cache keeps the old file's records until Connect runs
                // again.
                if (Dialog.ShowDialog() == DialogResult.OK) ConfigurationString = Path.Text.Trim();
            }
        }

        public void Connect()
        {
            // Whitespace-only lines are dropped, but other lines are not trimmed, so a kind
            // written as "ACCOUNT " matches no query. FRecords is assigned only after the read
            // succeeds.
            FRecords = File.ReadAllLines(FPath).Where(Line => Line.Trim() != "").Select(Line => Line.Split('|')).ToList();
        }

        public void Disconnect() { FRecords = null; }

        IEnumerable<string[]> Records(string Kind)
        {
            // Records is not an iterator, so the connection check runs at call time while the
            // filter itself is deferred. Kinds are compared exactly and case-sensitively.
            if (FRecords == null) throw new InvalidOperationException("The ledger is not connected.");
            return FRecords.Where(Record => Record[0] == Kind);
        }

        /// <summary>
        /// Returns null when no record of the kind exists; the Overrides_ methods use that null to
        /// report absence.
        /// </summary>
        string[] Record(string Kind) { return Records(Kind).FirstOrDefault(); }
        /// <summary>
        /// bool.Parse accepts "True" or "False" in any case. The record must exist, which the
        /// matching Overrides_ method tells the caller.
        /// </summary>
        bool Flag(string Kind) { return bool.Parse(Record(Kind)[1]); }

        public bool HasGLAccountInfo() { return Records("ACCOUNT").Any(); }

        public void GetGLAccounts(out TGLAccount[] GLAccounts)
        {
            // Layout: ACCOUNT|code|description; SUBACCOUNT records use the same positions.
            GLAccounts = Records("ACCOUNT").Select(R => new TGLAccount { Code = R[1], Description = R[2] }).ToArray();
        }

        public void GetGLSubAccounts(out TGLSubAccount[] GLSubAccounts)
        {
            GLSubAccounts = Records("SUBACCOUNT").Select(R => new TGLSubAccount { Code = R[1], Description = R[2] }).ToArray();
        }

        public void GetGLValidAccountCombinations(out TGLValidAccountCombination[] GLValidAccountCombinations)
        {
            // Layout: VALID|account code|sub-account code.
            GLValidAccountCombinations = Records("VALID").Select(R => new TGLValidAccountCombination { GLAccountCode = R[1], GLSubAccountCode = R[2] }).ToArray();
        }

        public bool HasCurrencyInfo() { return Records("CURRENCY").Any(); }

        public void GetCurrencies(out TCurrency[] Currencies)
        {
            // Layout: CURRENCY|code|description|decimal places, with the decimal places parsed in
            // the invariant culture.
            Currencies = Records("CURRENCY").Select(R => new TCurrency { Code = R[1], Description = R[2], DecimalPlaces = int.Parse(R[3], Invariant) }).ToArray();
        }

        public string GetBaseCurrency()
        {
            string[] Base = Record("BASE");
            // Layout: BASE|code. The result is "" when the file has no BASE record.
            return Base == null ? "" : Base[1];
        }

        /// <summary>
        /// These only test whether the record is present; the matching Get_ method parses its
        /// value.
        /// </summary>
        public bool Overrides_CalendarToFiscalPeriodDiff() { return Record("CALENDAR_TO_FISCAL_PERIOD_DIFF") != null; }
        public bool Overrides_FiscalPeriod() { return Record("FISCAL_PERIOD") != null; }
        public bool Overrides_AccountingAllowsBackPost() { return Record("ALLOWS_BACK_POST") != null; }
        public bool Overrides_JournalSupportsUnicode() { return Record("JOURNAL_SUPPORTS_UNICODE") != null; }
        public bool Overrides_EnforceValidCoaRc() { return Record("ENFORCE_VALID_COA_RC") != null; }
        public int Get_CalendarToFiscalPeriodDiff() { return int.Parse(Record("CALENDAR_TO_FISCAL_PERIOD_DIFF")[1], Invariant); }

        public void Get_FiscalPeriod(out int PeriodMonth, out int PeriodYear)
        {
            string[] Period = Record("FISCAL_PERIOD");
            // Layout: FISCAL_PERIOD|month|year.
            PeriodMonth = int.Parse(Period[1], Invariant);
            PeriodYear = int.Parse(Period[2], Invariant);
        }

        public bool Get_AccountingAllowsBackPost() { return Flag("ALLOWS_BACK_POST"); }
        public bool Get_JournalSupportsUnicode() { return Flag("JOURNAL_SUPPORTS_UNICODE"); }
        public bool Get_EnforceValidCoaRc() { return Flag("ENFORCE_VALID_COA_RC"); }

        /// <summary>
        /// Refuses a journal whose debits and credits differ once rounded to the base currency's
        /// decimal places; otherwise appends it to the file under the next post code.
        /// </summary>
        public void PostJournal(int DonorWiseBatchID, out string JournalPostCode, TJournalLineItem[] JournalInfo, DateTime TranDate, int FiscalPeriod, int FiscalYear)
        {
            string[] Currency = Records("CURRENCY").FirstOrDefault(R => R[1] == GetBaseCurrency());
            // Uses the decimal places of the base currency's CURRENCY record, or 2 when there is
            // no BASE record or no matching currency.
            int Decimals = Currency == null ? 2 : int.Parse(Currency[3], Invariant);
            // Each double is converted to decimal, then the totals are rounded with Math.Round's
            // default to-even rule. At 2 places, debits 100.004 and credits 100.00 both give
            // 100.00 and pass, while 100.01 against 100.00 is refused with nothing written.
            decimal Debits = Math.Round(JournalInfo.Sum(Line => (decimal)Line.Debit), Decimals);
            decimal Credits = Math.Round(JournalInfo.Sum(Line => (decimal)Line.Credit), Decimals);
            if (Debits != Credits)
                throw new InvalidOperationException("The journal does not balance: debits " + Debits.ToString(Invariant) + ", credits " + Credits.ToString(Invariant) + ".");
            // Deleted journals stay in the file and still count, so codes are not reused. With
            // three JOURNAL records the next code is "J0004"; past 9999 the code simply grows
            // wider.
            JournalPostCode = "J" + (Records("JOURNAL").Count() + 1).ToString("0000", Invariant);
            List<string> Lines = new List<string>();
            // Layout: JOURNAL|batch ID|post code|date|period|year|status, with the status at index
            // 6.
            Lines.Add(string.Join("|", "JOURNAL", DonorWiseBatchID.ToString(Invariant), JournalPostCode, TranDate.ToString("yyyy-MM-dd", Invariant),
                FiscalPeriod.ToString(Invariant), FiscalYear.ToString(Invariant), "POSTED"));
            // Layout: LINE|post code|description|entry type|account|sub-account|debit|credit. A
            // '|' in the description becomes '/', so the line splits back into eight fields.
            foreach (TJournalLineItem Line in JournalInfo)
                Lines.Add(string.Join("|", "LINE", JournalPostCode, (Line.Description ?? "").Replace('|', '/'), Line.JournalEntryTypeID.ToString(Invariant),
                    Line.GLAccountCode, Line.GLSubAccountCode, Line.Debit.ToString(Invariant), Line.Credit.ToString(Invariant)));
            // The file is written before the cache, so a failed write leaves FRecords unchanged.
            File.AppendAllLines(FPath, Lines);
            FRecords.AddRange(Lines.Select(Line => Line.Split('|')));
        }

        string[] Journal(int DonorWiseBatchID, string JournalPostCode)
        {
            // The batch ID is compared as its invariant string, and the first JOURNAL matching
            // both batch and post code wins.
            return Records("JOURNAL").FirstOrDefault(R => R[1] == DonorWiseBatchID.ToString(Invariant) && R[2] == JournalPostCode);
        }

        /// <summary>A journal is confirmed while the file holds it, posted and not deleted.</summary>
        public bool IsJournalPostingConfirmed(int DonorWiseBatchID, string JournalPostCode)
        {
            string[] Found = Journal(DonorWiseBatchID, JournalPostCode);
            return Found != null && Found[6] == "POSTED";
        }

        /// <summary>A journal marked deleted, or one no longer in the file, is deleted.</summary>
        public bool IsJournalDeleted(int DonorWiseBatchID, string JournalPostCode)
        {
            string[] Found = Journal(DonorWiseBatchID, JournalPostCode);
            return Found == null || Found[6] == "DELETED";
        }

        public void DeleteJournal(int DonorWiseBatchID, string JournalPostCode)
        {
            string[] Found = Journal(DonorWiseBatchID, JournalPostCode);
            if (Found == null)
                throw new InvalidOperationException("Journal " + JournalPostCode + " of batch " + DonorWiseBatchID + " is not in the ledger.");
            // Found is the array held in FRecords, so this edit is what the rewrite below carries
            // to disk.
            Found[6] = "DELETED";
            // Rewrites the file from the cache; joining on '|' restores each line, though blank
            // lines dropped by Connect are not written back.
            File.WriteAllLines(FPath, FRecords.Select(Record => string.Join("|", Record)));
        }
    }
}
