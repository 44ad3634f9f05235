/*
 * Wraps a host application object reached over COM so plugin code can call it through
 * IDonorWiseApp. Each explicit interface member forwards to a protected internal method of the
 * same name, which passes its arguments straight on to the wrapped object. Only two calls change
 * data on the way: the table enum becomes its name, and the returned rowset becomes a DataTable.
 */
namespace EvtaVik.DonorWise.PluginManager
{
    using System;
    using System.Data;
    using System.Data.OleDb;
    using EvtaVik.DonorWise.SDK;

    internal partial class DonorWiseAppAdapter : IDonorWiseApp
    {
        /// <summary>
        /// Every call goes to this object. It is set once in the constructor and never checked for
        /// null, so a null here only shows up as a NullReferenceException on the first call.
        /// </summary>
        internal IComFriendlyDonorWiseApp FComFriendlyDonorWiseApp;

        internal DonorWiseAppAdapter(IComFriendlyDonorWiseApp ComFriendlyDonorWiseApp)
        {
            this.FComFriendlyDonorWiseApp = ComFriendlyDonorWiseApp;
        }

        protected internal string GetTableProperty(TDonorWiseTableType TableName, int ID, string FieldName)
        {
            // Enum.GetName sends the member's identifier text, so renaming a TDonorWiseTableType
            // member changes the table name the host receives; a value with no defined member
            // sends null.
            return this.FComFriendlyDonorWiseApp.GetTableProperty(System.Enum.GetName(typeof(TDonorWiseTableType), TableName), ID, FieldName);
        }

        protected internal void SetTableProperty(TDonorWiseTableType TableName, int ID, string FieldName, string Value)
        {
            this.FComFriendlyDonorWiseApp.SetTableProperty(System.Enum.GetName(typeof(TDonorWiseTableType), TableName), ID, FieldName, Value);
        }

        protected internal bool PromptToFindContact(string NameInfo, string AddrInfo, int[] NotContactIDs, out int ContactID)
        {
            return this.FComFriendlyDonorWiseApp.PromptToFindContact(NameInfo, AddrInfo, NotContactIDs, out ContactID);
        }

        protected internal void MaintainContactFields(int[] ContactIDs)
        {
            this.FComFriendlyDonorWiseApp.MaintainContactFields(ContactIDs);
        }

        protected internal void PromptToImportBatch(string BatchName, string ImportProfileName, string CsvText)
        {
            this.FComFriendlyDonorWiseApp.PromptToImportBatch(BatchName, ImportProfileName, CsvText);
        }

        protected internal void ExecuteSQL(string SQL, out int RecsAffected)
        {
            this.FComFriendlyDonorWiseApp.ExecuteSQL(SQL, out RecsAffected);
        }

        protected internal DataTable GetDataTableFromSQL(string SQL)
        {
            // The host returns an untyped object; Fill's object overload reads it as an ADO
            // Recordset or Record, so the host must hand back one of those.
            object Data = this.FComFriendlyDonorWiseApp.GetDataTableFromSQL(SQL);
            // No connection or command is set because the rows come from the returned object, not
            // from a query run here.
            OleDbDataAdapter OleDbDataAdapter = new OleDbDataAdapter();
            DataTable DataTable = new DataTable();
            OleDbDataAdapter.Fill(DataTable, Data);
            return DataTable;
        }

        protected internal bool IsScreenAllowed(string ScreenCode)
        {
            return this.FComFriendlyDonorWiseApp.IsScreenAllowed(ScreenCode);
        }

        /// <summary>
        /// Explicit implementations keep these members off the class's own public surface; each
        /// calls the protected internal method so both routes run the same code.
        /// </summary>
        void IDonorWiseApp.MaintainContactFields(int[] ContactIDs)
        {
            this.MaintainContactFields(ContactIDs);
        }

        bool IDonorWiseApp.IsScreenAllowed(string ScreenCode)
        {
            return this.IsScreenAllowed(ScreenCode);
        }

        DataTable IDonorWiseApp.GetDataTableFromSQL(string SQL)
        {
            return this.GetDataTableFromSQL(SQL);
        }

        void IDonorWiseApp.PromptToImportBatch(string BatchName, string ImportProfileName, string CsvText)
        {
            this.PromptToImportBatch(BatchName, ImportProfileName, CsvText);
        }

        void IDonorWiseApp.SetTableProperty(TDonorWiseTableType TableName, int ID, string FieldName, string Value)
        {
            this.SetTableProperty(TableName, ID, FieldName, Value);
        }

        string IDonorWiseApp.GetTableProperty(TDonorWiseTableType TableName, int ID, string FieldName)
        {
            return this.GetTableProperty(TableName, ID, FieldName);
        }

        void IDonorWiseApp.ExecuteSQL(string SQL, out int RecsAffected)
        {
            this.ExecuteSQL(SQL, out RecsAffected);
        }

        bool IDonorWiseApp.PromptToFindContact(string NameInfo, string AddrInfo, int[] NotContactIDs, out int ContactID)
        {
            return this.PromptToFindContact(NameInfo, AddrInfo, NotContactIDs, out ContactID);
        }
    }
}
