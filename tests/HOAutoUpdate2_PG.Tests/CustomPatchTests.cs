/*
 * Tests the updater's custom patch action. Each test resets through Harness.Init, writes a script
 * under Harness.Root, puts its path in the txtCustomPatch box, invokes the private click handler
 * through Harness.Call and reads back every dialog text that Dialogs captured. The tests expect
 * success to be reported only when the script itself sets DBUpdateStatus.UpdStatus to 1, and a run
 * to leave a psql output file named after the script in AppContext.ScriptRunOutputPath.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace HOAutoUpdate2_PG.Tests
{
    public class CustomPatchTests
    {
        /// <summary>
        /// The file name sets the prefix of the output file and decides whether the extension check
        /// passes.
        /// </summary>
        private static string ApplyCustomPatch(string fileName, string sql)
        {
            string patch = Path.Combine(Harness.Root, fileName);
            File.WriteAllText(patch, sql);
            using (var dialogs = new Dialogs())
            using (var form = Harness.NewForm())
            {
                Harness.Get<TextBox>(form, "txtCustomPatch").Text = patch;
                Harness.Call(form, "btnApplyCustomPatch_Click", form, EventArgs.Empty);
                return dialogs.All;
            }
        }

        [Fact]
        public void APatchThatSetsDBUpdateStatusReportsSuccessAndWritesItsOutput()
        {
            Harness.Init();
            // The launcher may start the program from another folder than its own.
            Environment.CurrentDirectory = Harness.Root;
            string messages = ApplyCustomPatch("fix.sql", "UPDATE ADMCMP SET CMPNAME = 'Patched';\nUPDATE DBUpdateStatus SET UpdStatus = 1;\n");

            Assert.Contains("Custom patch successfully executed.", messages);
            Assert.Equal("Patched", Harness.Scalar("SELECT CMPNAME FROM ADMCMP"));
            // The output file takes the script's base name, so fix.sql gives
            // fix_ScriptOutput_*.txt; Assert.Single also fails when one run wrote two files.
            string output = Assert.Single(Directory.GetFiles(AppContext.ScriptRunOutputPath, "fix_ScriptOutput_*.txt"));
            // UPDATE 1 is psql's report for a statement that changed one row.
            Assert.Contains("UPDATE 1", File.ReadAllText(output));
        }

        [Fact]
        public void APatchThatDoesNotSetDBUpdateStatusIsNotReportedAsExecuted()
        {
            Harness.Init();
            string messages = ApplyCustomPatch("broken.sql", "UPDATE ADMCMP SET CMPNAME = 'Patched';\n");

            Assert.DoesNotContain("successfully executed", messages);
            Assert.Contains("Error occured while applying the custom patch.", messages);
            // UpdStatus is 0 after the run, which matches the error shown above.
            Assert.Equal("0", Harness.Scalar("SELECT UpdStatus FROM DBUpdateStatus"));
        }

        [Fact]
        public void OnlySqlFilesAreAccepted()
        {
            Harness.Init();
            string messages = ApplyCustomPatch("notes.txt", "UPDATE DBUpdateStatus SET UpdStatus = 1;\n");

            Assert.Contains("Please select .sql file.", messages);
            // An empty output folder shows that the .txt file was turned away before psql ran
            // anything.
            Assert.Empty(Directory.GetFiles(AppContext.ScriptRunOutputPath));
        }
    }
}
