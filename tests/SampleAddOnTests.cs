/*
 * Opens the SDK's sample ledger and notes add-on through the plugin manager, the way the host
 * does, and checks their behaviour. Each test gets a fresh manager, a cleared call log and its own
 * temporary working folder holding a three-line ledger.txt. Dispose puts the process's working
 * folder back. The ledger test reconnects to show that a deletion survives in the file. The notes
 * test reads the last recorded host call to see which contact field is written.
 */
using System;
using System.IO;
using EvtaVik.DonorWise.PluginManager;
using Xunit;

namespace EvtaVik.DonorWise.Tests
{
    /// <summary>The rules of the SDK's sample add-on and ledger, opened through the manager as the host opens them.</summary>
    public class SampleAddOnTests : IDisposable
    {
        readonly IDonorWisePluginManager Manager = new TDonorWisePluginManager();
        /// <summary>
        /// Captured before the constructor changes it, so Dispose can restore the process-wide
        /// working folder.
        /// </summary>
        readonly string OldDirectory = Environment.CurrentDirectory;

        /// <summary>The sample's output folder, beside the tests' own in the same configuration.</summary>
        internal static readonly string SampleFolder = Path.GetDirectoryName(typeof(SampleAddOnTests).Assembly.Location)
            .Replace(Path.Combine("tests", "bin"), Path.Combine("examples", "SampleAddOn", "bin"));

        /// <summary>
        /// Clearing the shared log first means Calls.Last can only come from this test.
        /// </summary>
        public SampleAddOnTests()
        {
            Calls.Log.Clear();
            Manager.Init(SampleFolder);
            // A new GUID-named folder per test keeps one test's ledger file from leaking into
            // another.
            Environment.CurrentDirectory = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "ledger-" + Guid.NewGuid().ToString("N"))).FullName;
            File.WriteAllLines("ledger.txt", new[] { "CURRENCY|JPY|Yen|0", "BASE|JPY", "ACCOUNT|1000|Cash" });
        }

        public void Dispose() { Environment.CurrentDirectory = OldDirectory; }

        [Fact]
        public void TheLedgerPostsBalancedJournalsAndMarksDeletedOnesInItsFile()
        {
            IComFriendlyDonorWiseGeneralLedgerPlugin GL = Manager.CreateGLPlugin("EvtaVik.DonorWise.SampleAddOn.TTextLedger");
            GL.Connect();
            Assert.False(GL.Overrides_FiscalPeriod());
            string Code;
            // The Bank line's 100.4 against the Gift line's 100.0 is accepted here, while 101
            // against 100 below is rejected.
            GL.PostJournal(3, out Code, new[] { "Gift", "Bank" }, new[] { 1, 1 }, new[] { "4000", "1000" }, new[] { "", "" },
                new[] { 0, 100.4 }, new[] { 100.0, 0 }, new DateTime(2026, 12, 1), 6, 2027);
            // The first journal posted to a fresh file gets code J0001.
            Assert.Equal("J0001", Code);
            Assert.Throws<InvalidOperationException>(() => GL.PostJournal(3, out Code, new[] { "Gift", "Bank" }, new[] { 1, 1 }, new[] { "4000", "1000" },
                new[] { "", "" }, new[] { 0, 101.0 }, new[] { 100.0, 0 }, new DateTime(2026, 12, 1), 6, 2027));
            Assert.True(GL.IsJournalPostingConfirmed(3, "J0001"));
            // Confirmation is checked per first argument, so the same code under 4 is not found.
            Assert.False(GL.IsJournalPostingConfirmed(4, "J0001"));
            GL.DeleteJournal(3, "J0001");
            // Reconnecting makes the ledger read its state back from the file, so the deletion
            // must have been saved there.
            GL.Disconnect();
            GL.Connect();
            Assert.True(GL.IsJournalDeleted(3, "J0001"));
            Assert.False(GL.IsJournalPostingConfirmed(3, "J0001"));
        }

        [Fact]
        public void NotesLiveInTheContactFieldTheSettingsName()
        {
            // The notes add-on writes through the host, and RecordingHost records each call into
            // Calls.
            IComFriendlyDonorWisePlugIn AddOn = Manager.CreatePlugin(new RecordingHost(), "EvtaVik.DonorWise.SampleAddOn.TNotesAddOn");
            int Color;
            Assert.True(AddOn.GetContactColor(3, out Color));
            AddOn.HelpDeleteContactID(3);
            // With no settings given, the notes live in the NOTES field, and deleting a contact
            // writes it empty.
            Assert.Equal("Set CONTACT.3.NOTES=", Calls.Last);
            // The settings text becomes the field name used for the next write.
            AddOn.set_Settings("REMARKS");
            AddOn.HelpDeleteContactID(3);
            Assert.Equal("Set CONTACT.3.REMARKS=", Calls.Last);
        }
    }
}
