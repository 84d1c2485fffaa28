using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using BelmeVo.RISE_Visual_Modeling;
using BelmeVo.RISE_Visual_Modeling.Configuration;
using Xunit;
using static RISE.Tests.Fixture;

namespace RISE.Tests
{
    public class GenerateCodeTests
    {
        static TreeNode Node(TreeNodeCollection nodes, string text)
        {
            foreach (TreeNode node in nodes)
            {
                if (node.Text == text)
                    return node;
                TreeNode found = Node(node.Nodes, text);
                if (found != null)
                    return found;
            }
            return null;
        }

        /// <summary>
        /// Drops a node of the generated code onto a node of the Projects and Folders tree.
        /// </summary>
        static void Drag(Form form, string file, string target)
        {
            TreeView solutionTree = (TreeView)Get(form, "_solutionTreeView");
            TreeNode targetNode = Node(solutionTree.Nodes, target);
            Point point = solutionTree.PointToScreen(new Point(targetNode.Bounds.X + 2, targetNode.Bounds.Y + 2));
            DragEventArgs e = new DragEventArgs(new DataObject(Node(((TreeView)Get(form, "_generatedCodeTreeView")).Nodes, file)), 0, point.X, point.Y, DragDropEffects.Copy, DragDropEffects.Copy);
            Call(form, "_solutionTreeView_DragDrop", solutionTree, e);
        }

        static bool Ready(Form form)
        {
            return ((Button)Get(form, "_okButton")).Enabled;
        }

        [Fact]
        public void GenerateCodeAddsTheGeneratorPlacesTheFilesAndSavesTheSettings()
        {
            string solution = Solution();
            string project = Path.Combine(solution, "Orders");
            List<string> messages = Dialogs(() => VisualStudio.Program.Run(solution, "GenerateCode", Path.Combine(project, "Orders.rise")), form =>
            {
                if (form is FrmAddGenerator)
                {
                    ((ComboBox)Get(form, "_codeGeneratorComboBox")).Text = GeneratorPath;
                    Click(form, "_okButton");
                    return true;
                }
                if (!(form is FrmGenerateCode) || !Ready(form))
                    return false;
                ((ToolStripButton)Get(form, "_addGeneratorToolStripButton")).PerformClick();
                ((ToolStripButton)Get(form, "_generateToolStripButton")).PerformClick();
                TreeView generatedTree = (TreeView)Get(form, "_generatedCodeTreeView");
                Assert.Equal("CodeGenerator.exe", generatedTree.Nodes[0].Text);
                Assert.Equal("Orders.cs", Node(generatedTree.Nodes, "Orders.Designer.cs").Parent.Text);
                Drag(form, "Orders.cs", "Orders");
                Drag(form, "ord_incremental.sql", "Database");
                Assert.NotNull(Node(((TreeView)Get(form, "_solutionTreeView")).Nodes, "Orders.Designer.cs"));
                Click(form, "_okButton");
                return true;
            });
            Assert.Empty(messages);
            Assert.True(File.Exists(Path.Combine(project, "Orders.cs")));
            Assert.True(File.Exists(Path.Combine(project, "Database", "ord_incremental.sql")));
            Assert.False(File.Exists(Path.Combine(project, "ord.sql")));
            EnvDTE.Solution dteSolution = new VisualStudio.Dte(solution).Solution;
            Assert.Equal("Orders.cs", ((EnvDTE.ProjectItem)dteSolution.FindProjectItem(Path.Combine(project, "Orders.Designer.cs")).Collection.Parent).Name);
            Assert.Equal("Orders.rise", ((EnvDTE.ProjectItem)dteSolution.FindProjectItem(Path.Combine(project, "Orders.config.xml")).Collection.Parent).Name);
            Generator generator = Settings.Instantiate(Path.Combine(project, "Orders.config.xml")).Generators.Single();
            Assert.Equal("Database", generator.FindOutptuByFileName("ord_incremental.sql").ProjectPath);

            // The next run finds the settings and overwrites the placed files.
            File.WriteAllText(Path.Combine(project, "Orders.Designer.cs"), "edited");
            Fixture.WriteModel(Path.Combine(project, "Orders.rise"), 4);
            messages = Dialogs(() => VisualStudio.Program.Run(solution, "GenerateCode", Path.Combine(project, "Orders.rise")), form =>
            {
                if (!(form is FrmGenerateCode) || !Ready(form))
                    return false;
                Assert.Equal(GeneratorPath, ((DataGridView)Get(form, "_codeGeneratorsDataGridView")).Rows[0].Cells[0].Value);
                Click(form, "_okButton");
                return true;
            });
            Assert.Empty(messages);
            Assert.Contains("SequenceNumber = 4", File.ReadAllText(Path.Combine(project, "Orders.Designer.cs")));
            Assert.Contains("\"c_u_versionSequenceNumber\" = 4", File.ReadAllText(Path.Combine(project, "Database", "ord_incremental.sql")));
        }
    }
}
