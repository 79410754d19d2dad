/*
 * Tests for the recovery database tab. They cover resolving the HO's POS version and downloading
 * the matching scripts from the update mirror, creating NPOS from those scripts, and testing the
 * connection. Creation has a replace prompt, credential and prerequisite checks, and a table count
 * checked against the metadata. Message box texts are read from Wizard.Messages, and answers to
 * them are queued in Wizard.Answers before the click that shows them.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace POSRecoveryManager.Tests
{
    public class RecoveryDatabaseTests
    {
        [Fact]
        public void ResolveDownloadsTheLatestScriptsForTheHOCP()
        {
            using (var wizard = new Wizard())
            {
                // Deleted so the check below proves the download wrote it.
                File.Delete(Path.Combine(Application.StartupPath, "CreateScript.sql"));
                wizard.Click("btnResolvePOSVersion_Click");
                // The HO version 001002003 seeded by Wizard is shown as 1.2.3.
                Assert.Equal("1.2.3", wizard.Text("lblVersion"));
                Assert.Equal("Downloaded", wizard.Text("lblPatchDownloadStatus"));
                // The downloaded create script is the mirror's schema file named after that HO
                // version.
                Assert.Equal(File.ReadAllText("../../../../stubs/mirror/Updates/SchemaScripts/001002003_schema.SQL"),
                    File.ReadAllText(Path.Combine(Application.StartupPath, "CreateScript.sql")));
                Assert.True(File.Exists(Path.Combine(Application.StartupPath, "CreateMetaData.sql")));
                Assert.Equal("Compatible DB scripts downloaded and moved to executable location.", wizard.Message);

                // Changing FTPSource in the running configuration makes the update list fail, and
                // the message names the source used.
                AppContext.CurrentConfiguration.AppSettings.Settings["FTPSource"].Value = "Mirror2";
                wizard.Click("btnResolvePOSVersion_Click");
                Assert.Equal("Failed", wizard.Text("lblPatchDownloadStatus"));
                Assert.StartsWith("Update list cannot be downloaded. The default update location is set as Mirror2", wizard.Message);
            }
        }

        [Fact]
        public void CreateBuildsTheRecoveryDatabaseFromTheScripts()
        {
            using (var wizard = new Wizard())
            {
                // Create is refused before the version has been resolved.
                wizard.TargetDatabase();
                wizard.Click("btnCreate_Click");
                Assert.Equal("Compatible Database Creation script not found. Cannot proceed.", wizard.Message);

                // Answers Yes to replacing an NPOS left by an earlier test.
                wizard.CreateRecoveryDatabase();
                Assert.Equal("NPOS database created.", wizard.Message);
                Assert.Equal("1.2.3", wizard.Text("lblVersion"));
                Assert.Contains("PostgreSQL", wizard.Text("lblSqlServerVersion"));
                // The data file path ends in the database name, and SysInfo takes the CP the HO
                // runs (2).
                Assert.EndsWith("/NPOS.mdf", wizard.Text("txtDataFileCurrentLoc"));
                Assert.Equal("2", Wizard.Sql("NPOS", "select CP from SysInfo").Rows[0][0]);
                // foreign keys are off: a bill under an unknown document scheme goes in
                Wizard.Sql("NPOS", "insert into POSBill values (1, 'B1', now(), 99, 1)");

                // No keeps the existing database, so the bill inserted above survives and the
                // label reports it.
                wizard.Answers.Enqueue(DialogResult.No);
                wizard.Click("btnCreate_Click");
                Assert.Equal("Database exists and operational.", wizard.Text("lblValidatingWeb"));
                Assert.Equal(1, Wizard.Sql("NPOS", "select * from POSBill").Rows.Count);

                // Yes recreates the database, which leaves POSBill empty.
                wizard.Answers.Enqueue(DialogResult.Yes);
                wizard.Click("btnCreate_Click");
                Assert.Equal(0, Wizard.Sql("NPOS", "select * from POSBill").Rows.Count);
            }
        }

        [Fact]
        public void CreateRefusesWrongCredentialsAndAMissingPrerequisite()
        {
            using (var wizard = new Wizard())
            {
                wizard.Click("btnResolvePOSVersion_Click");
                // A wrong password stops create with a connection message before anything is
                // built.
                wizard.TargetDatabase("wrong");
                wizard.Click("btnCreate_Click");
                Assert.Equal("Connection failed. Please check credentials", wizard.Message);

                // Moving this registry key's folder aside under the Mono registry path makes the
                // prerequisite check report the runtime absent; the finally block puts it back
                // even if the click throws, so later tests still find it.
                string key = Environment.GetEnvironmentVariable("MONO_REGISTRY_PATH") + "/LocalMachine/software/classes/installer/dependencies/{050d4fc8-5d48-4b8f-8972-47c82c46020f}";
                Directory.Move(key, key + ".away");
                try
                {
                    wizard.TargetDatabase();
                    wizard.Click("btnCreate_Click");
                }
                finally
                {
                    Directory.Move(key + ".away", key);
                }
                Assert.StartsWith("Recovery failed as certain prerequisite(s) are absent.", wizard.Message);
                Assert.Contains("Visual C++ 2013 Runtime is not installed.", wizard.Message);
            }
        }

        [Fact]
        public void CreateDropsTheDatabaseWhenTheMetadataMissesATable()
        {
            using (var wizard = new Wizard())
            {
                wizard.Click("btnResolvePOSVersion_Click");
                // The extra CREATE TABLE, closed by a GO line, gives the database one table more
                // than the metadata lists.
                File.AppendAllText(Path.Combine(Application.StartupPath, "CreateScript.sql"), "\nCREATE TABLE Unlisted (Id int)\nGO\n");
                // Answers the first message box that asks for one.
                wizard.Answers.Enqueue(DialogResult.Yes);
                wizard.TargetDatabase();
                wizard.Click("btnCreate_Click");
                // All messages are joined because the table count message isn't the last one
                // shown.
                Assert.Contains("Table count in Recovery MetaData = 17" + Environment.NewLine + "Table count in Database = 18", string.Join("|", wizard.Messages));
                Assert.Equal("Database dropped.", wizard.Text("lblValidatingWeb"));
                // The database is gone; PostgreSQL keeps the unquoted name in lower case, hence
                // npos.
                Assert.Equal(0, Wizard.Sql("postgres", "select datname from pg_database where datname = 'npos'").Rows.Count);
            }
        }

        [Fact]
        public void TestShowsTheRecoveryDatabaseServerAndPOSVersion()
        {
            using (var wizard = new Wizard())
            {
                wizard.CreateRecoveryDatabase();
                // With an empty password the test stops at validation and shows Check values....
                wizard.Set("lblVersion", "");
                wizard.TargetDatabase("");
                wizard.Click("btnWebDBTest_Click");
                Assert.Equal("Check values...", wizard.Text("lblValidatingWeb"));

                wizard.TargetDatabase("wrong");
                wizard.Click("btnWebDBTest_Click");
                Assert.Equal("Failed", wizard.Text("lblValidatingWeb"));

                wizard.TargetDatabase();
                wizard.Click("btnWebDBTest_Click");
                Assert.Equal("Successful", wizard.Text("lblValidatingWeb"));
                // A successful test fills the version label again from the database.
                Assert.Equal("1.2.3", wizard.Text("lblVersion"));
                Assert.StartsWith("PostgreSQL", wizard.Text("lblSqlServerVersion"));
            }
        }
    }
}
