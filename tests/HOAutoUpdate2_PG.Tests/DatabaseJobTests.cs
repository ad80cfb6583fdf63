/*
 * Drives the updater's database jobs against the test database. Two tests enable auditing with the
 * sample script and call SyncNewAuditTablesWithBaseTables directly. After the first sync, the
 * aud2_ audit table and its trigger must exist. After a base table is changed and named in
 * aud2_table_ddl_log, a later sync must alter the audit table to match. The other two tests go
 * through the form's check, mark and apply handlers, with a Dialogs callback that answers each
 * dialog, to exercise the connected-users prompt and the version enforcement prompt.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using HOAutoUpdate2_PG.DBManager;
using Xunit;

namespace HOAutoUpdate2_PG.Tests
{
    public class DatabaseJobTests
    {
        [Fact]
        public void WithTheAuditActiveTheSyncCreatesTheAuditTableAndItsTrigger()
        {
            Harness.Init();
            // The -f option makes psql run the sample script file from the repository.
            Harness.Psql("-f " + Path.Combine(Harness.RepoDir, "src", "Database", "Audit_Enable_Sample.sql"));

            new HOAutoUpdateDataAccess().SyncNewAuditTablesWithBaseTables();

            // Exactly one trigger with this name must exist after the first sync.
            Assert.Equal("1", Harness.Scalar("SELECT COUNT(*) FROM pg_trigger WHERE tgname = 't_demo_item_aud2'"));
            Harness.Psql("-c \"UPDATE main.demo_item SET price = 12\"");
            // A count of 1 shows that the new trigger wrote to the audit table for this update.
            Assert.Equal("1", Harness.Scalar("SELECT COUNT(*) FROM main.aud2_demo_item"));
        }

        [Fact]
        public void ABaseTableWhoseColumnsChangedHasItsAuditTableAlteredToMatch()
        {
            Harness.Init();
            Harness.Psql("-f " + Path.Combine(Harness.RepoDir, "src", "Database", "Audit_Enable_Sample.sql"));
            new HOAutoUpdateDataAccess().SyncNewAuditTablesWithBaseTables();

            // A patch that changes a base table drops its audit trigger first and logs the table.
            Harness.Psql("-c \"DROP TRIGGER t_demo_item_aud2 ON main.demo_item; ALTER TABLE main.demo_item ALTER COLUMN item_id TYPE bigint, ADD remarks text NOT NULL DEFAULT '', ADD weight double precision; " +
                "INSERT INTO main.aud2_table_ddl_log (object_name) VALUES ('DEMO_ITEM')\"");
            // This second sync must find the table through the DDL log entry; the entry names it
            // in upper case while the table itself is lower case.
            new HOAutoUpdateDataAccess().SyncNewAuditTablesWithBaseTables();

            // string_agg orders by column name, so item_id, remarks and weight give
            // bigint|text|double precision: the changed type and both added columns must reach the
            // audit table.
            Assert.Equal("bigint|text|double precision", Harness.Scalar("SELECT string_agg(data_type, '|' ORDER BY column_name) FROM information_schema.columns " +
                "WHERE table_name = 'aud2_demo_item' AND column_name IN ('item_id', 'remarks', 'weight')"));
            // For this row to appear, the trigger dropped above must be back and must copy the new
            // columns.
            Harness.Psql("-c \"UPDATE main.demo_item SET remarks = 'checked', weight = 1.5\"");
            Assert.Equal("checked", Harness.Scalar("SELECT remarks FROM main.aud2_demo_item WHERE weight = 1.5"));
        }

        [Fact]
        public void ConnectedUsersAreShownAndRetryChecksAgainUntilAbortStopsTheUpdate()
        {
            Harness.Init();
            // A separate psql process with application_name TordarixPOS holds a connection for 30
            // seconds, so the update sees a connected user while it runs.
            var session = new ProcessStartInfo("psql", "\"host=127.0.0.1 dbname=tordarix user=tordarix application_name=TordarixPOS\" -c \"SELECT pg_sleep(30)\"") { UseShellExecute = false };
            session.EnvironmentVariables["PGPASSWORD"] = "tordarix";
            using (Process pos = Process.Start(session))
            {
                try
                {
                    // Waits at most 50 × 100 ms, about five seconds, for the session to show in
                    // PG_STAT_ACTIVITY; if it never does, the loop simply ends.
                    for (int i = 0; i < 50 && Harness.Scalar("SELECT COUNT(*) FROM PG_STAT_ACTIVITY WHERE APPLICATION_NAME = 'TordarixPOS'") == "0"; i++)
                        System.Threading.Thread.Sleep(100);
                    int shown = 0;
                    // The first DisplayConnectedUser dialog is answered Retry and the second
                    // Abort; every other dialog gets OK.
                    using (var dialogs = new Dialogs((f, text) => f is DisplayConnectedUser ? (++shown == 1 ? DialogResult.Retry : DialogResult.Abort) : DialogResult.OK))
                    using (var form = Harness.NewForm())
                    {
                        Harness.Call(form, "btnCheckForDBUpdates_Click", form, EventArgs.Empty);
                        // Marks the listed updates up to 012009000 for applying, through the
                        // form's private method.
                        Harness.Call(form, "MarkUpdatesUpto", "012009000");
                        Harness.Call(form, "btnDownloadAndApplyDBUpdates_Click", form, EventArgs.Empty);
                    }
                    // Two showings prove that Retry checked the connections again instead of going
                    // on.
                    Assert.Equal(2, shown);
                    // The version is still 12.8.0, so Abort applied nothing.
                    Assert.Equal("12.8.0", Harness.Scalar("SELECT DB_Version FROM Gateway.Packdef"));
                }
                finally
                {
                    // Both the client process and its server session are ended, so a later test
                    // does not see a connected TordarixPOS user.
                    pos.Kill();
                    Harness.Psql("-c \"SELECT pg_terminate_backend(pid) FROM PG_STAT_ACTIVITY WHERE APPLICATION_NAME = 'TordarixPOS'\"");
                }
            }
        }

        [Fact]
        public void UpdatingToANewCPWithLiveSyncStoresEnforcesTheAcknowledgedPOSVersion()
        {
            Harness.Init();
            // Puts the site into data sync mode 'A', under which the apply asks the version
            // enforcement question checked below.
            Harness.Psql("-c \"UPDATE ADMSITE SET DATASYNCMODE = 'A'\"");
            using (var dialogs = new Dialogs((f, text) =>
            {
                // The acknowledgement form is filled in as a user would: the box is ticked and the
                // form's own OK handler runs before the callback returns OK.
                if (f is VersionEnforcementAckForm)
                {
                    Harness.Get<CheckBox>(f, "chkAcknowledge").Checked = true;
                    Harness.Call(f, "btnOK_Click", f, EventArgs.Empty);
                    return DialogResult.OK;
                }
                // The prerequisite details dialog is cancelled, and every other dialog gets OK.
                return f is PrerequsiteCheckDetails ? DialogResult.Cancel : DialogResult.OK;
            }))
            using (var form = Harness.NewForm())
            {
                Harness.Call(form, "btnCheckForDBUpdates_Click", form, EventArgs.Empty);
                Harness.Call(form, "MarkUpdatesUpto", "012011000");
                Harness.Call(form, "btnDownloadAndApplyDBUpdates_Click", form, EventArgs.Empty);

                Assert.Contains("Do you want to set version 12.11.0 for all active live sync GPOS systems?", dialogs.All);
            }
            Assert.Equal("12.11.0", Harness.Scalar("SELECT DB_Version FROM Gateway.Packdef"));
            // ENFORCEDVERSION keeps the nine-digit form, 012011000 for 12.11.0, and exactly one
            // history row records it.
            Assert.Equal("012011000", Harness.Scalar("SELECT ENFORCEDVERSION FROM Gateway.Packdef"));
            Assert.Equal("1", Harness.Scalar("SELECT COUNT(*) FROM Gateway.VersionEnforcementHistory WHERE ENFORCEDVERSION = '012011000'"));
        }
    }
}
