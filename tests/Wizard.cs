/*
 * The shared harness that every test builds on. A Wizard opens the program's main form and starts
 * a WinForms timer that watches the other open forms. Reflection reads the form's private controls
 * and invokes its private handlers, so the tests never click real buttons. Sql opens a fresh
 * connection per call to the local PostgreSQL server and returns the rows. Test parallelization is
 * turned off for the assembly because the tests share these databases, the log file and files in
 * the start-up folder.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Npgsql;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace POSRecoveryManager.Tests
{
    // Drives the program's window as a user does: handlers run as their controls would run them, message
    // boxes are read and answered, and other dialogs are handed to the test.
    public sealed class Wizard : IDisposable
    {
        /// <summary>
        /// Match the web database setting seeded for the stores and the defaults of TargetDatabase.
        /// </summary>
        public const string SqlHost = "127.0.0.1", SqlUser = "sa", SqlPassword = "Recovery1";
        public readonly POSRecoveryManager Form;
        public readonly List<string> Messages = new List<string>();
        public readonly Queue<DialogResult> Answers = new Queue<DialogResult>();
        /// <summary>
        /// By default any other dialog is closed, so the modal call that opened it returns.
        /// </summary>
        public Action<Form> OnDialog = dialog => dialog.Close();
        /// <summary>
        /// A WinForms timer ticks on the UI thread through the message loop a modal dialog runs, so
        /// it fires while a handler waits in ShowDialog.
        /// </summary>
        private readonly Timer timer = new Timer { Interval = 50 };

        public Wizard()
        {
            timer.Tick += (sender, e) =>
            {
                // Snapshotted with ToArray because closing a dialog changes OpenForms; the main
                // form and hidden forms are skipped.
                foreach (Form dialog in Application.OpenForms.Cast<Form>().Where(f => f != Form && f.Visible).ToArray())
                {
                    // Message box forms carry a private msgbox_text field; any form without it
                    // goes to OnDialog.
                    FieldInfo text = dialog.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                    if (text == null)
                    {
                        OnDialog(dialog);
                        continue;
                    }
                    Messages.Add((string)text.GetValue(dialog));
                    // Setting DialogResult closes the modal box; when no answer is queued it gets
                    // OK.
                    dialog.DialogResult = Answers.Count > 0 ? Answers.Dequeue() : DialogResult.OK;
                }
            };
            timer.Start();
            // the HO runs POS 001002003 with CP 2, the version the mirror has scripts for
            Sql("ho", "delete from gateway.packdef; insert into gateway.packdef values ('001002003', '2')");
            Form = new POSRecoveryManager();
            Form.Show();
        }

        public string Message => Messages.LastOrDefault() ?? "";

        /// <summary>
        /// A wrong name gives a null FieldInfo, and GetValue then throws NullReferenceException.
        /// </summary>
        public T Get<T>(string field) => (T)typeof(POSRecoveryManager).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Form);

        public string Text(string control) => Get<Control>(control).Text;

        public void Set(string control, string text) => Get<Control>(control).Text = text;

        public void Click(string handler)
        {
            MethodInfo method = typeof(POSRecoveryManager).GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance);
            // Handlers are called with a null sender; link label handlers get a
            // LinkLabelLinkClickedEventArgs and others EventArgs.Empty, and exceptions arrive
            // wrapped in TargetInvocationException.
            EventArgs args = method.GetParameters()[1].ParameterType == typeof(LinkLabelLinkClickedEventArgs) ? new LinkLabelLinkClickedEventArgs(null) : EventArgs.Empty;
            method.Invoke(Form, new object[] { null, args });
        }

        public void TargetDatabase(string password = SqlPassword, string database = "NPOS")
        {
            Set("txtWebDBHost", SqlHost);
            Set("txtWebDBUserName", SqlUser);
            Set("txtWebDBPassword", password);
            Set("txtWebDBDatabase", database);
        }

        // Resolves the version and creates NPOS from the mirror's scripts, replacing an old one.
        public void CreateRecoveryDatabase()
        {
            TargetDatabase();
            Click("btnResolvePOSVersion_Click");
            // Yes answers the replace prompt when NPOS already exists; Clear drops it when no
            // prompt came, so it isn't used for a later box.
            Answers.Enqueue(DialogResult.Yes);
            Click("btnCreate_Click");
            Answers.Clear();
        }

        public void Dispose()
        {
            timer.Dispose();
            Form.Dispose();
        }

        // Runs SQL on the PostgreSQL database behind a stand-in: the HO (ho) or a SQL Server database.
        public static DataTable Sql(string database, string sql, params object[] values)
        {
            // The HO database is reached as ho/ho and every other database with the sa account;
            // names are lowered, so "NPOS" opens npos.
            bool ho = database == "ho";
            // Pooling is off so no idle connection stays open on a database that is dropped or
            // recreated later.
            using (var connection = new NpgsqlConnection(string.Format("Host=localhost;Database={0};Username={1};Password={2};Pooling=false",
                database.ToLowerInvariant(), ho ? "ho" : SqlUser, ho ? "ho" : SqlPassword)))
            using (var command = new NpgsqlCommand(sql, connection))
            {
                connection.Open();
                // Values bind in order to @p0, @p1 and so on.
                for (int i = 0; i < values.Length; i++)
                    command.Parameters.AddWithValue("p" + i, values[i]);
                var table = new DataTable();
                // Statements that return no rows leave an empty table.
                new NpgsqlDataAdapter(command).Fill(table);
                return table;
            }
        }
    }
}
