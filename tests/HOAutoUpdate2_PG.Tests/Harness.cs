/*
 * Set up the shared test environment and give the tests reflective access to the program's private
 * members. Init points every AppContext path at a temporary root and links psql.exe into the
 * binary folder. It then clears and recreates the working folders and reloads the sample database.
 * RunProgram and NewForm start the form either through Program.Main or directly. Dialogs runs a
 * Windows Forms timer on the same message loop, so it can close the modal dialogs the program
 * opens and record their text. The tests share these static paths, folders and the database, so
 * parallel test runs are turned off.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using HOAutoUpdate2_PG;
using HOAutoUpdate2_PG.DBManager;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace HOAutoUpdate2_PG.Tests
{
    /// <summary>
    /// Sets the program up as Program.Main does, against the local database and the stand-in
    /// servers that test.sh starts, and reaches the form's private members.
    /// </summary>
    public static class Harness
    {
        public static readonly string BinDir = AppDomain.CurrentDomain.BaseDirectory;
        public static readonly string Root = Path.Combine(Path.GetTempPath(), "hoautoupdate-tests");
        public static readonly string InstallPath = Path.Combine(Root, "Install");
        /// <summary>
        /// Environment variables can move the mirror folder and the report file; otherwise the
        /// fixed /tmp paths are used.
        /// </summary>
        public static readonly string MirrorDir = Environment.GetEnvironmentVariable("MIRROR_DIR") ?? "/tmp/tordarix-mirror";
        public static readonly string ReportFile = Environment.GetEnvironmentVariable("REPORT_FILE") ?? "/tmp/tordarix-report-client.json";
        /// <summary>
        /// Five levels up from the build output folder, used as the root that holds src/Database.
        /// </summary>
        public static readonly string RepoDir = Path.GetFullPath(Path.Combine(BinDir, "..", "..", "..", "..", ".."));

        public static void Init()
        {
            // Set on every call: a test that runs Program.Main leaves its own paths behind.
            AppContext.ApplicationName = "AutomaticUpdates";
            AppContext.WinFormErrorMessageCaption = "Automatic Updates - Error";
            AppContext.WinFormWarningMessageCaption = "Automatic Updates - Warning";
            AppContext.WinFormDefaultMessageCaption = "Automatic Updates";
            AppContext.ApplicationLogFileName = "HOAutoUpdate";
            AppContext.ApplicationLogPath = Path.Combine(Root, "Logs");
            AppContext.ApplicationTempPath = Path.Combine(Root, "Temp");
            AppContext.DownloadedDBUpdatesPath = Path.Combine(AppContext.ApplicationTempPath, "DBUpdates");
            AppContext.DownloadedSWUpdatesPath = Path.Combine(AppContext.ApplicationTempPath, "SWUpdates");
            AppContext.DownloadedThirdPartyAssembliesPathLoose = Path.Combine(AppContext.ApplicationTempPath, "ThirdPartyAssembliesLoose");
            AppContext.DownloadedThirdPartyAssembliesPathFull = Path.Combine(AppContext.ApplicationTempPath, "ThirdPartyAssembliesFull");
            AppContext.SWExtractPath = Path.Combine(AppContext.ApplicationTempPath, "SWUpdates", "Extract");
            AppContext.ScriptRunOutputPath = Path.Combine(Root, "ScriptOutput");
            AppContext.RemoteAutoUpdatePath = "\\HOUpdates\\AutoUpdate";
            AppContext.RemoteDBUpdatesPath = "\\HOUpdates\\DBUpdatesPG";
            AppContext.RemoteSWUpdatesPath = "\\HOUpdates\\SWUpdates";
            AppContext.RemoteThirdPartyAssembliesPathLoose = "\\HOUpdates\\ThirdPartyLoose";
            AppContext.RemoteThirdPartyAssembliesPathFull = "\\HOUpdates\\ThirdPartyFull";
            AppContext.InstallPath = InstallPath;
            // The current directory is set to the binary folder, where psql.exe is linked below
            // and SWVersion.txt is deleted.
            Environment.CurrentDirectory = BinDir;
            if (!File.Exists(Path.Combine(BinDir, "psql.exe")))
            {
                // Debian's /usr/bin/psql is a wrapper that goes by the name it is called with.
                string psql = Directory.GetDirectories("/usr/lib/postgresql").Max() + "/bin/psql";
                // Max picks the last version folder name in string order. The link is made once
                // and stays for later calls.
                Run("ln", "-s " + psql + " " + Path.Combine(BinDir, "psql.exe"));
            }
            // The temp, install and script output trees are wiped whole. The log folder is left,
            // so logs from earlier tests remain.
            foreach (string dir in new[] { AppContext.ApplicationTempPath, InstallPath, AppContext.ScriptRunOutputPath })
            {
                if (Directory.Exists(dir))
                    Directory.Delete(dir, true);
            }
            // Only these folders are made again inside the now empty temp root;
            // ThirdPartyAssembliesFull is not among them.
            foreach (string dir in new[] { AppContext.ApplicationLogPath, AppContext.DownloadedDBUpdatesPath, AppContext.DownloadedSWUpdatesPath, AppContext.DownloadedThirdPartyAssembliesPathLoose, AppContext.SWExtractPath, AppContext.ScriptRunOutputPath, InstallPath })
            {
                Directory.CreateDirectory(dir);
            }
            // File.Delete raises no error when the file is absent, so this also works on a fresh
            // folder.
            File.Delete(Path.Combine(BinDir, "SWVersion.txt"));
            ResetDatabase();
        }

        /// <summary>Loads the sample database afresh.</summary>
        public static void ResetDatabase()
        {
            // Dropping everything the tordarix role owns clears the schema without dropping the
            // database, so the script in the next step loads into an empty one.
            Psql("-c \"DROP OWNED BY tordarix\"");
            Psql("-f " + Path.Combine(RepoDir, "src", "Database", "Tordarix_PG.sql"));
        }

        public static string Psql(string arguments)
        {
            // ON_ERROR_STOP makes psql exit non-zero at the first failing statement, which Run
            // turns into an exception. The password is passed through PGPASSWORD, so no prompt
            // appears.
            return Run("psql", "-v ON_ERROR_STOP=1 -q -h 127.0.0.1 -U tordarix -d tordarix " + arguments, "PGPASSWORD=tordarix");
        }

        public static DataTable Query(string sql)
        {
            // Uses the program's own data access class, so queries see the database as the program
            // does; only the first result table is returned.
            return new HOAutoUpdateDataAccess().GetDataSet(sql).Tables[0];
        }

        public static string Scalar(string sql)
        {
            // Returns the first column of the first row as text; an empty result throws.
            return Convert.ToString(Query(sql).Rows[0][0]);
        }

        public static string Run(string file, string arguments, string environment = null)
        {
            var info = new ProcessStartInfo(file, arguments) { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true };
            if (environment != null)
                info.EnvironmentVariables[environment.Split('=')[0]] = environment.Split('=')[1];
            using (Process p = Process.Start(info))
            {
                // Output and error text are read to the end before waiting, and are kept together
                // for the failure message.
                string output = p.StandardOutput.ReadToEnd() + p.StandardError.ReadToEnd();
                p.WaitForExit();
                if (p.ExitCode != 0)
                    throw new Exception(file + " " + arguments + " failed: " + output);
                return output;
            }
        }

        public static object Call(object target, string method, params object[] args)
        {
            // A Type as target means a static call: the method is looked up on that type and
            // invoked with no instance.
            Type type = target as Type ?? target.GetType();
            // The first method with that name and argument count is taken, public or not, so
            // overloads with the same count cannot be told apart.
            MethodInfo m = type.GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public)
                .First(x => x.Name == method && x.GetParameters().Length == args.Length);
            try
            {
                return m.Invoke(target is Type ? null : target, args);
            }
            catch (TargetInvocationException ex)
            {
                // Rethrowing the inner exception lets tests see and assert on the program's own
                // exception type.
                throw ex.InnerException;
            }
        }

        public static T Get<T>(object target, string field)
        {
            // Only instance non-public fields declared on the object's runtime type are found; a
            // wrong name ends in a NullReferenceException.
            return (T)target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);
        }

        public static void Set(object target, string field, object value)
        {
            target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
        }

        /// <summary>
        /// Runs Program.Main as the launcher starts it and, once its form is open, passes the licence
        /// check (as shared/try does), runs the job on the form and closes it. A failure inside the job
        /// is thrown here. The single-instance lock that Main keeps for the life of the process is
        /// let go afterwards.
        /// </summary>
        public static void RunProgram(Action<TordarixUpdater> job)
        {
            // Both are written from the form's message loop and read only after Main has returned.
            Exception failure = null;
            bool ran = false;
            // A Windows Forms timer ticks on the thread that runs Main's message loop, so it can
            // find the form once Main shows it.
            var timer = new Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                // Only a visible main form counts, so the job waits until Main has shown it.
                TordarixUpdater form = Application.OpenForms.OfType<TordarixUpdater>().FirstOrDefault(f => f.Visible);
                if (form == null)
                    return;
                // Stopping once the form is found queues the job a single time.
                timer.Stop();
                Set(form, "_licenseCheckDone", true);
                // Run from the form's message loop, not inside this tick, so that the timer that
                // answers the job's dialogs keeps ticking.
                form.BeginInvoke(new Action(() =>
                {
                    ran = true;
                    try
                    {
                        job(form);
                    }
                    catch (Exception ex)
                    {
                        failure = ex;
                    }
                    form.Close();
                }));
            };
            timer.Start();
            try
            {
                // Blocks until Main returns; the queued job and its Close run meanwhile on this
                // same thread.
                Call(typeof(TordarixUpdater).Assembly.GetType("HOAutoUpdate2_PG.Program"), "Main", new object[] { new[] { "HOAutoUpdate1" } });
            }
            finally
            {
                timer.Dispose();
                // SingleInstance keeps its lock in a static field. Disposing and clearing it lets
                // a later RunProgram take the same lock again in this process.
                FieldInfo lockFile = typeof(SingleInstance).GetField("_lockFile", BindingFlags.Static | BindingFlags.NonPublic);
                ((IDisposable)lockFile.GetValue(null))?.Dispose();
                lockFile.SetValue(null, null);
            }
            Assert.True(ran, "Program.Main did not open its form.");
            if (failure != null)
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(failure).Throw();
        }

        /// <summary>The main form as the program makes it, with the licence check already passed.</summary>
        public static TordarixUpdater NewForm(bool licenceChecked = true)
        {
            var form = new TordarixUpdater();
            // The flag is set before Show, so code that runs while the form is being shown already
            // sees it.
            Set(form, "_licenseCheckDone", licenceChecked);
            form.Show();
            return form;
        }
    }

    /// <summary>
    /// Answers the message boxes and dialogs the program shows while a test runs, from the
    /// program's own message loop, and keeps what they said.
    /// </summary>
    public class Dialogs : IDisposable
    {
        public readonly List<string> Messages = new List<string>();
        private readonly Func<Form, string, DialogResult> _answer;
        /// <summary>
        /// A Windows Forms timer, so its ticks run on the UI thread even while a modal dialog's own
        /// loop is running.
        /// </summary>
        private readonly Timer _timer = new Timer { Interval = 50 };

        public Dialogs(Func<Form, string, DialogResult> answer = null)
        {
            // Without an answer function, every dialog is accepted with OK.
            _answer = answer ?? ((form, text) => DialogResult.OK);
            _timer.Tick += (s, e) => AnswerOpenDialogs();
            _timer.Start();
        }

        public string All
        {
            // Joins every recorded text with a separator line, so tests can search them with one
            // Contains.
            get { return string.Join("\n---\n", Messages); }
        }

        private void AnswerOpenDialogs()
        {
            // A copy of the open-forms list, because answering a dialog closes it and changes the
            // collection.
            foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
            {
                if (!form.Modal || !form.Visible || form is TordarixUpdater)
                    continue;
                FieldInfo textField = form.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
                // Message boxes that hold their text in a msgbox_text field are recorded by that
                // text; other dialogs by their type name.
                string text = textField != null ? (string)textField.GetValue(form) : form.GetType().Name;
                Messages.Add(text);
                // Setting DialogResult on a modal form closes it with that result.
                form.DialogResult = _answer(form, text);
            }
        }

        public void Dispose()
        {
            _timer.Stop();
            _timer.Dispose();
        }
    }
}
