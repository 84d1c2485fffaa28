/*
 * Runs external code-generator programs against a model file and lets the user place the files
 * they produce into the projects and folders of the open Visual Studio solution. Init must be
 * called before the form is shown, because Load aborts without a DTE helper. Load fills the
 * generator grid and both trees, and Shown starts the first generation run. Each run is a
 * CodeGeneration that writes into its own temporary directory and is kept in _generatedCode.
 * Dragging a generated file onto the solution tree records its project and folder on the matching
 * Output setting. OK saves the settings and copies every file marked for copying, and closing the
 * form deletes all the temporary directories.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Collections.Generic;
using System.Diagnostics;
using RISE.Engine;
using BelmeVo.RISE_Visual_Modeling.Configuration;

namespace BelmeVo.RISE_Visual_Modeling
{
    public partial class FrmGenerateCode : Form
    {
        #region CodeGeneration structure
        /// <summary>
        /// One finished run of one generator executable, together with the temporary directory
        /// holding what it wrote. The constructor does all the work and blocks until the generator
        /// process exits. Dispose or the finalizer deletes the directory again, so a CodeGeneration
        /// must stay alive for as long as its files are still needed for copying or for database
        /// updates.
        /// </summary>
        protected class CodeGeneration : IDisposable
        {
            public string ModelPath
            {
                get
                {
                    return this._modelPath;
                }
            }
            public string GeneratorPath
            {
                get
                {
                    return this._generatorPath;
                }
            }
            public string ApplicationDirectory
            {
                get
                {
                    return this._applicationDirectory;
                }
            }
            public string OutputDirectory
            {
                get
                {
                    return this._outputDirectory;
                }
            }
            /// <summary>
            /// Quotes each path so that paths containing spaces reach the generator as single
            /// arguments, for example "C:\My Models\a.model" "...\Code Generation\&lt;guid&gt;".
            /// </summary>
            public string CodeGeneratorArguments
            {
                get
                {
                    return "\"" + ModelPath + "\" \"" + OutputDirectory + "\"";
                }
            }
            /// <summary>
            /// Derived from OutputDirectory on every call. After DeleteOutputDirectory has cleared
            /// that field, Path.Combine yields the bare relative name instead of a full path.
            /// </summary>
            public string ResultFile
            {
                get
                {
                    return Path.Combine(OutputDirectory, "codegenerator.result");
                }
            }
            /// <summary>
            /// Builds a new CCodeGeneratorResult from the result file on each access, so callers
            /// should read it once per run and keep the instance rather than reading the property
            /// repeatedly.
            /// </summary>
            public CCodeGeneratorResult CodeGeneratorResult
            {
                get
                {
                    return new CCodeGeneratorResult(ResultFile);
                }
            }
            #region private data members
            private string _modelPath                   = string.Empty;
            private string _generatorPath               = string.Empty;
            private string _applicationDirectory        = string.Empty;
            private string _outputDirectory             = string.Empty;
            #endregion //private data members

            #region public methods

            /// <summary>
            /// Creates a fresh output directory and then runs the generator synchronously with the
            /// model and output paths as its arguments. Once the constructor returns, the result
            /// file and the generated files are already on disk.
            /// </summary>
            public CodeGeneration(string modelPath, string generatorPath)
            {
                this._modelPath = modelPath;
                this._generatorPath = generatorPath;
                // This has to be assigned before CreateOutputDirectory runs, because the unique
                // output directory is combined from it. The base is a fixed subfolder of the
                // roaming application-data folder.
                this._applicationDirectory = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), @"RISE to Galletia Software\RISE Editor\Code Generation");
                CreateOutputDirectory();

                // WaitForExit blocks the calling thread, which here is the UI thread, until the
                // generator exits. The exit code is never checked; success is judged only from the
                // result file.
                ProcessStartInfo processStartInfo = new ProcessStartInfo(generatorPath, CodeGeneratorArguments);
                Process process = Process.Start(processStartInfo);
                process.WaitForExit();
                process.Dispose();
            }

            /// <summary>
            /// Runs as a fallback when Dispose was never called, so that abandoned runs do not
            /// leave temporary directories behind.
            /// </summary>
            ~CodeGeneration()
            {
                DeleteOutputDirectory();
            }

            /// <summary>
            /// Deletes the directory recursively, including everything the generator wrote. The
            /// field is then emptied so that repeated calls do nothing and OutputFiles returns an
            /// empty array.
            /// </summary>
            public void DeleteOutputDirectory()
            {
                if (!string.IsNullOrEmpty(this.OutputDirectory) && Directory.Exists(this.OutputDirectory))
                {
                    Directory.Delete(this.OutputDirectory, true);
                }
                this._outputDirectory = string.Empty;
            }

            /// <summary>
            /// Any earlier directory of this run is removed first, so each instance owns at most
            /// one directory. A new GUID name keeps concurrent or repeated runs apart, and
            /// CreateDirectory also creates any missing parent folders.
            /// </summary>
            public string CreateOutputDirectory()
            {
                DeleteOutputDirectory();
                this._outputDirectory = Path.Combine(ApplicationDirectory, Guid.NewGuid().ToString());
                Directory.CreateDirectory(this.OutputDirectory);
                return this._outputDirectory;
            }

            /// <summary>
            /// Returns an empty array when no directory exists. Otherwise it lists only the files
            /// at the top level of the directory, not those in subfolders.
            /// </summary>
            public string[] OutputFiles()
            {
                if (string.IsNullOrEmpty(OutputDirectory) || !Directory.Exists(OutputDirectory))
                {
                    return new string[0];
                }
                return Directory.GetFiles(OutputDirectory);
            }

            #region IDisposable Interface Members

            /// <summary>
            /// Called by CleanUpGeneratedCode before each regeneration and when the form closes,
            /// which deletes the run's files.
            /// </summary>
            public void Dispose()
            {
                DeleteOutputDirectory();
            }

            #endregion //IDisposable Interface Members
            #endregion //public methods

        }
        #endregion //CodeGeneration structure

        #region private data members
        /// <summary>
        /// Supplies the DTE automation object used for solution lookups, source-control checkouts
        /// and adding project items.
        /// </summary>
        private DTEHelper _dteHelper;
        private string _modelPath;
        /// <summary>
        /// Holds the generators and the Output placements of each one. The grid, both trees and the
        /// copy step all read and change this one shared instance.
        /// </summary>
        private Settings _settings;
        /// <summary>
        /// One entry per generator that actually ran in the current generation pass. It is emptied
        /// and its directories are deleted by CleanUpGeneratedCode.
        /// </summary>
        private List<CodeGeneration> _generatedCode = new List<CodeGeneration>();
        #endregion //private data members

        public FrmGenerateCode()
        {
            InitializeComponent();
        }

        #region _FrmGenerateCode_ public methods

        /// <summary>
        /// Must run before the form is shown. Load relies on _dteHelper and _modelPath, and the
        /// setup methods rely on _settings being loaded from settingsPath.
        /// </summary>
        public void Init(DTEHelper dteHelper, string modelPath, string settingsPath)
        {
            _dteHelper  = dteHelper;
            _modelPath  = modelPath;
            _settings   = Settings.Instantiate(settingsPath);
        }

        #endregion //_FrmGenerateCode_ public methods

        #region _FrmGenerateCode_ event handlers

        /// <summary>
        /// Checks its preconditions and then builds the generator grid and both trees from the
        /// saved settings. Code generation itself waits for the Shown event.
        /// </summary>
        private void FrmGenerateCode_Load(object sender, EventArgs e)
        {
            if (_dteHelper == null || _dteHelper.DTE == null)
            {
                // Assigning a DialogResult asks the modal form to close with Abort. Returning at
                // once skips the tree setups, which would otherwise use the missing DTE.
                this.DialogResult = DialogResult.Abort;
                return;
            }

            // When the model file is missing, the user is told and the form is asked to close with
            // Abort. The setup calls below still run in that case.
            if (string.IsNullOrEmpty(_modelPath) || !File.Exists(_modelPath))
            {
                MessageBox.Show("The specified RISE model could not be found. Code generation failed.", "RISE Model file not found");
                this.DialogResult = DialogResult.Abort;
            }

            _codeGeneratorsDataGridView_Setup();
            _generatedCodeTreeView_Setup();
            _solutionTreeView_Setup();
        }

        /// <summary>
        /// Generation starts only once the form is visible, so the busy label and animation that
        /// GenerateCode shows can actually be seen while the generators run.
        /// </summary>
        private void FrmGenerateCode_Shown(object sender, EventArgs e)
        {
            _generatedCodeTreeView_GenerateCode();
        }

        #endregion //_FrmGenerateCode_ event handlers

        #region _codeGeneratorsDataGridView private methods
        /// <summary>
        /// Builds a single-cell row that shows the generator path. The Generator object itself is
        /// kept in the row's Tag.
        /// </summary>
        private DataGridViewRow _codeGeneratorsDataGridView_NewRow(Generator generator)
        {
            DataGridViewRow row = new DataGridViewRow();

            DataGridViewTextBoxCell cell = new DataGridViewTextBoxCell();
            cell.Value = generator.Path;

            row.Cells.Add(cell);
            row.Tag = generator;

            return row;
        }

        /// <summary>
        /// A null _settings leaves the grid empty instead of failing.
        /// </summary>
        private void _codeGeneratorsDataGridView_Setup()
        {
            if (_settings != null)
            {
                foreach(Generator generator in this._settings.Generators)
                {
                    _codeGeneratorsDataGridView.Rows.Add(_codeGeneratorsDataGridView_NewRow(generator));
                }
            }
        }

        #region _FrmGenerateCode_ event handlers

        /// <summary>
        /// Asks for confirmation before a generator row is deleted. Cancelling keeps both the row
        /// and the setting. On OK the generator is removed from the settings by the path text in
        /// the first cell, which is the path that _codeGeneratorsDataGridView_NewRow stored there.
        /// </summary>
        private void _codeGeneratorsDataGridView_UserDeletingRow(object sender, DataGridViewRowCancelEventArgs e)
        {
            if (e.Row != null && !e.Row.IsNewRow)
            {
                if (MessageBox.Show("Do you want to exclude the code generator and its related settings?", "Confirm Exclude Code Generator", MessageBoxButtons.OKCancel) != DialogResult.OK)
                {
                    e.Cancel = true;
                    return;
                }
                _settings.RemoveGenerator(e.Row.Cells[0].Value as string);
            }
        }

        /// <summary>
        /// Rebuilds the generated-code tree once the row is gone, so the removed generator's node
        /// and its outputs disappear as well.
        /// </summary>
        private void _codeGeneratorsDataGridView_UserDeletedRow(object sender, DataGridViewRowEventArgs e)
        {
            _generatedCodeTreeView_Setup();
        }

        #endregion //_FrmGenerateCode_ event handlers
        #endregion //_codeGeneratorsDataGridView private methods

        #region _generatedCodeTreeView private methods

        /// <summary>
        /// Returns null for nodes not tagged with an Output, such as generator nodes. Each menu
        /// item carries the tree node in its Tag so the click handlers can find the Output again.
        /// For a database output that is still marked for copying, the menu is "Do NOT copy to
        /// Solution", "-", "Update Database", "-", "Delete". The menu is built once when the node
        /// is created, so it does not change after an Exclude until the tree is rebuilt.
        /// </summary>
        private ContextMenu _generatedCodeTreeView_ContextMenu(TreeNode tn)
        {
            if (tn != null && tn.Tag != null && tn.Tag is Output)
            {
                Output output = tn.Tag as Output;

                ContextMenu contextMenu = new ContextMenu();
                if (output.ShouldCopy)
                {
                    MenuItem doNotCopyMenuItem = new MenuItem("Do NOT copy to Solution", _generatedCodeTreeView_ExcludeMenu_Click);
                    doNotCopyMenuItem.Tag = tn;
                    contextMenu.MenuItems.Add(doNotCopyMenuItem);
                }
                // The type-of-code text is compared without regard to case against the name of the
                // DATABASE value.
                if (output.FileProperties != null && string.Compare(output.FileProperties.TypeOfCode, ETypeOfCode.DATABASE.ToString(), true) == 0)
                {
                    if (contextMenu.MenuItems.Count > 0)
                    {
                        contextMenu.MenuItems.Add("-");
                    }
                    MenuItem updateDatabaseMenuItem = new MenuItem("Update Database", _generatedCodeTreeView_UpdateDatabase_Click);
                    updateDatabaseMenuItem.Tag = tn;
                    contextMenu.MenuItems.Add(updateDatabaseMenuItem);
                }
                // Adds a separator only when something already stands above the Delete item.
                if (contextMenu.MenuItems.Count > 0)
                {
                    contextMenu.MenuItems.Add("-");
                }
                MenuItem deleteMenuItem = new MenuItem("Delete", _generatedCodeTreeView_DeleteMenu_Click);
                deleteMenuItem.Tag = tn;
                contextMenu.MenuItems.Add(deleteMenuItem);

                if (contextMenu.MenuItems.Count > 0)
                {
                    return contextMenu;
                }
            }
            return null;
        }

        #region _generatedCodeTreeView click events

        /// <summary>
        /// Removes every node in both trees that points at the same Output, and then the Output
        /// itself. Each loop asks again after every removal, because FindNode returns only the
        /// first match in depth-first order.
        /// </summary>
        private void _generatedCodeTreeView_DeleteMenu_Click(object sender, EventArgs e)
        {
            MenuItem menuItem = sender as MenuItem;
            if (menuItem != null && menuItem.Tag != null && menuItem.Tag is TreeNode)
            {
                TreeNode tn = menuItem.Tag as TreeNode;
                if (tn.Tag != null && tn.Tag is Output)
                {
                    Output output = tn.Tag as Output;

                    // The solution tree is cleared first, so that no placement node is left
                    // pointing at an Output that has been removed.
                    TreeNode tvTn = _solutionTreeView_FindNode(output);
                    while (tvTn != null)
                    {
                        tvTn.Remove();
                        tvTn = _solutionTreeView_FindNode(output);
                    }

                    tvTn = _generatedCodeTreeView_FindNode(output);
                    while (tvTn != null)
                    {
                        tvTn.Remove();
                        tvTn = _generatedCodeTreeView_FindNode(output);
                    }
                    output.Remove();
                }
                tn.Remove();
            }
        }

        /// <summary>
        /// Keeps the generated file in the tree but clears its placement. Every solution-tree node
        /// for the Output is removed, and its project name and path are set to the do-not-copy
        /// marker. The node's icon and tooltip are then refreshed from the Output so they show the
        /// new state.
        /// </summary>
        private void _generatedCodeTreeView_ExcludeMenu_Click(object sender, EventArgs e)
        {
            MenuItem menuItem = sender as MenuItem;
            if (menuItem != null && menuItem.Tag != null && menuItem.Tag is TreeNode)
            {
                TreeNode tn = menuItem.Tag as TreeNode;
                if (tn.Tag != null && tn.Tag is Output)
                {
                    Output output = tn.Tag as Output;

                    TreeNode tvTn = _solutionTreeView_FindNode(output);
                    while (tvTn != null)
                    {
                        tvTn.Remove();
                        tvTn = _solutionTreeView_FindNode(output);
                    }
                    output.ProjectName = Output.DoNotCopyText;
                    output.ProjectPath = Output.DoNotCopyText;
                    tn.SelectedImageKey = tn.ImageKey = output.ImageKey;
                    tn.ToolTipText = output.ToolTipText();
                }
            }
        }

        /// <summary>
        /// Opens the database dialog on the generated file in the temporary directory of the run
        /// that matches the output's generator.
        /// </summary>
        private void _generatedCodeTreeView_UpdateDatabase_Click(object sender, EventArgs e)
        {
            MenuItem menuItem = sender as MenuItem;
            if (menuItem != null && menuItem.Tag != null && menuItem.Tag is TreeNode)
            {
                TreeNode tn = menuItem.Tag as TreeNode;
                if (tn.Tag != null && tn.Tag is Output)
                {
                    Output output = tn.Tag as Output;
                    try
                    {
                        // If this generator has not run in the current session, the lookup returns
                        // null. The exception raised when OutputDirectory is read is then caught
                        // and shown in the message box below.
                        CodeGeneration codeGeneration = FindCodeGenerationByGeneratorPath(output.Generator.Path);
                        FrmGenerateToDatabase dlg = new FrmGenerateToDatabase();
                        dlg.Init(output, Path.Combine(codeGeneration.OutputDirectory, output.FileName), this._modelPath);
                        dlg.ShowDialog();
                        dlg.Dispose();
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message, "Update Database Failed");
                    }
                }
            }
        }

        #endregion //_generatedCodeTreeView click events

        /// <summary>
        /// Rebuilds the generated-code tree from the saved settings alone, without running
        /// anything. There is one node per generator whose executable exists, holding the Output
        /// entries remembered from earlier sessions. Generators whose file is missing get no node
        /// here; GenerateCode adds one for them if the user finds the file again.
        /// </summary>
        private void _generatedCodeTreeView_Setup()
        {
            _generatedCodeTreeView.Nodes.Clear();
            foreach (Generator generator in this._settings.Generators)
            {
                if (!string.IsNullOrEmpty(generator.Path) && File.Exists(generator.Path))
                {
                    // Any failure while building one generator's node is swallowed, so the
                    // remaining generators are still shown.
                    try
                    {
                        TreeNode generatorNode = new TreeNode(Path.GetFileName(generator.Path));
                        generatorNode.SelectedImageKey = generatorNode.ImageKey = @"generator_closed.png";
                        generatorNode.ToolTipText = generator.Path;
                        generatorNode.Tag = generator;
                        _generatedCodeTreeView.Nodes.Add(generatorNode);

                        foreach (Output output in generator.Output)
                        {
                            // Nesting is decided by a case-insensitive text match anywhere in the
                            // tree. A parent therefore has to come before its children in
                            // generator.Output. When no node matches, the output is placed
                            // directly under the generator node.
                            TreeNode parentNode = _generatedCodeTreeView_FindNodeByText(output.ParentFileName) ?? generatorNode;
                            TreeNode outputNode = new TreeNode(output.FileName);
                            outputNode.SelectedImageKey = outputNode.ImageKey = output.ImageKey;
                            outputNode.ToolTipText = output.ToolTipText();
                            outputNode.Tag = output;
                            outputNode.ContextMenu = _generatedCodeTreeView_ContextMenu(outputNode);
                            parentNode.Nodes.Add(outputNode);
                        }

                        generatorNode.Expand();
                    }
                    catch (Exception)
                    {
                    }
                }
            }
        }

        #region _generatedCodeTreeView events
        /// <summary>
        /// Only generator nodes switch icons. Output nodes keep the status icon that their Output
        /// supplies.
        /// </summary>
        private void _generatedCodeTreeView_AfterCollapse(object sender, TreeViewEventArgs e)
        {
            if (e.Node.Tag != null && e.Node.Tag is Generator)
            {
                e.Node.SelectedImageKey = e.Node.ImageKey = @"generator_closed.png";
            }
        }

        private void _generatedCodeTreeView_AfterExpand(object sender, TreeViewEventArgs e)
        {
            if (e.Node.Tag != null && e.Node.Tag is Generator)
            {
                e.Node.SelectedImageKey = e.Node.ImageKey = @"generator.png";
            }
        }

        private TreeNode _generatedCodeTreeView_FindNode(object obj)
        {
            return FindTreeNode(_generatedCodeTreeView.Nodes, obj);
        }

        private TreeNode _generatedCodeTreeView_FindNodeByText(string text)
        {
            return FindTreeNodeByText(_generatedCodeTreeView.Nodes, text);
        }

        #region Drag & Drop

        /// <summary>
        /// Only outputs that sit directly under a generator node can be dragged. Nested outputs
        /// travel with their parent, because the drop handler copies the dragged node's children
        /// along with it.
        /// </summary>
        private void _generatedCodeTreeView_ItemDrag(object sender, ItemDragEventArgs e)
        {
            if (e.Item != null && e.Item.GetType() == typeof(TreeNode))
            {
                TreeNode tn = (TreeNode)e.Item;
                // The drag carries the TreeNode object itself, and _solutionTreeView_DragDrop
                // reads it back by type.
                if (tn.Tag is Output && tn.Parent != null && tn.Parent.Tag != null && tn.Parent.Tag is Generator)
                {
                    DoDragDrop(e.Item, DragDropEffects.Copy);
                }
            }
        }

        /// <summary>
        /// Refuses every drop on this tree, so files can only be dragged out of it and never back
        /// into it.
        /// </summary>
        private void _generatedCodeTreeView_DragOver(object sender, DragEventArgs e)
        {
            e.Effect = DragDropEffects.None;
        }

        #endregion //Drag & Drop

        #endregion //_generatedCodeTreeView events

        #region _generatedCodeTreeView helper methods

        /// <summary>
        /// Performs a full generation pass. It deletes the previous runs, rebuilds the tree from
        /// the settings, asks for generator executables that cannot be found, and then runs every
        /// valid generator in turn. The tree is filled from each result file as it arrives. The
        /// method always returns true; errors either propagate or are handled deeper down.
        /// </summary>
        private bool _generatedCodeTreeView_GenerateCode()
        {
            // The old temporary directories are deleted before anything new runs, so
            // _generatedCode only ever holds runs from this pass.
            CleanUpGeneratedCode();

            // The buttons are disabled because Application.DoEvents below processes user input
            // while files are being listed, and a second generation, an OK or a Cancel must not
            // start in the middle of a pass.
            _generateToolStripButton.Enabled = false;
            _okButton.Enabled = false;
            _cancelButton.Enabled = false;
            _addGeneratorToolStripButton.Enabled = false;

            try
            {
                this.Cursor = Cursors.WaitCursor;
                _generatedCodeTreeView_Setup();
                _generatingLabel.Visible = true;
                _generatingPictureBox.Visible = true;
           
                // First pass: for each generator whose path is empty or missing, the user is asked
                // to locate it. A valid choice updates the path in the settings and adds a
                // generator node, so the second pass will run that generator.
                foreach (Generator generator in _settings.Generators)
                {
                    if (string.IsNullOrEmpty(generator.Path) || !File.Exists(generator.Path))
                    {
                        FrmAddGenerator frmAddGenerator = new FrmAddGenerator();
                        frmAddGenerator.Init(this._settings, "Please locate the specified Code Generator", generator.Path);
                        if (frmAddGenerator.ShowDialog() == DialogResult.OK && !string.IsNullOrEmpty(frmAddGenerator.CodeGenerator) && File.Exists(frmAddGenerator.CodeGenerator))
                        {
                            generator.Path = frmAddGenerator.CodeGenerator;
                            TreeNode generatorNode = new TreeNode(Path.GetFileName(generator.Path));
                            generatorNode.SelectedImageKey = generatorNode.ImageKey = @"generator_closed.png";
                            generatorNode.ToolTipText = generator.Path;
                            generatorNode.Tag = generator;
                            _generatedCodeTreeView.Nodes.Add(generatorNode);
                        }
                        frmAddGenerator.Dispose();
                    }
                }

                // Second pass: each generator with an existing executable runs in turn. Each one
                // blocks in the CodeGeneration constructor until its process exits.
                foreach (Generator generator in _settings.Generators)
                {
                    if (!string.IsNullOrEmpty(generator.Path) && File.Exists(generator.Path))
                    {
                        // The run is added to the list straight away, so its directory is deleted
                        // later even if filling the tree fails.
                        CodeGeneration codeGeneration = new CodeGeneration(_modelPath, generator.Path);
                        _generatedCode.Add(codeGeneration);

                        TreeNode generatorNode = _generatedCodeTreeView_FindNode(generator);
                        CCodeGeneratorResult result = codeGeneration.CodeGeneratorResult;
                        if (generatorNode != null && result != null)
                        {
                            // The outputs remembered from the settings are cleared from under this
                            // generator, and the node is refilled from the files the run actually
                            // produced.
                            generatorNode.Nodes.Clear();
                            foreach (CFileProperties file in result.Files)
                            {
                                // Keeps the window painting and the busy animation moving while
                                // many files are added.
                                Application.DoEvents();

                                // An existing Output with the same file name is reused, so its
                                // saved project placement survives the regeneration. New files get
                                // a new Output added to the generator.
                                Output output = generator.FindOutputByFileName(file.Name) ?? generator.AddOutput(new Output(file.Name, file.Parent));

                                output.FileProperties = new FileProperties(file);
                                output.ParentFileName = file.Parent;

                                // Parent lookup matches by text across the whole tree. The result
                                // file has to list a parent before its children, or the child
                                // lands directly under the generator node.
                                TreeNode parentTreeNode = _generatedCodeTreeView_FindNodeByText(file.Parent) ?? generatorNode;
                                if (output != null)
                                {
                                    TreeNode outputTreeNode = new TreeNode(file.Name);
                                    outputTreeNode.Tag = output;
                                    outputTreeNode.SelectedImageKey = outputTreeNode.ImageKey = output.ImageKey;
                                    outputTreeNode.ContextMenu = _generatedCodeTreeView_ContextMenu(outputTreeNode);
                                    outputTreeNode.ToolTipText = output.ToolTipText();
                                    parentTreeNode.Nodes.Add(outputTreeNode);
                                }
                            }

                            generatorNode.Expand();
                        }
                    }
                }
            }
            finally
            {
                // The cursor, the buttons and the busy indicators are restored even when a
                // generator run or the result parsing throws.
                this.Cursor = Cursors.Default;
                _generateToolStripButton.Enabled = true;
                _okButton.Enabled = true;
                _cancelButton.Enabled = true;
                _addGeneratorToolStripButton.Enabled = true;
                _generatingLabel.Visible = false;
                _generatingPictureBox.Visible = false;
            }
            return true;
        }
        #endregion //_generatedCodeTreeView helper methods
        #endregion //_generatedCodeTreeView private methods

        #region _solutionTreeView private methods

        #region _solutionTreeView helper methods
        private TreeNode _solutionTreeView_FindNode(object obj)
        {
            return FindTreeNode(_solutionTreeView.Nodes, obj);
        }

        private TreeNode _solutionTreeView_FindNodeByText(string text)
        {
            return FindTreeNodeByText(_solutionTreeView.Nodes, text);
        }

        /// <summary>
        /// Walks up from the node until it reaches the node tagged "project", compared without
        /// regard to case, and returns that node's text. It returns an empty string when no project
        /// ancestor exists. For App &gt; Data &gt; Sql, starting at Sql gives "App".
        /// </summary>
        private string _solutionTreeView_ProjectName(TreeNode tn)
        {
            while (tn != null)
            {
                if (string.Compare(tn.Tag as string, "project", true) == 0)
                {
                    return tn.Text;
                }
                tn = tn.Parent;
            }
            return string.Empty;
        }

        /// <summary>
        /// Joins the texts of the node and its ancestors below the project node with backslashes,
        /// building from the inside out. For App &gt; Data &gt; Sql, starting at Sql gives
        /// "Data\Sql". For the project node itself it gives an empty string, which
        /// CopyCodeToSolution reads as the project root. The drop target's own text is always
        /// included, whatever kind of node it is.
        /// </summary>
        private string _solutionTreeView_ProjectPath(TreeNode tn)
        {
            string path = string.Empty;
            while (tn != null && string.Compare(tn.Tag as string, "project", true) != 0)
            {
                path = string.IsNullOrEmpty(path) ? tn.Text : tn.Text + "\\" + path;
                tn = tn.Parent;
            }
            return path;
        }

        /// <summary>
        /// Adds the Output entries that the settings place in this project and folder. The folder
        /// is given by its item path, or by an empty string for the project root. Each entry is
        /// nested under a node with a matching parent file name, or under parentNode when there is
        /// none.
        /// </summary>
        private void _solutionTreeView_AddCodeNodes(EnvDTE.Project project, EnvDTE.ProjectItem item, TreeNode parentNode)
        {
            foreach (Output output in _settings.FindOutput(project.Name, item != null ? _dteHelper.ItemPath(item, false) : string.Empty))
            {
                TreeNode parentTreeNode = _solutionTreeView_FindNodeByText(output.ParentFileName) ?? parentNode;
                TreeNode projectItemNode = new TreeNode(output.FileName);
                projectItemNode.SelectedImageKey = projectItemNode.ImageKey = @"code.png";
                projectItemNode.ToolTipText = output.ToolTipText();
                projectItemNode.Tag = output;
                parentTreeNode.Nodes.Add(projectItemNode);
            }
        }

        /// <summary>
        /// Recurses only into items that are folders on disk, so plain files in the project are not
        /// shown. Each folder's subfolders are added before its saved outputs.
        /// </summary>
        private void _solutionTreeView_AddFolderNodes(EnvDTE.Project project, EnvDTE.ProjectItem item, TreeNode parentNode)
        {
            if (item != null && item.ProjectItems != null)
            {
                foreach (EnvDTE.ProjectItem childItem in item.ProjectItems)
                {
                    // EnvDTE's FileNames collection is indexed from 1. An item with exactly one
                    // file name that is an existing directory is treated as a folder.
                    if (childItem.FileCount == 1 && Directory.Exists(childItem.FileNames[1]))
                    {
                        TreeNode childNode = new TreeNode(childItem.Name);
                        childNode.SelectedImageKey = childNode.ImageKey = "folder_closed.png";
                        childNode.Tag = @"folder";
                        parentNode.Nodes.Add(childNode);

                        _solutionTreeView_AddFolderNodes(project, childItem, childNode);
                        _solutionTreeView_AddCodeNodes(project, childItem, childNode);
                    }
                }
            }
        }

        /// <summary>
        /// The same as the overload above, but starting from the project's top-level items instead
        /// of from a folder item.
        /// </summary>
        private void _solutionTreeView_AddFolderNodes(EnvDTE.Project project, TreeNode parentNode)
        {
            if (project != null && project.ProjectItems != null)
            {
                foreach (EnvDTE.ProjectItem item in project.ProjectItems)
                {
                    if (item.FileCount == 1 && Directory.Exists(item.FileNames[1]))
                    {
                        TreeNode childNode = new TreeNode(item.Name);
                        childNode.SelectedImageKey = childNode.ImageKey = "folder_closed.png";
                        childNode.Tag = @"folder";
                        parentNode.Nodes.Add(childNode);

                        _solutionTreeView_AddFolderNodes(project, item, childNode);
                        _solutionTreeView_AddCodeNodes(project, item, childNode);
                    }
                }
            }
        }

        /// <summary>
        /// Builds one top-level node per project, tagged "project" so that the placement helpers
        /// can find the project boundary. Under it come the folder tree and the outputs saved for
        /// the project root.
        /// </summary>
        private void _solutionTreeView_AddProjectNodes(EnvDTE.Solution solution, TreeView treeView)
        {
            if (solution != null && solution.Projects != null)
            {
                foreach (EnvDTE.Project project in solution.Projects)
                {
                    TreeNode projectNode = new TreeNode(project.Name);
                    projectNode.SelectedImageKey = projectNode.ImageKey = @"EntityDataModel_entity_container_16x16.png";
                    projectNode.Tag = @"project";
                    treeView.Nodes.Add(projectNode);

                    _solutionTreeView_AddFolderNodes(project, projectNode);
                    _solutionTreeView_AddCodeNodes(project, null, projectNode);
                    projectNode.Expand();
                }
            }
        }
        #endregion //_solutionTreeView helper methods

        #region _solutionTreeView events
        /// <summary>
        /// Only folder nodes (a string tag other than "project") and untagged nodes switch icons.
        /// Project nodes and Output nodes keep theirs.
        /// </summary>
        private void _solutionTreeView_AfterCollapse(object sender, TreeViewEventArgs e)
        {
            if (e.Node.Tag == null || (e.Node.Tag is string && string.Compare(e.Node.Tag as string, @"project", true) != 0))
            {
                e.Node.SelectedImageKey = e.Node.ImageKey = @"folder_closed.png";
            }
        }

        private void _solutionTreeView_AfterExpand(object sender, TreeViewEventArgs e)
        {
            if (e.Node.Tag == null || (e.Node.Tag is string && string.Compare(e.Node.Tag as string, @"project", true) != 0))
            {
                e.Node.SelectedImageKey = e.Node.ImageKey = @"folder_open.png";
            }
        }

        /// <summary>
        /// Any failure while reading the solution is swallowed, which can leave the tree partly
        /// filled or empty.
        /// </summary>
        private void _solutionTreeView_Setup()
        {
            _solutionTreeView.Nodes.Clear();
            try
            {
                _solutionTreeView_AddProjectNodes(_dteHelper.DTE.Solution, _solutionTreeView);
            }
            catch (Exception)
            {
            }
        }

        #region Drag & Drop

        /// <summary>
        /// Lets files already placed in the solution tree be moved to another folder by dragging.
        /// </summary>
        private void _solutionTreeView_ItemDrag(object sender, ItemDragEventArgs e)
        {
            if (e.Item != null && e.Item.GetType() == typeof(TreeNode))
            {
                TreeNode tn = (TreeNode)e.Item;
                if (tn.Tag != null && tn.Tag is Output)
                {
                    DoDragDrop(e.Item, DragDropEffects.Copy);
                }
            }
        }

        /// <summary>
        /// Always shows the copy cursor. Whether a drop is valid is only decided in
        /// _solutionTreeView_DragDrop.
        /// </summary>
        private void _solutionTreeView_DragOver(object sender, DragEventArgs e)
        {
            e.Effect = DragDropEffects.Copy;
        }

        /// <summary>
        /// Handles both moving an existing placement inside this tree and placing a file dragged
        /// from the generated-code tree. Either way the target node's project name and folder path
        /// are written into the Output, and into the Outputs of its direct child nodes.
        /// </summary>
        private void _solutionTreeView_DragDrop(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(typeof(TreeNode)))
            {
                // The event gives screen coordinates, so they are converted to the tree's client
                // coordinates before hit-testing for the node under the cursor.
                Point point = ((TreeView)sender).PointToClient(new Point(e.X, e.Y));
                TreeNode dragTo = ((TreeView)sender).GetNodeAt(point);
                TreeNode dragFrom = (TreeNode)e.Data.GetData(typeof(TreeNode));
                // A node is not dropped onto one of its own children.
                TreeNode ancestor = dragTo != null ? dragTo.Parent : null;
                // Walks up from the target's parent. If the walk reaches dragFrom, the target lies
                // inside the dragged subtree, and moving the node there would detach it from the
                // tree.
                while (ancestor != null && ancestor != dragFrom)
                    ancestor = ancestor.Parent;
                if (dragTo != null && dragTo != dragFrom && ancestor == null && dragFrom != null && dragFrom.Tag != null && dragFrom.Tag is Output)
                {
                    Output output = dragFrom.Tag as Output;
                    // The node belongs to this tree, so it is moved in place. Removing it before
                    // re-adding it keeps a single placement node for the Output.
                    if (dragFrom.TreeView == this._solutionTreeView)
                    {
                        dragFrom.Remove();
                        output.FileName = dragFrom.Text;
                        output.ProjectName = _solutionTreeView_ProjectName(dragTo);
                        output.ProjectPath = _solutionTreeView_ProjectPath(dragTo);
                        dragFrom.ToolTipText = output.ToolTipText();
                        dragTo.Nodes.Add(dragFrom);
                        // Only direct children get the new placement; deeper descendants keep
                        // their old project name and path.
                        foreach (TreeNode childNode in dragFrom.Nodes)
                        {
                            if (childNode.Tag != null && childNode.Tag is Output)
                            {
                                Output childOutput = childNode.Tag as Output;
                                childOutput.ProjectName = output.ProjectName;
                                childOutput.ProjectPath = output.ProjectPath;
                            }
                        }
                        dragTo.Expand();
                    }
                    else
                    {
                        // Dragging from the generated tree again replaces the Output's earlier
                        // placement, so each Output is shown in at most one place in this tree.
                        TreeNode treeNode = _solutionTreeView_FindNode(output);
                        if (treeNode != null)
                        {
                            treeNode.Remove();
                        }
                        output.FileName = dragFrom.Text;
                        output.ProjectName = _solutionTreeView_ProjectName(dragTo);
                        output.ProjectPath = _solutionTreeView_ProjectPath(dragTo);

                        TreeNode projectItemNode = new TreeNode(output.FileName);
                        projectItemNode.SelectedImageKey = projectItemNode.ImageKey = @"code.png";
                        projectItemNode.ToolTipText = output.ToolTipText();
                        projectItemNode.Tag = output;
                        dragTo.Nodes.Add(projectItemNode);
                        dragTo.Expand();

                        // The source node in the generated tree is marked with the placed icon,
                        // and its tooltip shows the new destination.
                        dragFrom.SelectedImageKey = dragFrom.ImageKey = @"code_ok.png";
                        dragFrom.ToolTipText = output.ToolTipText();
                        // Child outputs get the same placement. Their nodes are copied here only
                        // one level deep and without their own children.
                        foreach (TreeNode childNode in dragFrom.Nodes)
                        {
                            if (childNode.Tag != null && childNode.Tag is Output)
                            {
                                Output childOutput = childNode.Tag as Output;
                                childOutput.ProjectName = output.ProjectName;
                                childOutput.ProjectPath = output.ProjectPath;

                                TreeNode childTreeNode = new TreeNode(childNode.Text);
                                childTreeNode.SelectedImageKey = childTreeNode.ImageKey = @"code.png";
                                childTreeNode.Tag = childNode.Tag;
                                projectItemNode.Nodes.Add(childTreeNode);
                            }
                        }
                    }
                }
            }
        }
        #endregion //Drag & Drop
        #endregion //_solutionTreeView events
        #endregion //_solutionTreeView private methods
        /// <summary>
        /// Depth-first, pre-order search that returns the first node whose text matches without
        /// regard to case, or null. Duplicate file names anywhere in the tree therefore resolve to
        /// whichever comes first.
        /// </summary>
        private TreeNode FindTreeNodeByText(TreeNodeCollection collection, string text)
        {
            foreach (TreeNode treeNode in collection)
            {
                if (string.Compare(treeNode.Text, text, true) == 0)
                {
                    return treeNode;
                }
                TreeNode foundTreeNode = FindTreeNodeByText(treeNode.Nodes, text);
                if (foundTreeNode != null)
                {
                    return foundTreeNode;
                }
            }
            return null;
        }

        /// <summary>
        /// Depth-first search for the first node whose Tag is the very same object (reference
        /// equality), or null.
        /// </summary>
        private TreeNode FindTreeNode(TreeNodeCollection collection, object obj)
        {
            foreach (TreeNode treeNode in collection)
            {
                if (treeNode.Tag == obj)
                {
                    return treeNode;
                }
                TreeNode foundTreeNode = FindTreeNode(treeNode.Nodes, obj);
                if (foundTreeNode != null)
                {
                    return foundTreeNode;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the first run whose generator path matches without regard to case, or null when
        /// that generator has not run in the current pass.
        /// </summary>
        private CodeGeneration FindCodeGenerationByGeneratorPath(string generatorPath)
        {
            foreach (CodeGeneration codeGeneration in _generatedCode)
            {
                if (string.Compare(codeGeneration.GeneratorPath, generatorPath, true) == 0)
                {
                    return codeGeneration;
                }
            }
            return null;
        }

        /// <summary>
        /// Each Dispose deletes that run's temporary directory. Callers must not rely on generated
        /// files after this point.
        /// </summary>
        private void CleanUpGeneratedCode()
        {
            foreach (CodeGeneration codeGeneration in this._generatedCode)
            {
                codeGeneration.Dispose();
            }
            this._generatedCode.Clear();
        }

        /// <summary>
        /// New settings (with no path yet) are written to a temporary directory and added to the
        /// solution as a copy, next to the model item when it can hold child items and otherwise in
        /// the model's project. Existing settings are checked out if needed and saved in place.
        /// Every failure is reported in a message box and does not stop the dialog.
        /// </summary>
        private void SaveSettings()
        {
            if (this._settings != null)
            {
                if (string.IsNullOrEmpty(this._settings.Path))
                {
                    // The temporary directory exists only so the file can be saved under its final
                    // item name before the project copies it. It is deleted after the try block.
                    DirectoryInfo tempDir = Globals.ApplicationData.CreateTemporaryDirectory(Globals.ApplicationData.CodeGenerationDirectory);

                    try
                    {
                        EnvDTE.ProjectItem modelItem = _dteHelper.FindItemByFileFullName(this._modelPath);
                        EnvDTE.Project modelProject = _dteHelper.FindProject(modelItem);

                        // An item whose ProjectItems is not null can hold child items, so the
                        // settings file is nested under the model. Otherwise it goes into the
                        // model's project.
                        if (modelItem.ProjectItems != null)
                        {
                            // The project file, or the solution file when no project was found, is
                            // checked out before adding the item, because adding an item changes
                            // that file.
                            if (_dteHelper.DTE.SourceControl.IsItemUnderSCC(modelProject != null ? modelProject.FileName : _dteHelper.DTE.Solution.FileName))
                            {
                                if (!_dteHelper.DTE.SourceControl.IsItemCheckedOut(modelProject != null ? modelProject.FileName : _dteHelper.DTE.Solution.FileName))
                                {
                                    _dteHelper.DTE.SourceControl.CheckOutItem(modelProject != null ? modelProject.FileName : _dteHelper.DTE.Solution.FileName);
                                }
                            }

                            // The file name comes from the model path, so the settings can be
                            // found again for the same model.
                            this._settings.Path = Path.Combine(tempDir.FullName, Settings.ModelPathToItemName(this._modelPath));
                            this._settings.Save();
                            // AddFromFileCopy copies the file into the project's directory, which
                            // is why the temporary directory can be deleted afterwards.
                            modelItem.ProjectItems.AddFromFileCopy(this._settings.Path);
                        }
                        else
                        {
                            if (_dteHelper.DTE.SourceControl.IsItemUnderSCC(modelProject != null ? modelProject.FileName : _dteHelper.DTE.Solution.FileName))
                            {
                                if (!_dteHelper.DTE.SourceControl.IsItemCheckedOut(modelProject != null ? modelProject.FileName : _dteHelper.DTE.Solution.FileName))
                                {
                                    _dteHelper.DTE.SourceControl.CheckOutItem(modelProject != null ? modelProject.FileName : _dteHelper.DTE.Solution.FileName);
                                }
                            }

                            this._settings.Path = Path.Combine(tempDir.FullName, Settings.ModelPathToItemName(this._modelPath));
                            this._settings.Save();
                            modelProject.ProjectItems.AddFromFileCopy(this._settings.Path);
                        }
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message, "Failed to save Code Generation Settings");
                    }

                    try
                    {
                        tempDir.Delete(true);
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message, "Failed to save Code Generation Settings");
                    }
                }
                else
                {
                    // Settings that already have a path are checked out only when they are under
                    // source control and not yet checked out, and are then saved in place.
                    try
                    {
                        _dteHelper.FindItemByFileFullName(this._settings.Path);
                        if (_dteHelper.DTE.SourceControl.IsItemUnderSCC(this._settings.Path) && !_dteHelper.DTE.SourceControl.IsItemCheckedOut(this._settings.Path))
                        {
                            _dteHelper.DTE.SourceControl.CheckOutItem(this._settings.Path);
                        }
                        this._settings.Save();
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message, "Failed to save Code Generation Settings");
                    }
                }
            }
        }

        /// <summary>
        /// Puts one generated file into the project named by the Output. There are three modes: a
        /// folder path given, the project root when the project file exists, and an item-path
        /// lookup otherwise. For each destination, an existing project item and an existing file on
        /// disk are overwritten; a new file with no item is added as a copy; and a mismatch between
        /// item and file is only reported. A project or folder that cannot be found produces
        /// neither a copy nor a message.
        /// </summary>
        private void CopyCodeToSolution(string filePath, Output output)
        {
            EnvDTE.Project project = _dteHelper.FindProject(output.ProjectName);
            if (project != null)
            {
                // With ProjectPath "Data\Sql", FileName "Orders.sql" and a folder on disk at
                // C:\Src\App\Data\Sql, the destination becomes C:\Src\App\Data\Sql\Orders.sql.
                if (!string.IsNullOrEmpty(output.ProjectPath))
                {
                    EnvDTE.ProjectItem projectItem = _dteHelper.FindItemByItemPath(project, output.ProjectPath);
                    // The folder item must resolve to exactly one existing directory, because that
                    // directory is used as the destination on disk.
                    if (projectItem != null && projectItem.FileCount == 1 && Directory.Exists(projectItem.FileNames[1]))
                    {
                        string projectDir = projectItem.FileNames[1];
                        string destPath = Path.Combine(projectDir, output.FileName);

                        EnvDTE.ProjectItem destProjectItem = _dteHelper.FindItemByItemPath(project, output.ItemPath);
                        // The four cases below come from whether the project already has the item
                        // and whether the file already exists on disk.
                        if (destProjectItem != null && File.Exists(destPath))
                        {
                            try
                            {
                                if (_dteHelper.DTE.SourceControl.IsItemUnderSCC(destPath) && !_dteHelper.DTE.SourceControl.IsItemCheckedOut(destPath))
                                {
                                    _dteHelper.DTE.SourceControl.CheckOutItem(destPath);
                                }

                                File.WriteAllBytes(destPath, File.ReadAllBytes(filePath));
                            }
                            catch (Exception e)
                            {
                                MessageBox.Show(e.Message, "Updating solution failed");
                            }
                        }
                        else if (destProjectItem != null && !File.Exists(destPath))
                        {
                            // The item exists but its file is gone, so nothing is written and the
                            // user is told.
                            MessageBox.Show("The node: \"" + output.ProjectName + @"\" + output.ItemPath + "\" already exist, but the file: \"" + destPath + "\" does not exists.\r\nThe generated code could not be added/updated.", "Updating solution failed");
                        }
                        else if (destProjectItem == null && File.Exists(destPath))
                        {
                            MessageBox.Show("The node: \"" + output.ProjectName + @"\" + output.ItemPath + "\" does not exist, but the file: \"" + destPath + "\" already exists.\r\nYou must either add the file manually to your project, or delete it from the disk.", "Updating solution failed");
                        }
                        else if (destProjectItem == null && !File.Exists(destPath))
                        {
                            // The project file is checked out because adding an item changes it.
                            // The file is then added as a copy inside the folder item.
                            try
                            {
                                if (_dteHelper.DTE.SourceControl.IsItemUnderSCC(project.FileName) && !_dteHelper.DTE.SourceControl.IsItemCheckedOut(project.FileName))
                                {
                                    _dteHelper.DTE.SourceControl.CheckOutItem(project.FileName);
                                }
                                projectItem.ProjectItems.AddFromFileCopy(filePath);
                            }
                            catch (Exception e)
                            {
                                MessageBox.Show(e.Message, "Updating solution failed");
                            }
                        }
                    }
                }
                else if (project != null)
                {
                    // With no folder path, the project's own directory is the destination, and the
                    // same four cases are checked there.
                    if (!string.IsNullOrEmpty(project.FileName) && File.Exists(project.FileName))
                    {
                        string projectDir = Path.GetDirectoryName(project.FileName);
                        string destPath = Path.Combine(projectDir, output.FileName);

                        EnvDTE.ProjectItem destProjectItem = _dteHelper.FindItemByItemPath(project, output.ItemPath);

                        if (destProjectItem != null && File.Exists(destPath))
                        {
                            try
                            {
                                if (_dteHelper.DTE.SourceControl.IsItemUnderSCC(destPath) && !_dteHelper.DTE.SourceControl.IsItemCheckedOut(destPath))
                                {
                                    _dteHelper.DTE.SourceControl.CheckOutItem(destPath);
                                }

                                File.WriteAllBytes(destPath, File.ReadAllBytes(filePath));
                            }
                            catch (Exception e)
                            {
                                MessageBox.Show(e.Message, "Updating solution failed");
                            }
                        }
                        else if (destProjectItem != null && !File.Exists(destPath))
                        {
                            MessageBox.Show("The node: \"" + output.ProjectName + @"\" + output.ItemPath + "\" already exist, but the file: \"" + destPath + "\" does not exists.\r\nThe generated code could not be added/updated.", "Updating solution failed");
                        }
                        else if (destProjectItem == null && File.Exists(destPath))
                        {
                            MessageBox.Show("The node: \"" + output.ProjectName + @"\" + output.ItemPath + "\" does not exist, but the file: \"" + destPath + "\" already exists.\r\nYou must either add the file manually to your project, or delete it from the disk.", "Updating solution failed");
                        }
                        else if (destProjectItem == null && !File.Exists(destPath))
                        {
                            try
                            {
                                if (_dteHelper.DTE.SourceControl.IsItemUnderSCC(project.FileName) && !_dteHelper.DTE.SourceControl.IsItemCheckedOut(project.FileName))
                                {
                                    _dteHelper.DTE.SourceControl.CheckOutItem(project.FileName);
                                }

                                project.ProjectItems.AddFromFileCopy(filePath);
                            }
                            catch (Exception e)
                            {
                                MessageBox.Show(e.Message, "Updating solution failed");
                            }
                        }
                    }
                    else
                    {
                        // When the project file is not on disk, the existing item is found by item
                        // path and overwritten. If there is none, the file is added at the project
                        // root.
                        try
                        {
                            EnvDTE.ProjectItem projectItem = _dteHelper.FindItemByItemPath(project, output.ItemPath);
                            if (projectItem != null && projectItem.FileCount == 1 && File.Exists(projectItem.FileNames[1]))
                            {
                                if (_dteHelper.DTE.SourceControl.IsItemUnderSCC(projectItem.FileNames[1]) && !_dteHelper.DTE.SourceControl.IsItemCheckedOut(projectItem.FileNames[1]))
                                {
                                    _dteHelper.DTE.SourceControl.CheckOutItem(projectItem.FileNames[1]);
                                }
                                File.WriteAllBytes(projectItem.FileNames[1], File.ReadAllBytes(filePath));
                            }
                            else
                            {
                                project.ProjectItems.AddFromFileCopy(filePath);
                            }
                        }
                        catch (Exception e)
                        {
                            MessageBox.Show(e.Message, "Updating solution failed");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Copies only files that are marked for copying and that this pass actually produced.
        /// Saved outputs whose file is missing from the run's directory are skipped.
        /// </summary>
        private void CopyCodeToSolution()
        {
            foreach (CodeGeneration codeGeneration in _generatedCode)
            {
                Generator generator = this._settings.FindGeneratorByPath(codeGeneration.GeneratorPath);
                if (generator != null)
                {
                    foreach (Output output in generator.Output)
                    {
                        if (output.ShouldCopy)
                        {
                            // The file is expected in the run's temporary directory under the
                            // Output's file name.
                            string filePath = Path.Combine(codeGeneration.OutputDirectory, output.FileName);
                            if (File.Exists(filePath))
                            {
                                CopyCodeToSolution(filePath, output);
                            }
                        }
                    }
                }
            }
        }
        #region _FrmGenerateCode_ event handlers

        #region toolstrip events

        /// <summary>
        /// Adds the chosen generator to the settings and the grid, then rebuilds the tree. The new
        /// generator shows no outputs until the next generation run.
        /// </summary>
        private void _addNewGeneratorButton_Click(object sender, EventArgs e)
        {
            FrmAddGenerator frmAddGenerator = new FrmAddGenerator();
            frmAddGenerator.Init(this._settings, null, null);
            if (frmAddGenerator.ShowDialog() == DialogResult.OK)
            {
                Generator generator = new Generator(frmAddGenerator.CodeGenerator);
                this._settings.AddGenerator(generator);
                this._codeGeneratorsDataGridView.Rows.Add(this._codeGeneratorsDataGridView_NewRow(generator));
                _generatedCodeTreeView_Setup();
            }
            frmAddGenerator.Dispose();
        }

        /// <summary>
        /// Runs a complete pass again, discarding the previous runs' files first.
        /// </summary>
        private void _generateButton_Click(object sender, EventArgs e)
        {
             _generatedCodeTreeView_GenerateCode();
        }

        #endregion //toolstrip events

        /// <summary>
        /// Settings are saved before the copy step. Copying has to happen before the form closes,
        /// because FormClosing deletes the temporary directories holding the generated files.
        /// </summary>
        private void _okButton_Click(object sender, EventArgs e)
        {
            SaveSettings();
            if (_generatedCode.Count != 0)
            {
                CopyCodeToSolution();
            }
            this.DialogResult = DialogResult.OK;
        }
        #endregion //_FrmGenerateCode_ event handlers

        /// <summary>
        /// Runs on every way of closing (OK, Cancel or Abort), so the temporary directories never
        /// outlive the dialog.
        /// </summary>
        private void FrmGenerateCode_FormClosing(object sender, FormClosingEventArgs e)
        {
            CleanUpGeneratedCode();
        }
    }
}
