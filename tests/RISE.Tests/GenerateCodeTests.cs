/*
 * Drives the Generate Code and Add Code Generator forms as a user would, through Fixture.Dialogs.
 * It reaches private controls and event handlers by reflection and runs the command with
 * VisualStudio.Program.Run or calls form methods directly. It then checks the files written to the
 * project folder, the settings reloaded with Settings.Instantiate, and the project items read back
 * through VisualStudio.Dte. Each test works in a fresh temporary solution holding the Orders
 * project and its model with prefix ord.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using BelmeVo.RISE_Visual_Modeling;
using BelmeVo.RISE_Visual_Modeling.Configuration;
using RISE.Engine;
using Xunit;
using static RISE.Tests.Fixture;

namespace RISE.Tests
{
    public class GenerateCodeTests
    {
        /// <summary>
        /// The node of the form's tree with the text given, found the way the form finds it.
        /// </summary>
        static TreeNode Node(Form form, string tree, string text)
        {
            // The form's own FindTreeNodeByText searches from the tree's root nodes; it gives null
            // when no node has the text, which is what the tests assert for removed files.
            return (TreeNode)Call(form, "FindTreeNodeByText", ((TreeView)Get(form, tree)).Nodes, text);
        }

        /// <summary>
        /// Drops a node of the generated code, or of the tree given, onto a node of the Projects
        /// and Folders tree.
        /// </summary>
        static void Drag(Form form, string file, string target, string tree = "_generatedCodeTreeView")
        {
            TreeView solutionTree = (TreeView)Get(form, "_solutionTreeView");
            TreeNode targetNode = Node(form, "_solutionTreeView", target);
            // Drop coordinates are in screen space, as a real drop delivers them; the point is 2
            // pixels inside the target node's bounds, so that node is the one under it.
            Point point = solutionTree.PointToScreen(new Point(targetNode.Bounds.X + 2, targetNode.Bounds.Y + 2));
            DragEventArgs e = new DragEventArgs(new DataObject(Node(form, tree, file)), 0, point.X, point.Y, DragDropEffects.Copy, DragDropEffects.Copy);
            // The handler is called directly, with a data object wrapping the dragged TreeNode and
            // Copy as the only allowed effect.
            Call(form, "_solutionTreeView_DragDrop", solutionTree, e);
        }

        static bool Ready(Form form)
        {
            // The OK button is enabled only once the form is ready; returning false until then
            // makes Dialogs hand the form over again on a later tick.
            return ((Button)Get(form, "_okButton")).Enabled;
        }

        [Fact]
        public void GenerateCodeAddsTheGeneratorPlacesTheFilesAndSavesTheSettings()
        {
            string solution = Solution();
            string project = Path.Combine(solution, "Orders");
            // The handler sees two forms: FrmAddGenerator, opened modally by the add-generator
            // button from inside the FrmGenerateCode branch, and FrmGenerateCode itself. The
            // nested dialog is answered because handle runs on the first form's message loop,
            // where the timer keeps ticking.
            List<string> messages = Dialogs(() => VisualStudio.Program.Run(solution, "GenerateCode", Path.Combine(project, "Orders.rise")), form =>
            {
                if (form is FrmAddGenerator)
                {
                    ((ComboBox)Get(form, "_codeGeneratorComboBox")).Text = GeneratorPath;
                    Click(form, "_okButton");
                    return true;
                }
                // No settings exist yet, so the generator is added, run, and its files placed by
                // hand before OK saves everything.
                if (!(form is FrmGenerateCode) || !Ready(form))
                    return false;
                ((ToolStripButton)Get(form, "_addGeneratorToolStripButton")).PerformClick();
                ((ToolStripButton)Get(form, "_generateToolStripButton")).PerformClick();
                TreeView generatedTree = (TreeView)Get(form, "_generatedCodeTreeView");
                // The generated tree's root is the generator's file name, and the designer file is
                // nested under Orders.cs.
                Assert.Equal("CodeGenerator.exe", generatedTree.Nodes[0].Text);
                Assert.Equal("Orders.cs", Node(form, "_generatedCodeTreeView", "Orders.Designer.cs").Parent.Text);
                Drag(form, "Orders.cs", "Orders");
                Drag(form, "ord_incremental.sql", "Database");
                // Dropping Orders.cs brings its child Orders.Designer.cs into the project tree
                // with it.
                Assert.NotNull(Node(form, "_solutionTreeView", "Orders.Designer.cs"));
                // Dropped onto its own child, a placed file stays where it is.
                Node(form, "_solutionTreeView", "Orders.cs").Expand();
                Drag(form, "Orders.cs", "Orders.Designer.cs", "_solutionTreeView");
                // The designer file's grandparent is still the Orders project, so the drop left
                // Orders.cs in place.
                Assert.Equal("Orders", Node(form, "_solutionTreeView", "Orders.Designer.cs").Parent.Parent.Text);
                Click(form, "_okButton");
                return true;
            });
            Assert.Empty(messages);
            Assert.True(File.Exists(Path.Combine(project, "Orders.cs")));
            Assert.True(File.Exists(Path.Combine(project, "Database", "ord_incremental.sql")));
            // ord.sql was never dropped anywhere, so it is not written into the project.
            Assert.False(File.Exists(Path.Combine(project, "ord.sql")));
            EnvDTE.Solution dteSolution = new VisualStudio.Dte(solution).Solution;
            // The designer file is an item under Orders.cs, and the saved settings file is an item
            // under the model.
            Assert.Equal("Orders.cs", ((EnvDTE.ProjectItem)dteSolution.FindProjectItem(Path.Combine(project, "Orders.Designer.cs")).Collection.Parent).Name);
            Assert.Equal("Orders.rise", ((EnvDTE.ProjectItem)dteSolution.FindProjectItem(Path.Combine(project, "Orders.config.xml")).Collection.Parent).Name);
            Generator generator = Settings.Instantiate(Path.Combine(project, "Orders.config.xml")).Generators.Single();
            // The settings keep the folder each output was dropped into, which the next run uses
            // to place it again.
            Assert.Equal("Database", generator.FindOutputByFileName("ord_incremental.sql").ProjectPath);

            // The next run finds the settings and overwrites the placed files.
            File.WriteAllText(Path.Combine(project, "Orders.Designer.cs"), "edited");
            // Raising the sequence number to 4 gives the next run contents different from the
            // first, so an overwrite can be seen.
            Fixture.WriteModel(Path.Combine(project, "Orders.rise"), 4);
            messages = Dialogs(() => VisualStudio.Program.Run(solution, "GenerateCode", Path.Combine(project, "Orders.rise")), form =>
            {
                if (!(form is FrmGenerateCode) || !Ready(form))
                    return false;
                // The generator is read back from the saved settings into the grid's first row, so
                // no Add Code Generator dialog opens this time.
                Assert.Equal(GeneratorPath, ((DataGridView)Get(form, "_codeGeneratorsDataGridView")).Rows[0].Cells[0].Value);
                Click(form, "_okButton");
                return true;
            });
            Assert.Empty(messages);
            // Both placed files hold contents generated from sequence number 4; the hand edit of
            // the designer file is gone.
            Assert.Contains("SequenceNumber = 4", File.ReadAllText(Path.Combine(project, "Orders.Designer.cs")));
            Assert.Contains("\"c_u_versionSequenceNumber\" = 4", File.ReadAllText(Path.Combine(project, "Database", "ord_incremental.sql")));
        }

        static void Menu(Form form, string file, string menuItem)
        {
            TreeNode node = Node(form, "_generatedCodeTreeView", file);
            // Single throws unless exactly one context menu item has the text.
            node.ContextMenu.MenuItems.Cast<MenuItem>().Single(item => item.Text == menuItem).PerformClick();
        }

        [Fact]
        public void AMissingGeneratorIsLocatedOutputsAreExcludedOrDeletedAndAGeneratorRemoved()
        {
            string solution = Solution();
            string project = Path.Combine(solution, "Orders");
            string missing = Path.Combine(solution, "missing", "CodeGenerator.exe");
            // The settings name a generator path under a folder that does not exist, with
            // Orders.cs at the project root and the incremental script in Database.
            Settings settings = WriteSettings(solution, missing, Placed("Orders.cs", ETypeOfCode.ApplicationSource, ""), Placed("ord_incremental.sql", ETypeOfCode.ScriptSQL_Incremental, "Database"));
            List<string> messages = Dialogs(() => VisualStudio.Program.Run(solution, "GenerateCode", Path.Combine(project, "Orders.rise")), form =>
            {
                if (form is FrmAddGenerator)
                {
                    // A generator missing from disk reopens the add dialog under a different
                    // title, with the old path filled in for the user to correct.
                    Assert.Equal("Please locate the specified Code Generator", form.Text);
                    ComboBox path = (ComboBox)Get(form, "_codeGeneratorComboBox");
                    Assert.Equal(missing, path.Text);
                    path.Text = GeneratorPath;
                    Click(form, "_okButton");
                    return true;
                }
                if (!(form is FrmGenerateCode) || !Ready(form))
                    return false;
                // Do NOT copy takes Orders.cs out of the project tree, while Delete takes the
                // script out of the generated tree.
                Menu(form, "Orders.cs", "Do NOT copy to Solution");
                Menu(form, "ord_incremental.sql", "Delete");
                Assert.Null(Node(form, "_solutionTreeView", "Orders.cs"));
                Assert.Null(Node(form, "_generatedCodeTreeView", "ord_incremental.sql"));
                Click(form, "_okButton");
                return true;
            });
            Assert.Empty(messages);
            Assert.False(File.Exists(Path.Combine(project, "Orders.cs")));
            Assert.False(File.Exists(Path.Combine(project, "Database", "ord_incremental.sql")));
            // After OK the settings hold the corrected path; Orders.cs is kept as an output that
            // is not copied, and the deleted output is gone.
            Generator generator = Settings.Instantiate(settings.Path).Generators.Single();
            Assert.Equal(GeneratorPath, generator.Path);
            Assert.False(generator.FindOutputByFileName("Orders.cs").ShouldCopy);
            Assert.Null(generator.FindOutputByFileName("ord_incremental.sql"));

            // Removing the generator's row asks first, then drops it from the settings.
            messages = Dialogs(() => VisualStudio.Program.Run(solution, "GenerateCode", Path.Combine(project, "Orders.rise")), form =>
            {
                if (!(form is FrmGenerateCode) || !Ready(form))
                    return false;
                DataGridView grid = (DataGridView)Get(form, "_codeGeneratorsDataGridView");
                // Calling the row-deleting handler directly opens the confirmation box, which
                // Dialogs answers OK and records as caption and text.
                Call(form, "_codeGeneratorsDataGridView_UserDeletingRow", grid, new DataGridViewRowCancelEventArgs(grid.Rows[0]));
                Click(form, "_okButton");
                return true;
            });
            Assert.Equal(new[] { "Confirm Exclude Code Generator: Do you want to exclude the code generator and its related settings?" }, messages);
            Assert.Empty(Settings.Instantiate(settings.Path).Generators);
        }

        [Fact]
        public void CopyCodeToSolutionAddsOverwritesAndReportsMixedStates()
        {
            string solution = Solution();
            string project = Path.Combine(solution, "Orders");
            // The generator is run once into its own folder so CopyCodeToSolution can be fed the
            // generated files one at a time.
            string generated = Generate(Path.Combine(project, "Orders.rise"));
            FrmGenerateCode form = new FrmGenerateCode();
            form.Init(new DTEHelper(new VisualStudio.Dte(solution)), Path.Combine(project, "Orders.rise"), null);
            Output script = Placed("ord.sql", ETypeOfCode.DATABASE, "Database");
            Output designer = Placed("Orders.Designer.cs", ETypeOfCode.ApplicationSource, "");
            designer.ParentFileName = "Orders.cs";
            // The designer file is written to disk without being added as a project item, so
            // copying it must hit that conflict.
            File.WriteAllText(Path.Combine(project, "Orders.Designer.cs"), "not an item under Orders.cs");
            // A directory with the script's name makes that path exist without being a file, the
            // second conflict the copy reports.
            Directory.CreateDirectory(Path.Combine(project, "Database", "ord_incremental.sql"));

            // The handle always returns false, so only the message boxes the copies raise are
            // answered.
            List<string> messages = Dialogs(() =>
            {
                // A new item in a folder, then an overwrite of it.
                Call(form, "CopyCodeToSolution", Path.Combine(generated, "ord.sql"), script);
                File.WriteAllText(Path.Combine(project, "Database", "ord.sql"), "edited");
                // The second copy overwrites the hand edit, so the project file matches the
                // generated one again.
                Call(form, "CopyCodeToSolution", Path.Combine(generated, "ord.sql"), script);
                // At the project's root: a new item, and a file whose item is missing.
                Call(form, "CopyCodeToSolution", Path.Combine(generated, "Orders.cs"), Placed("Orders.cs", ETypeOfCode.ApplicationSource, ""));
                Call(form, "CopyCodeToSolution", Path.Combine(generated, "Orders.Designer.cs"), designer);
                // An item whose file is missing.
                Call(form, "CopyCodeToSolution", Path.Combine(generated, "ord_incremental.sql"), Placed("ord_incremental.sql", ETypeOfCode.ScriptSQL_Incremental, "Database"));
            }, form2 => false);

            Assert.Equal(File.ReadAllText(Path.Combine(generated, "ord.sql")), File.ReadAllText(Path.Combine(project, "Database", "ord.sql")));
            Assert.Equal(File.ReadAllText(Path.Combine(generated, "Orders.cs")), File.ReadAllText(Path.Combine(project, "Orders.cs")));
            // The conflicting designer copy was refused, leaving the hand-written contents in
            // place.
            Assert.Equal("not an item under Orders.cs", File.ReadAllText(Path.Combine(project, "Orders.Designer.cs")));
            Assert.Equal(2, messages.Count);
            Assert.StartsWith("Updating solution failed: The node: \"Orders\\Orders.cs\\Orders.Designer.cs\" does not exist, but the file: \"" + Path.Combine(project, "Orders.Designer.cs") + "\" already exists.", messages[0]);
            // Each conflict is reported in a message box rather than thrown, so the calls after it
            // still run.
            Assert.StartsWith("Updating solution failed: The node: \"Orders\\Database\\ord_incremental.sql\" already exist, but the file: ", messages[1]);
        }

        [Fact]
        public void AddGeneratorRefusesAnEmptyPathAMissingFileAndAHeldGenerator()
        {
            // The settings are held only in memory, with the real generator already added, so
            // adding it again counts as a duplicate.
            Settings settings = new Settings(null);
            settings.AddGenerator(new Generator(GeneratorPath));
            FrmAddGenerator form = new FrmAddGenerator();
            form.Init(settings, null, null);
            DialogResult result = DialogResult.None;
            List<string> messages = Dialogs(() => result = form.ShowDialog(), dialog =>
            {
                ComboBox path = (ComboBox)Get(dialog, "_codeGeneratorComboBox");
                // An empty path, a path to no file, and the generator already held are each
                // refused with a message box. The dialog stays open after each, and Cancel then
                // closes it.
                foreach (string refused in new[] { "", "/nowhere/generator.exe", GeneratorPath })
                {
                    path.Text = refused;
                    Click(dialog, "_okButton");
                    Assert.True(dialog.Visible);
                }
                Click(dialog, "_cancelButton");
                return true;
            });
            Assert.Equal(DialogResult.Cancel, result);
            Assert.Equal(new[] {
                "Add Code Generator Failed: You must select a Code Generator",
                "Add Code Generator Failed: The Code Generator \"/nowhere/generator.exe\" could not be found",
                "Add Code Generator Failed: The Code Generator \"" + GeneratorPath + "\" has already been added" }, messages);
        }
    }
}
