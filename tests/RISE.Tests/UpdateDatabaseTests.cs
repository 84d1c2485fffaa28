/*
 * Drives the database-update dialogs against a live database through the shared test fixture. The
 * tests reach the dialogs' private controls by field name, fill in the connection string and click
 * connect and update. They then check the message texts that Dialogs returns and the state of the
 * database that results. The Open helper writes the model at a chosen sequence number, so that one
 * database can be compared against newer, equal and older models. The last test calls the private
 * script splitter directly and checks which lines split batches.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using BelmeVo.RISE_Visual_Modeling;
using BelmeVo.RISE_Visual_Modeling.Configuration;
using RISE.Database;
using RISE.Engine;
using Xunit;
using static RISE.Tests.Fixture;

namespace RISE.Tests
{
    public class UpdateDatabaseTests
    {
        /// <summary>
        /// After a connect, this label holds the dialog's verdict on how the database compares with
        /// the model.
        /// </summary>
        static string Evolution(Form form)
        {
            return ((Label)Get(form, "_databaseEvolutionLabel")).Text;
        }

        /// <summary>
        /// Tests pair this with the evolution text to confirm that the dialog only allows an update
        /// when its verdict permits one.
        /// </summary>
        static bool UpdateEnabled(Form form)
        {
            return ((Button)Get(form, "_updateDatabaseButton")).Enabled;
        }

        [Fact]
        public void UpdateDatabaseFromTheGenerateCodeDialogRunsTheScriptAndLogsTheDatabase()
        {
            EmptyDatabase().Disconnect();
            string solution = Solution();
            WriteSettings(solution, GeneratorPath);
            // The handler returns false for any form it does not act on, including the
            // generate-code dialog while its OK button is still disabled.
            List<string> messages = Dialogs(() => VisualStudio.Program.Run(solution, "GenerateCode", Path.Combine(solution, "Orders", "Orders.rise")), form =>
            {
                if (form is FrmGenerateToDatabase)
                {
                    // The script begins by creating the model table, so an empty database is
                    // reported as not holding the model.
                    Assert.StartsWith("create table if not exists \"t_rise_u_model\"", ((TextBox)Get(form, "_codeTextBox")).Text);
                    ((ComboBox)Get(form, "_connectionStringComboBox")).Text = ConnectionString;
                    Click(form, "_connectButton");
                    Assert.Equal("The model does not exist in the selected database", Evolution(form));
                    Click(form, "_updateDatabaseButton");
                    return true;
                }
                if (!(form is FrmGenerateCode) || !((Button)Get(form, "_okButton")).Enabled)
                    return false;
                // The children of the first tree node are the generated files; the single one
                // named ord.sql carries the Update Database menu item that opens the dialog
                // handled above.
                TreeNode node = ((TreeView)Get(form, "_generatedCodeTreeView")).Nodes[0].Nodes.Cast<TreeNode>().Single(n => n.Text == "ord.sql");
                node.ContextMenu.MenuItems.Cast<MenuItem>().Single(item => item.Text == "Update Database").PerformClick();
                Click(form, "_cancelButton");
                return true;
            });
            // A single expected message means that connecting and updating raised no error boxes.
            Assert.Equal(new[] { "Database Update Completed: The database has been sucessfully updated" }, messages);
            CDBCommand db = new CDBCommand(ConnectionString);
            DBModel model = db.ListModels("ord").Single();
            Assert.Equal("Orders", model.name);
            // Sequence number 3, together with log entries 1, 2 and 3, shows that every evolution
            // up to the model's version was applied in order.
            Assert.Equal(3, model.versionSequenceNumber);
            Assert.Equal(new[] { 1, 2, 3 }, db.ListModelLog("ord").Select(log => log.sequenceNumber));
            db.Disconnect();
            // The generator history now lists this connection string under the model prefix "ord".
            Assert.Contains(ConnectionString, new CCodeGeneratorHistory().GetDatabases("ord", GeneratorPath));
        }

        [Fact]
        public void UpdateDatabaseOnAScriptInTheSolutionRemembersTheConnectionString()
        {
            EmptyDatabase().Disconnect();
            string solution = Solution();
            string script = Path.Combine(solution, "Orders", "Database", "ord_incremental.sql");
            File.Copy(Path.Combine(Generate(Path.Combine(solution, "Orders", "Orders.rise")), "ord_incremental.sql"), script);
            Settings settings = WriteSettings(solution, GeneratorPath, Placed("ord_incremental.sql", ETypeOfCode.ScriptSQL_Incremental, "Database"));
            // Logging the connection string first is what fills the combo box's items, while its
            // text still starts empty, as asserted below.
            new CCodeGeneratorHistory().Log("ord", GeneratorPath, ConnectionString);

            List<string> messages = Dialogs(() => VisualStudio.Program.Run(solution, "UpdateDatabase", script), form =>
            {
                ComboBox connectionString = (ComboBox)Get(form, "_connectionStringComboBox");
                Assert.Equal("", connectionString.Text);
                connectionString.Text = (string)connectionString.Items[0];
                Click(form, "_connectButton");
                Click(form, "_updateDatabaseButton");
                return true;
            });
            Assert.Equal(new[] { "Database Update Completed: The database has been sucessfully updated" }, messages);
            // Instantiate rereads the settings file, so this proves the update saved the chosen
            // connection string into the output on disk.
            Assert.Equal(ConnectionString, Settings.Instantiate(settings.Path).Generators[0].Output[0].ConnectionString);

            // The next time the remembered connection string is preset, and the database is up to date.
            string evolution = null;
            Dialogs(() => VisualStudio.Program.Run(solution, "UpdateDatabase", script), form =>
            {
                Assert.Equal(ConnectionString, ((ComboBox)Get(form, "_connectionStringComboBox")).Text);
                Click(form, "_connectButton");
                evolution = Evolution(form);
                form.Close();
                return true;
            });
            // With the database already at the model's sequence number, only the views are left to
            // update.
            Assert.Equal("Only the database views will be updated", evolution);
        }

        [Fact]
        public void AScriptInAFolderIsFoundAndLinkedToTheModelBesideItThatListsIt()
        {
            string solution = Solution();
            string project = Path.Combine(solution, "Orders");
            string script = Path.Combine(project, "Database", "ord_incremental.sql");
            // Only the lookup of the file is tested, so empty content is enough.
            File.WriteAllText(script, "");
            WriteSettings(solution, GeneratorPath);
            string model = Path.Combine(project, "Database", "Stock.rise");
            File.Copy(Path.Combine(project, "Orders.rise"), model);
            Settings settings = new Settings(Path.Combine(project, "Database", "Stock.config.xml"));
            settings.AddGenerator(new Generator(GeneratorPath));
            settings.Generators[0].AddOutput(Placed("ord_incremental.sql", ETypeOfCode.ScriptSQL_Incremental, "Database"));
            settings.Save();
            // Making the settings file a dependent of Stock.rise links the script in the same
            // folder to that model rather than to Orders.rise.
            new VisualStudio.FolderProject(null, Path.Combine(project, "Orders.csproj")).AddDependentFile(settings.Path, "Stock.rise");

            VisualStudio.Dte dte = new VisualStudio.Dte(solution);
            Assert.Equal(model, ModelItem.Instantiate(dte, script).ModelPath);
            DTEHelper dteHelper = new DTEHelper(dte);
            // The script must also be found as an item of the Orders project by its full path.
            Assert.Equal(script, dteHelper.FindItemByFileFullName(dteHelper.FindProject("Orders"), script, true).get_FileNames(1));
        }

        /// <summary>
        /// Opens the dialog on the model with the sequence number given and hands it to handle.
        /// </summary>
        static List<string> Open(string solution, int sequenceNumber, Output output, Action<Form> handle)
        {
            string modelPath = Path.Combine(solution, "Orders", "Orders.rise");
            // The sequence number is written before generating, so the script and the evolution
            // check both reflect that model version.
            WriteModel(modelPath, sequenceNumber);
            FrmGenerateToDatabase dialog = new FrmGenerateToDatabase();
            dialog.Init(output, Path.Combine(Generate(modelPath), "ord.sql"), modelPath);
            return Dialogs(() => dialog.ShowDialog(), form =>
            {
                ((ComboBox)Get(form, "_connectionStringComboBox")).Text = ConnectionString;
                handle(form);
                // handle may have closed the dialog already; closing only when it is still visible
                // avoids closing it twice.
                if (form.Visible)
                    form.Close();
                return true;
            });
        }

        [Fact]
        public void ConnectReportsTheEvolutionAndUpdateReportsTheFailingBatch()
        {
            EmptyDatabase().Disconnect();
            string solution = Solution();
            // Output of type DATABASE is split into batches at delimiter lines, as the last test
            // shows.
            Output output = new Generator(GeneratorPath).AddOutput(Placed("ord.sql", ETypeOfCode.DATABASE, ""));
            List<string> messages = Open(solution, 3, output, form =>
            {
                ((ComboBox)Get(form, "_connectionStringComboBox")).Text = "";
                Click(form, "_connectButton");
                Assert.False(UpdateEnabled(form));
                ((ComboBox)Get(form, "_connectionStringComboBox")).Text = ConnectionString;
                Click(form, "_connectButton");
                Assert.Equal("The model does not exist in the selected database", Evolution(form));
                Assert.True(UpdateEnabled(form));
                ((TextBox)Get(form, "_codeTextBox")).Text += "select * from \"t_missing\"\r\nGO\r\n";
                Click(form, "_updateDatabaseButton");
            });
            Assert.Equal(2, messages.Count);
            Assert.Equal("Connect to Database Failed: The Connection String is empty", messages[0]);
            Assert.StartsWith("Update Database Failed: ERROR [42P01] ERROR: relation \"t_missing\" does not exist", messages[1]);

            // The batches before the failing one ran: the database is at the model's sequence number 3.
            Open(solution, 5, output, form =>
            {
                Click(form, "_connectButton");
                // Worked case: the database is at 3 and the model at 5, so 5 − 3 = 2 evolutions
                // are pending.
                Assert.Equal("The target database will be updated. 2 evolutions will be added.", Evolution(form));
                Assert.True(UpdateEnabled(form));
            });
            Open(solution, 2, output, form =>
            {
                Click(form, "_connectButton");
                // A model at 2 is below the database's 3, so the dialog refuses to update.
                Assert.Equal("The database has a higher sequence number than the model. The database cannot be updated using this version of the model.", Evolution(form));
                Assert.False(UpdateEnabled(form));
            });
        }

        [Fact]
        public void TheScriptIsSplitAtExactDelimiterLines()
        {
            FrmGenerateToDatabase form = new FrmGenerateToDatabase();
            form.Init(Placed("ord.sql", ETypeOfCode.DATABASE, ""), null, null);
            ((TextBox)Get(form, "_codeTextBox")).Text = "GO\r\nA\r\nGO\r\n\r\nGO\r\nB\r\n C\nGO \r\n";
            // Only lines that are exactly "GO" split the script, and batches that are empty or
            // blank are dropped. "GO " with a trailing space stays as text and ends up as "GO" at
            // the end of the last batch, while the lone "\n" comes out as "\r\n".
            Assert.Equal(new[] { "A\r\n", "B\r\n C\r\nGO" }, (string[])Call(form, "SplitCodeOnDelimiter"));

            form.Init(new Output("ord.sql", null), null, null);
            // When the output carries no database code type, the text comes back unsplit as a
            // single batch.
            Assert.Equal(new[] { "GO\r\nA\r\nGO\r\n\r\nGO\r\nB\r\n C\nGO \r\n" }, (string[])Call(form, "SplitCodeOnDelimiter"));
        }
    }
}
