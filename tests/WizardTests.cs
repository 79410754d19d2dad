/*
 * Tests for the first tab and the wizard frame: HO connection details loaded from GinApps.config
 * at start, the Connect button's validation and connection test, Next and Previous across three
 * tabs, and the link that opens the log. The log test watches /proc from a second thread for the
 * viewer process, records its command line and kills it, because the link handler doesn't return
 * while the viewer runs.
 */
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Xunit;

namespace POSRecoveryManager.Tests
{
    public class WizardTests
    {
        [Fact]
        public void StartShowsTheHODetailsFromTheConfiguration()
        {
            using (var wizard = new Wizard())
            {
                // The txtOracle boxes show the HO host, port, user and password read from the
                // configuration.
                Assert.Equal(new[] { "localhost", "5432", "ho", "ho" }, new[] { "txtOracleHost", "txtOraclePort", "txtOracleUser", "txtOraclePassword" }.Select(wizard.Text));
                Assert.Contains("Database", wizard.Text("lblOracleVersion"));
                // Version and CP come from the packdef row Wizard seeds.
                Assert.Equal("001002003", wizard.Text("lblHOVersion"));
                Assert.Equal("2", wizard.Text("lblHOCP"));
                Assert.Equal("Connected", wizard.Text("lblValidatingLocal"));
            }

            // an HO database that can't be reached
            string config = Path.Combine(Application.StartupPath, "GinApps.config"), original = File.ReadAllText(config);
            // Rewriting port 5432 to 5999 makes the start-up connection fail; the finally block
            // restores the file so later tests read the right settings.
            File.WriteAllText(config, original.Replace("5432", "5999"));
            try
            {
                using (var wizard = new Wizard())
                    Assert.Equal("Connection Failed", wizard.Text("lblValidatingLocal"));
            }
            finally
            {
                File.WriteAllText(config, original);
            }
        }

        [Fact]
        public void ConnectTestsTheHostPortUserAndPasswordEntered()
        {
            using (var wizard = new Wizard())
            {
                // An empty password stops at validation, with the reason set as the box's
                // ErrorText.
                wizard.Set("txtOraclePassword", "");
                wizard.Click("btnHOConnect_Click");
                Assert.Equal("Check values...", wizard.Text("lblValidatingLocal"));
                Assert.Equal("Password (Local DB) is mandatory.", wizard.Get<TextEdit>("txtOraclePassword").ErrorText);

                wizard.Set("txtOraclePassword", "ho");
                wizard.Click("btnHOConnect_Click");
                Assert.Equal("Connection Successful", wizard.Text("lblValidatingLocal"));

                // A host under .invalid never resolves, so the connection fails.
                wizard.Set("txtOracleHost", "no-such-host.invalid");
                wizard.Click("btnHOConnect_Click");
                Assert.Equal("Connection Failed", wizard.Text("lblValidatingLocal"));
            }
        }

        [Fact]
        public void NextAndPreviousWalkTheThreeTabs()
        {
            using (var wizard = new Wizard())
            {
                var tabs = wizard.Get<TabControl>("tabHORecovery");
                var next = wizard.Get<Control>("btnWizardNext");
                var previous = wizard.Get<Control>("btnWizardPrevious");
                // On the first tab Previous is disabled; on the third Next is.
                Assert.False(previous.Enabled);
                wizard.Click("btnWizardNext_Click");
                Assert.Equal(1, tabs.SelectedIndex);
                Assert.True(previous.Enabled && next.Enabled);
                wizard.Click("btnWizardNext_Click");
                Assert.Equal(2, tabs.SelectedIndex);
                Assert.False(next.Enabled);
                wizard.Click("btnWizardPrevious_Click");
                wizard.Click("btnWizardPrevious_Click");
                Assert.Equal(0, tabs.SelectedIndex);
                Assert.False(previous.Enabled);
                Assert.True(next.Enabled);
            }
        }

        [Fact]
        public void LogLinkOpensTheLogInNotepadOrSaysItIsMissing()
        {
            using (var wizard = new Wizard())
            {
                // With the log deleted, the link reports it missing instead of opening anything.
                File.Delete(CPOSMain.Logger.LogFilePath);
                wizard.Click("lblFullScreen_LinkClicked");
                Assert.Equal("Log file not found.", wizard.Message);

                // Writing an entry creates the log again.
                CPOSMain.Logger.LogToFile("Entry written by the program.");
                string shown = null;
                var closer = new Thread(() =>
                {
                    // Polls up to 200 times with a 100 ms sleep after each pass, about 20 seconds,
                    // and stops once the viewer is seen.
                    for (int i = 0; i < 200 && shown == null; i++, Thread.Sleep(100))
                        foreach (string process in Directory.GetDirectories("/proc"))
                        {
                            try
                            {
                                // cmdline separates arguments with NUL, so the check matches the
                                // program name exactly.
                                string command = File.ReadAllText(process + "/cmdline");
                                if (!command.StartsWith("xmessage\0"))
                                    continue;
                                shown = command;
                                // Killing the viewer lets the blocked link handler return.
                                Process.GetProcessById(int.Parse(Path.GetFileName(process))).Kill();
                            }
                            catch (IOException) { } // the process ended meanwhile
                        }
                });
                closer.Start();
                wizard.Click("lblFullScreen_LinkClicked");
                closer.Join();
                // The viewer was started with the log file's path.
                Assert.Contains(CPOSMain.Logger.LogFilePath, shown);
            }
        }
    }
}
