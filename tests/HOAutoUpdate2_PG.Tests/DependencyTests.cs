/*
 * Drive the form's dependency-file check and apply buttons against the files served from the
 * mirror, and compare the results with a prepared installation folder. CheckDependencies sets the
 * all-files box, clicks the check button and reads the names back from the form's private result
 * table. The later download-and-apply click works from that same table. The mirror offers three
 * files. Each test places older, current or surplus copies under the installation before the form
 * opens, then checks the listed names, the copied files and what is left in the download folder.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace HOAutoUpdate2_PG.Tests
{
    public class DependencyTests
    {
        /// <summary>
        /// Names come back in the table's row order, so callers can compare them with an ordered
        /// array.
        /// </summary>
        private static string[] CheckDependencies(TordarixUpdater form, bool allFiles)
        {
            Harness.Get<CheckBox>(form, "chkTPFiles").Checked = allFiles;
            Harness.Call(form, "btnCheckTPUpdates_Click", form, EventArgs.Empty);
            return Harness.Get<AutoUpdateCollection.ThirdPartyFileListDataTable>(form, "_availableThirdPartyUpdates").Select(r => r.Name).ToArray();
        }

        [Fact]
        public void CheckingListsAllFilesOrOnlyThoseNewerThanTheInstalledCopies()
        {
            Harness.Init();
            string readme = Path.Combine(Harness.InstallPath, "Shared", "ThirdParty", "thirdparty-readme.txt");
            string fonts = Path.Combine(Harness.InstallPath, "Shared", "ThirdParty", "fonts.txt");
            Directory.CreateDirectory(Path.GetDirectoryName(readme));
            File.WriteAllText(readme, "old");
            // Dating the readme back to 2020 makes it older than its mirror copy, so it still
            // counts as an update when only newer files are wanted. fonts.txt is written just now,
            // so it is newer than its mirror copy and drops out.
            File.SetLastWriteTimeUtc(readme, new DateTime(2020, 1, 1));
            File.WriteAllText(fonts, "current");
            using (new Dialogs())
            using (var form = Harness.NewForm())
            {
                Assert.Equal(3, CheckDependencies(form, allFiles: true).Length);
                Assert.Equal("3", Harness.Get<Label>(form, "lblApplicableTPUpdateCount").Text);
                // The grid indexer takes the column first, so this reads the first column of the
                // second row.
                Assert.Equal(@"Shared\ThirdParty\fonts.txt", Harness.Get<DataGridView>(form, "dgvTP")[0, 1].Value);
                // The list gives times on a 24-hour clock: fonts.txt was changed at 15:30.
                Assert.Equal(new DateTime(2023, 6, 12, 15, 30, 0).ToLocalTime(), Harness.Get<AutoUpdateCollection.ThirdPartyFileListDataTable>(form, "_availableThirdPartyUpdates").First(r => r.Name.EndsWith("fonts.txt")).LastModifiedOn);

                // webui-helper.txt has no installed copy, so it is listed in both modes.
                Assert.Equal(new[] { @"Shared\ThirdParty\thirdparty-readme.txt", @"WebUI\bin\webui-helper.txt" }, CheckDependencies(form, allFiles: false));
            }
        }

        [Fact]
        public void WithoutLicenceDataNoDependencyFileIsDownloadedOrCopied()
        {
            Harness.Init();
            using (var dialogs = new Dialogs())
            using (var form = Harness.NewForm(licenceChecked: false))
            {
                CheckDependencies(form, allFiles: true);
                // Clearing the box after the check leaves the three-row list in place, because the
                // check is not run again.
                Harness.Get<CheckBox>(form, "chkTPFiles").Checked = false;

                Harness.Call(form, "btnDownloadAndApplyThirdParty_Click", form, EventArgs.Empty);

                Assert.Contains("No valid licence", dialogs.All);
                // Init emptied both folders, so any file here would mean something was fetched or
                // copied despite the refusal.
                Assert.Empty(Directory.GetFiles(AppContext.DownloadedThirdPartyAssembliesPathLoose, "*", SearchOption.AllDirectories));
                Assert.Empty(Directory.GetFiles(Harness.InstallPath, "*", SearchOption.AllDirectories));
            }
        }

        [Fact]
        public void ApplyingPlacesEachFileUnderTheInstallationExceptTheWebBinFolders()
        {
            Harness.Init();
            string obsolete = Path.Combine(Harness.InstallPath, "Shared", "ObsoleteHelper.txt");
            Directory.CreateDirectory(Path.GetDirectoryName(obsolete));
            // This file under Shared is not among the mirror's files, and the apply step is
            // expected to remove it.
            File.WriteAllText(obsolete, "no longer shipped");
            using (var dialogs = new Dialogs())
            using (var form = Harness.NewForm())
            {
                CheckDependencies(form, allFiles: true);
                Harness.Get<CheckBox>(form, "chkTPFiles").Checked = false;

                Harness.Call(form, "btnDownloadAndApplyThirdParty_Click", form, EventArgs.Empty);

                Assert.Contains("Dependency file copying is about to start", dialogs.All);
                Assert.Equal(File.ReadAllText(Path.Combine(Harness.MirrorDir, "HOUpdates", "ThirdPartyLoose", "Shared", "ThirdParty", "fonts.txt")),
                    File.ReadAllText(Path.Combine(Harness.InstallPath, "Shared", "ThirdParty", "fonts.txt")));
                Assert.True(File.Exists(Path.Combine(Harness.InstallPath, "Shared", "ThirdParty", "thirdparty-readme.txt")));
                // The web bin file is listed but is not copied into the installation.
                Assert.False(File.Exists(Path.Combine(Harness.InstallPath, "WebUI", "bin", "webui-helper.txt")));
                // The download folder is empty again once copying ends.
                Assert.Empty(Directory.GetFiles(AppContext.DownloadedThirdPartyAssembliesPathLoose, "*", SearchOption.AllDirectories));
                Assert.False(File.Exists(obsolete));
            }
        }
    }
}
