/*
 * Exercises the tools tab and the downloaders: mirror choice, HTTP download, the timeout setting,
 * raw mirror operations, working-folder checks, the updater's self-update link,
 * culture-independent version reading, and an unreachable mirror. Most tests change state shared
 * between tests (GinApps.Config, HOFTP.ini, the mirror's version file, thread culture). They put
 * it back in finally blocks or closing steps, so later tests start from the default INIFILE source
 * and settings.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace HOAutoUpdate2_PG.Tests
{
    public class ToolsTests
    {
        private static string Setting(string key)
        {
            // Opens GinApps.Config from BinDir as a mapped exe configuration; Settings[key] yields
            // null for a missing key, so the Value access would throw.
            var map = new System.Configuration.ExeConfigurationFileMap { ExeConfigFilename = Path.Combine(Harness.BinDir, "GinApps.Config") };
            return System.Configuration.ConfigurationManager.OpenMappedExeConfiguration(map, System.Configuration.ConfigurationUserLevel.None).AppSettings.Settings[key].Value;
        }

        [Fact]
        public void ChoosingAMirrorSavesItAndShowsItsHost()
        {
            Harness.Init();
            using (new Dialogs())
            using (var form = Harness.NewForm())
            {
                try
                {
                    // Setting Checked fires the form's change handler, which saves the source and
                    // updates the host label, as the next two assertions check.
                    Harness.Get<RadioButton>(form, "rbtnFTPMirror2").Checked = true;
                    Assert.Equal("MIRROR2", Setting("FTPSource"));
                    Assert.Equal("ftp://update2.example", Harness.Get<Label>(form, "lblCurrentFTPHostInUse").Text);
                }
                finally
                {
                    // Restored in finally so a failed assertion does not leave a mirror selected
                    // for later tests.
                    Harness.Get<RadioButton>(form, "rbtnFTPIniFile").Checked = true;
                }
                // Checks that switching back also saves the setting and restores the host label.
                Assert.Equal("INIFILE", Setting("FTPSource"));
                Assert.Equal("ftp://127.0.0.1:2121", Harness.Get<Label>(form, "lblCurrentFTPHostInUse").Text);
            }
        }

        [Fact]
        public void Mirror3DownloadsOverHttp()
        {
            Harness.Init();
            using (new Dialogs())
            using (var form = Harness.NewForm())
            {
                try
                {
                    Harness.Get<RadioButton>(form, "rbtnFTPMirror3").Checked = true;
                    // Choosing the third mirror replaces the form's downloader with an HTTP one.
                    Assert.IsType<DownloaderHTTP>(Harness.Get<DownloaderBase>(form, "_downloader"));
                    Assert.Equal("https://update-files.example/", Harness.Get<Label>(form, "lblCurrentFTPHostInUse").Text);
                }
                finally
                {
                    Harness.Get<RadioButton>(form, "rbtnFTPIniFile").Checked = true;
                }
            }

            // The same downloader, pointed at a copy of the mirror served over HTTP on this machine.
            var listener = new System.Net.HttpListener();
            // A fixed local port; the test needs it free.
            listener.Prefixes.Add("http://127.0.0.1:5081/");
            listener.Start();
            // Only one BeginGetContext is issued, so the listener answers a single request, which
            // is all one Download needs.
            listener.BeginGetContext(result =>
            {
                var context = listener.EndGetContext(result);
                // The request path, with its leading slash removed, is resolved under MirrorDir,
                // so the served bytes are the mirror's own file.
                byte[] file = File.ReadAllBytes(Path.Combine(Harness.MirrorDir, context.Request.Url.AbsolutePath.TrimStart('/')));
                context.Response.ContentLength64 = file.Length;
                context.Response.OutputStream.Write(file, 0, file.Length);
                context.Response.Close();
            }, null);
            try
            {
                // Empty user name and password.
                var downloader = new DownloaderHTTP("http://127.0.0.1:5081/", "", "");
                long reported = 0;
                // Keeps only the last reported byte count, so the assertion below shows the final
                // report covers the whole file.
                downloader.DownloadProgress += (s, e) => reported = e.BytesDownloaded;
                string local = Path.Combine(Harness.Root, "Tordarix.lst");
                downloader.Download(@"HOUpdates\Tordarix.lst", local, showDownloadProgress: true);

                Assert.Equal(File.ReadAllText(Path.Combine(Harness.MirrorDir, "HOUpdates", "Tordarix.lst")), File.ReadAllText(local));
                Assert.Equal(new FileInfo(local).Length, reported);
            }
            finally
            {
                // Stopped in finally so the port is released even when an assertion fails.
                listener.Stop();
            }
        }

        [Fact]
        public void TheTimeoutIsSavedAndUsedByTheDownloader()
        {
            Harness.Init();
            using (new Dialogs())
            using (var form = Harness.NewForm())
            {
                var timeout = Harness.Get<NumericUpDown>(form, "nudTimeout");
                timeout.Value = 120;
                // Assigning Value does not raise Validated, so the handler that saves the setting
                // and updates the downloader is called directly.
                Harness.Call(form, "nudTimeout_Validated", form, EventArgs.Empty);
                Assert.Equal("120", Setting("AutoUpdateTimeout"));
                Assert.Equal(120, Harness.Get<DownloaderBase>(form, "_downloader").ActionTimeout);

                // Returns the timeout to 60 for later tests.
                timeout.Value = 60;
                Harness.Call(form, "nudTimeout_Validated", form, EventArgs.Empty);
            }
        }

        [Fact]
        public void TheMirrorGivesSizesAndEmptyListingsAndDownloadsAgainAfterAnAbort()
        {
            Harness.Init();
            DownloaderBase downloader = Downloader.DownloadFactory.GetDownloader(DownloadSource.IniFile);
            string list = Path.Combine(Harness.MirrorDir, "HOUpdates", "Tordarix.lst");
            string local = Path.Combine(AppContext.ApplicationTempPath, "Tordarix.lst");

            // Aborting before any transfer shows that an earlier abort does not stop the next
            // download.
            downloader.Abort();
            downloader.Download(@"HOUpdates\Tordarix.lst", local);
            Assert.Equal(File.ReadAllText(list), File.ReadAllText(local));

            // GetFileSize returns the size as a string.
            Assert.Equal(new FileInfo(list).Length.ToString(), downloader.GetFileSize(@"HOUpdates\Tordarix.lst", true));
            // A listing of an empty mirror folder comes back as one empty string, not an empty
            // array.
            Assert.Equal(new[] { "" }, downloader.DirectoryListSimple(@"HOUpdates\ThirdPartyFull"));
            Assert.Equal(new[] { "" }, downloader.DirectoryListDetailed(@"HOUpdates\ThirdPartyFull"));
        }

        [Fact]
        public void AWorkingFolderThatDoesNotExistIsReported()
        {
            Harness.Init();
            using (var dialogs = new Dialogs())
            using (var form = Harness.NewForm())
            {
                // A folder under Root that is never created.
                Harness.Get<TextBox>(form, "txtDBUpdatePath").Text = Path.Combine(Harness.Root, "missing");
                Harness.Call(form, "btnDBUpdatePath_Click", form, EventArgs.Empty);
                Assert.Contains("Folder does not exist.", dialogs.All);
            }
        }

        [Fact]
        public void TheNewAutoUpdateLinkReportsNoUpdateForAVersionThatIsNotNewerAndDownloadsANewerOne()
        {
            Harness.Init();
            string versionFile = Path.Combine(Harness.MirrorDir, "HOUpdates", "AutoUpdate", "AutoUpdate.version");
            string downloaded = Path.Combine(Harness.BinDir, "HOAutoUpdate2_PG.exe");
            // Every question is answered Yes, so a found update is accepted and downloaded.
            using (var dialogs = new Dialogs((f, text) => DialogResult.Yes))
            using (var form = Harness.NewForm())
            {
                // The handler is given null event args, so it must not read them.
                Harness.Call(form, "lnkCheckNewAutoUpdate_LinkClicked", form, null);
                Assert.Contains("No new update found.", dialogs.All);

                // Raises the mirror's advertised version so the same link now finds an update.
                File.WriteAllText(versionFile, "77\n");
                DateTime before = File.GetLastWriteTimeUtc(downloaded);
                try
                {
                    Harness.Call(form, "lnkCheckNewAutoUpdate_LinkClicked", form, null);
                }
                finally
                {
                    // Restored in finally so other tests see the mirror's usual version file.
                    File.WriteAllText(versionFile, "76.0\n");
                }
                Assert.Contains("A new version of Auto Update utility is available", dialogs.All);
                // A later write time shows the executable in BinDir was overwritten by the
                // download.
                Assert.True(File.GetLastWriteTimeUtc(downloaded) > before);
                // Accepting the update sets the form's restart flag.
                Assert.True(Harness.Get<bool>(form, "_applicationIsRestarting"));
            }
        }

        [Fact]
        public void OnASystemWithADecimalCommaTheUpdaterVersionsOfTheMirrorReadTheSame()
        {
            Harness.Init();
            // Saved so the finally block can restore the thread's culture for other tests.
            System.Globalization.CultureInfo culture = System.Threading.Thread.CurrentThread.CurrentCulture;
            // de-DE uses a decimal comma, so culture-sensitive parsing of dotted mirror versions
            // would read them differently.
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
            try
            {
                // Answers No, so no download is started if an update were wrongly reported.
                using (var dialogs = new Dialogs((f, text) => DialogResult.No))
                using (var form = Harness.NewForm())
                {
                    Harness.Call(form, "lnkCheckNewAutoUpdate_LinkClicked", form, null);
                    Assert.Contains("No new update found.", dialogs.All);

                    Harness.Call(form, "btnCheckForDBUpdates_Click", form, EventArgs.Empty);
                    // Three database updates are listed, matching what the mirror offers under the
                    // default culture.
                    Assert.Equal(3, Harness.Get<AutoUpdateCollection.UpdateListDataTable>(form, "_availableDBUpdates").Rows.Count);
                }
            }
            finally
            {
                System.Threading.Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        [Fact]
        public void AMirrorThatCannotBeReachedEndsInTheProgramsOwnErrorMessage()
        {
            Harness.Init();
            string ini = Path.Combine(Harness.BinDir, "HOFTP.ini");
            // Saved so the finally block can put the real mirror address back.
            string saved = File.ReadAllText(ini);
            // Points the mirror at local port 2, where nothing is expected to listen.
            File.WriteAllText(ini, "ftp://127.0.0.1:2\nhoftp\nhoftp\n");
            try
            {
                using (var dialogs = new Dialogs())
                using (var form = Harness.NewForm())
                {
                    Harness.Call(form, "btnCheckForDBUpdates_Click", form, EventArgs.Empty);
                    // The failed connection must surface as the program's message, not as an
                    // unhandled exception.
                    Assert.Contains("Error occured while getting updates from update server.", dialogs.All);
                }
            }
            finally
            {
                File.WriteAllText(ini, saved);
            }
        }
    }
}
