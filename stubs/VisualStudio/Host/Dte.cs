// Stand-in for Visual Studio's automation objects (EnvDTE) over a folder, which can't run here: the
// folder is the solution, each subfolder holding a .csproj is a project, and the files and folders
// below it are its items. A file that depends on another (X.Designer.cs under X.cs, a model's
// settings under the model) is recorded in the .csproj as DependentUpon, as Visual Studio keeps it.
// Nothing is under source control. Members that the package never calls throw
// NotImplementedException.
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using EnvDTE;

namespace VisualStudio
{
    /// <summary>
    /// The environment: the solution, the selection, and a source control that holds nothing.
    /// </summary>
    public class Dte : DTE, SourceControl
    {
        private SolutionFolder _solution;
        private Selection _selection;

        public Dte(string solutionFolder)
        {
            _solution = new SolutionFolder(this, solutionFolder);
        }

        /// <summary>
        /// Selects one item of the solution, as a click in Solution Explorer does.
        /// </summary>
        public void Select(ProjectItem item)
        {
            _selection = new Selection(this, item);
        }

        public string Name { get { throw new NotImplementedException(); } }
        public string FileName { get { throw new NotImplementedException(); } }
        public string Version { get { throw new NotImplementedException(); } }
        public object CommandBars { get { throw new NotImplementedException(); } }
        public Windows Windows { get { throw new NotImplementedException(); } }
        public Events Events { get { throw new NotImplementedException(); } }
        public AddIns AddIns { get { throw new NotImplementedException(); } }
        public Window MainWindow { get { throw new NotImplementedException(); } }
        public Window ActiveWindow { get { throw new NotImplementedException(); } }
        public vsDisplay DisplayMode { get { throw new NotImplementedException(); } set { throw new NotImplementedException(); } }
        public Solution Solution { get { return _solution; } }
        public Commands Commands { get { throw new NotImplementedException(); } }
        public Properties get_Properties(string Category, string Page) { throw new NotImplementedException(); }
        public SelectedItems SelectedItems { get { return _selection; } }
        public string CommandLineArguments { get { throw new NotImplementedException(); } }
        public bool get_IsOpenFile(string ViewKind, string FileName) { throw new NotImplementedException(); }
        public DTE DTE { get { return this; } }
        public int LocaleID { get { throw new NotImplementedException(); } }
        public WindowConfigurations WindowConfigurations { get { throw new NotImplementedException(); } }
        public Documents Documents { get { throw new NotImplementedException(); } }
        public Document ActiveDocument { get { throw new NotImplementedException(); } }
        public Globals Globals { get { throw new NotImplementedException(); } }
        public StatusBar StatusBar { get { throw new NotImplementedException(); } }
        public string FullName { get { throw new NotImplementedException(); } }
        public bool UserControl { get { throw new NotImplementedException(); } set { throw new NotImplementedException(); } }
        public ObjectExtenders ObjectExtenders { get { throw new NotImplementedException(); } }
        public Find Find { get { throw new NotImplementedException(); } }
        public vsIDEMode Mode { get { throw new NotImplementedException(); } }
        public ItemOperations ItemOperations { get { throw new NotImplementedException(); } }
        public UndoContext UndoContext { get { throw new NotImplementedException(); } }
        public Macros Macros { get { throw new NotImplementedException(); } }
        public object ActiveSolutionProjects { get { throw new NotImplementedException(); } }
        public DTE MacrosIDE { get { throw new NotImplementedException(); } }
        public string RegistryRoot { get { throw new NotImplementedException(); } }
        public DTE Application { get { throw new NotImplementedException(); } }
        public ContextAttributes ContextAttributes { get { throw new NotImplementedException(); } }
        public SourceControl SourceControl { get { return this; } }
        public bool SuppressUI { get { throw new NotImplementedException(); } set { throw new NotImplementedException(); } }
        public Debugger Debugger { get { throw new NotImplementedException(); } }
        public string Edition { get { throw new NotImplementedException(); } }
        public void Quit() { throw new NotImplementedException(); }
        public object GetObject(string Name) { throw new NotImplementedException(); }
        public Window OpenFile(string ViewKind, string FileName) { throw new NotImplementedException(); }
        public void ExecuteCommand(string CommandName, string CommandArgs) { throw new NotImplementedException(); }
        public wizardResult LaunchWizard(string VSZFile, ref object[] ContextParams) { throw new NotImplementedException(); }
        public string SatelliteDllPath(string Path, string Name) { throw new NotImplementedException(); }
        public DTE Parent { get { return this; } }
        /// <summary>
        /// Every item reads as not under source control and not checked out, whatever its name.
        /// Visual Studio asks the bound source control provider.
        /// </summary>
        public bool IsItemUnderSCC(string ItemName) { return false; }
        public bool IsItemCheckedOut(string ItemName) { return false; }
        public bool CheckOutItem(string ItemName) { throw new NotImplementedException(); }
        public bool CheckOutItems(ref object[] ItemNames) { throw new NotImplementedException(); }
        public void ExcludeItem(string ProjectFile, string ItemName) { throw new NotImplementedException(); }
        public void ExcludeItems(string ProjectFile, ref object[] ItemNames) { throw new NotImplementedException(); }
    }

    /// <summary>
    /// The solution over a folder: each subfolder holding a .csproj is a project.
    /// </summary>
    public class SolutionFolder : Solution, Projects
    {
        private Dte _dte;
        private string _folder;

        public SolutionFolder(Dte dte, string folder)
        {
            _dte = dte;
            _folder = Path.GetFullPath(folder);
        }

        private List<Project> ProjectList
        {
            get
            {
                List<Project> projects = new List<Project>();
                string[] folders = Directory.GetDirectories(_folder);
                // Projects are found as the subfolders that hold a .csproj, sorted by name, and
                // only the first .csproj of each folder counts. The list is rebuilt on every
                // access. Visual Studio lists the projects named in the .sln file.
                Array.Sort(folders, StringComparer.OrdinalIgnoreCase);
                foreach (string folder in folders)
                {
                    string[] projectFiles = Directory.GetFiles(folder, "*.csproj");
                    if (projectFiles.Length > 0)
                        projects.Add(new FolderProject(_dte, projectFiles[0]));
                }
                return projects;
            }
        }

        private static ProjectItem FindProjectItem(ProjectItems items, string fileName)
        {
            foreach (ProjectItem item in items)
            {
                if (string.Compare(item.get_FileNames(1), fileName, true) == 0)
                    return item;
                ProjectItem found = FindProjectItem(item.ProjectItems, fileName);
                if (found != null)
                    return found;
            }
            return null;
        }

        public DTE DTE { get { return _dte; } }
        public DTE Parent { get { return _dte; } }
        public int Count { get { return ProjectList.Count; } }
        /// <summary>
        /// The name is formed from the folder's name whether or not such a file exists. Visual
        /// Studio gives the path of the solution file it opened.
        /// </summary>
        public string FileName { get { return Path.Combine(_folder, Path.GetFileName(_folder) + ".sln"); } }
        public Properties Properties { get { throw new NotImplementedException(); } }
        public bool IsDirty { get { throw new NotImplementedException(); } set { throw new NotImplementedException(); } }
        public string get_TemplatePath(string ProjectType) { throw new NotImplementedException(); }
        public string FullName { get { throw new NotImplementedException(); } }
        public bool Saved { get { throw new NotImplementedException(); } set { throw new NotImplementedException(); } }
        public Globals Globals { get { throw new NotImplementedException(); } }
        public AddIns AddIns { get { throw new NotImplementedException(); } }
        public object get_Extender(string ExtenderName) { throw new NotImplementedException(); }
        public object ExtenderNames { get { throw new NotImplementedException(); } }
        public string ExtenderCATID { get { throw new NotImplementedException(); } }
        public bool IsOpen { get { throw new NotImplementedException(); } }
        public SolutionBuild SolutionBuild { get { throw new NotImplementedException(); } }
        public Projects Projects { get { return this; } }
        /// <summary>
        /// Only a number counting from 1 is accepted here, and a project name as index fails the
        /// cast. Visual Studio's Projects.Item also takes a project's name.
        /// </summary>
        public Project Item(object index) { return ProjectList[(int)index - 1]; }
        public System.Collections.IEnumerator GetEnumerator() { return ProjectList.GetEnumerator(); }
        public void SaveAs(string FileName) { throw new NotImplementedException(); }
        public Project AddFromTemplate(string FileName, string Destination, string ProjectName, bool Exclusive) { throw new NotImplementedException(); }
        public Project AddFromFile(string FileName, bool Exclusive) { throw new NotImplementedException(); }
        public void Open(string FileName) { throw new NotImplementedException(); }
        public void Close(bool SaveFirst) { throw new NotImplementedException(); }
        public void Remove(Project proj) { throw new NotImplementedException(); }
        public void Create(string Destination, string Name) { throw new NotImplementedException(); }
        public ProjectItem FindProjectItem(string FileName)
        {
            string fullName = Path.GetFullPath(FileName);
            foreach (Project project in ProjectList)
            {
                ProjectItem found = FindProjectItem(project.ProjectItems, fullName);
                if (found != null)
                    return found;
            }
            return null;
        }
        public string ProjectItemsTemplatePath(string ProjectKind) { throw new NotImplementedException(); }
        public string Kind { get { throw new NotImplementedException(); } }
    }

    /// <summary>
    /// A project: the folder of its .csproj, whose files and folders are its items.
    /// </summary>
    public class FolderProject : Project
    {
        private Dte _dte;
        private string _fileName;

        public FolderProject(Dte dte, string fileName)
        {
            _dte = dte;
            _fileName = fileName;
        }

        /// <summary>
        /// The files that depend on another file, as the project file records them: full path to
        /// the name of the parent file beside it.
        /// </summary>
        public Dictionary<string, string> DependentFiles
        {
            get
            {
                Dictionary<string, string> dependentFiles = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.Load(_fileName);
                foreach (XmlElement dependentUpon in xmlDoc.GetElementsByTagName("DependentUpon"))
                {
                    string include = ((XmlElement)dependentUpon.ParentNode).GetAttribute("Include").Replace('\\', Path.DirectorySeparatorChar);
                    dependentFiles[Path.Combine(Path.GetDirectoryName(_fileName), include)] = dependentUpon.InnerText;
                }
                return dependentFiles;
            }
        }

        /// <summary>
        /// Records in the project file that a file depends on its parent, as Visual Studio does.
        /// </summary>
        public void AddDependentFile(string filePath, string parentName)
        {
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.Load(_fileName);
            XmlElement itemGroup = xmlDoc.CreateElement("ItemGroup", xmlDoc.DocumentElement.NamespaceURI);
            XmlElement item = xmlDoc.CreateElement("None", xmlDoc.DocumentElement.NamespaceURI);
            item.SetAttribute("Include", filePath.Substring(Path.GetDirectoryName(_fileName).Length + 1).Replace(Path.DirectorySeparatorChar, '\\'));
            item.AppendChild(xmlDoc.CreateElement("DependentUpon", xmlDoc.DocumentElement.NamespaceURI)).InnerText = parentName;
            itemGroup.AppendChild(item);
            xmlDoc.DocumentElement.AppendChild(itemGroup);
            xmlDoc.Save(_fileName);
        }

        public string Name { get { return Path.GetFileNameWithoutExtension(_fileName); } set { throw new NotImplementedException(); } }
        public string FileName { get { return _fileName; } }
        public bool IsDirty { get { throw new NotImplementedException(); } set { throw new NotImplementedException(); } }
        public Projects Collection { get { throw new NotImplementedException(); } }
        public DTE DTE { get { return _dte; } }
        public string Kind { get { throw new NotImplementedException(); } }
        public ProjectItems ProjectItems { get { return new FolderItems(this, this, Path.GetDirectoryName(_fileName), null); } }
        public Properties Properties { get { throw new NotImplementedException(); } }
        public string UniqueName { get { throw new NotImplementedException(); } }
        public object Object { get { throw new NotImplementedException(); } }
        public object get_Extender(string ExtenderName) { throw new NotImplementedException(); }
        public object ExtenderNames { get { throw new NotImplementedException(); } }
        public string ExtenderCATID { get { throw new NotImplementedException(); } }
        public string FullName { get { return _fileName; } }
        public bool Saved { get { throw new NotImplementedException(); } set { throw new NotImplementedException(); } }
        public ConfigurationManager ConfigurationManager { get { throw new NotImplementedException(); } }
        public Globals Globals { get { throw new NotImplementedException(); } }
        public ProjectItem ParentProjectItem { get { throw new NotImplementedException(); } }
        public CodeModel CodeModel { get { throw new NotImplementedException(); } }
        public void SaveAs(string NewFileName) { throw new NotImplementedException(); }
        public void Save(string FileName) { throw new NotImplementedException(); }
        public void Delete() { throw new NotImplementedException(); }
    }

    /// <summary>
    /// A file or folder of a project; a folder item's FileNames[1] is its directory.
    /// </summary>
    public class FolderItem : ProjectItem
    {
        private FolderItems _collection;
        private string _path;

        public FolderItem(FolderItems collection, string path)
        {
            _collection = collection;
            _path = path;
        }

        public bool IsDirty { get { throw new NotImplementedException(); } set { throw new NotImplementedException(); } }
        /// <summary>
        /// The index is ignored, and every value gives the full path. In Visual Studio the index
        /// counts from 1 up to FileCount.
        /// </summary>
        public string get_FileNames(short index) { return _path; }
        public short FileCount { get { return 1; } }
        public string Name { get { return Path.GetFileName(_path); } set { throw new NotImplementedException(); } }
        public ProjectItems Collection { get { return _collection; } }
        public Properties Properties { get { throw new NotImplementedException(); } }
        public DTE DTE { get { return _collection.DTE; } }
        public string Kind { get { throw new NotImplementedException(); } }
        public ProjectItems ProjectItems { get { return Directory.Exists(_path) ? new FolderItems(this, (FolderProject)ContainingProject, _path, null) : new FolderItems(this, (FolderProject)ContainingProject, Path.GetDirectoryName(_path), Name); } }
        public bool get_IsOpen(string ViewKind) { throw new NotImplementedException(); }
        public object Object { get { throw new NotImplementedException(); } }
        public object get_Extender(string ExtenderName) { throw new NotImplementedException(); }
        public object ExtenderNames { get { throw new NotImplementedException(); } }
        public string ExtenderCATID { get { throw new NotImplementedException(); } }
        public bool Saved { get { throw new NotImplementedException(); } set { throw new NotImplementedException(); } }
        public ConfigurationManager ConfigurationManager { get { throw new NotImplementedException(); } }
        public FileCodeModel FileCodeModel { get { throw new NotImplementedException(); } }
        /// <summary>
        /// Always null, as if no item were ever open in an editor. Visual Studio gives the document
        /// of an open item.
        /// </summary>
        public Document Document { get { return null; } }
        public Project SubProject { get { throw new NotImplementedException(); } }
        public Project ContainingProject { get { return _collection.ContainingProject; } }
        public bool SaveAs(string NewFileName) { throw new NotImplementedException(); }
        public Window Open(string ViewKind) { throw new NotImplementedException(); }
        public void Remove() { throw new NotImplementedException(); }
        public void ExpandView() { throw new NotImplementedException(); }
        public void Save(string FileName) { throw new NotImplementedException(); }
        public void Delete() { throw new NotImplementedException(); }
    }

    /// <summary>
    /// The items of a project, a folder or a file.
    /// </summary>
    public class FolderItems : ProjectItems
    {
        private object _parent;
        private FolderProject _project;
        private string _directory;
        private string _parentFileName;

        /// <summary>
        /// The items of a project or folder (parentFileName null), or the files that depend on
        /// the file parentFileName.
        /// </summary>
        public FolderItems(object parent, FolderProject project, string directory, string parentFileName)
        {
            _parent = parent;
            _project = project;
            _directory = directory;
            _parentFileName = parentFileName;
        }

        private List<ProjectItem> ItemList
        {
            get
            {
                List<ProjectItem> items = new List<ProjectItem>();
                Dictionary<string, string> dependentFiles = _project.DependentFiles;
                if (_parentFileName == null)
                {
                    string[] folders = Directory.GetDirectories(_directory);
                    Array.Sort(folders, StringComparer.OrdinalIgnoreCase);
                    foreach (string folder in folders)
                    {
                        // Items come from the disk, not from the project file's Include entries as
                        // in Visual Studio. Every file is shown except the .csproj itself and
                        // files that depend on another file. Folders whose names start with a dot,
                        // and bin and obj directly under the project, are left out.
                        if (!Path.GetFileName(folder).StartsWith(".") && !(_parent is Project && (Path.GetFileName(folder) == "bin" || Path.GetFileName(folder) == "obj")))
                            items.Add(new FolderItem(this, folder));
                    }
                }
                string[] files = Directory.GetFiles(_directory);
                Array.Sort(files, StringComparer.OrdinalIgnoreCase);
                foreach (string file in files)
                {
                    string parentFileName;
                    if (!dependentFiles.TryGetValue(file, out parentFileName))
                        parentFileName = null;
                    if (string.Compare(file, _project.FileName, true) != 0 && string.Compare(parentFileName, _parentFileName, true) == 0)
                        items.Add(new FolderItem(this, file));
                }
                return items;
            }
        }

        public object Parent { get { return _parent; } }
        public int Count { get { return ItemList.Count; } }
        public DTE DTE { get { return _project.DTE; } }
        public string Kind { get { throw new NotImplementedException(); } }
        public Project ContainingProject { get { return _project; } }
        /// <summary>
        /// Only a number counting from 1 is accepted. Visual Studio's ProjectItems.Item also takes
        /// an item's name.
        /// </summary>
        public ProjectItem Item(object index) { return ItemList[(int)index - 1]; }
        public System.Collections.IEnumerator GetEnumerator() { return ItemList.GetEnumerator(); }
        public ProjectItem AddFromFile(string FileName) { throw new NotImplementedException(); }
        public ProjectItem AddFromTemplate(string FileName, string Name) { throw new NotImplementedException(); }
        public ProjectItem AddFromDirectory(string Directory) { throw new NotImplementedException(); }
        public ProjectItem AddFolder(string Name, string Kind) { throw new NotImplementedException(); }
        /// <summary>
        /// Copies the file here and adds it. Added under a file, it depends on that file; added
        /// beside X.cs, X.Designer.cs depends on X.cs.
        /// </summary>
        public ProjectItem AddFromFileCopy(string FilePath)
        {
            string destPath = Path.Combine(_directory, Path.GetFileName(FilePath));
            File.Copy(FilePath, destPath, true);
            string parentFileName = _parentFileName;
            string designerParent = destPath.EndsWith(".Designer.cs", StringComparison.OrdinalIgnoreCase) ? destPath.Substring(0, destPath.Length - ".Designer.cs".Length) + ".cs" : null;
            if (parentFileName == null && designerParent != null && File.Exists(designerParent))
                parentFileName = Path.GetFileName(designerParent);
            if (parentFileName != null)
                _project.AddDependentFile(destPath, parentFileName);
            return new FolderItem(this, destPath);
        }
    }

    /// <summary>
    /// The one selected item.
    /// </summary>
    public class Selection : SelectedItems, SelectedItem
    {
        private Dte _dte;
        private ProjectItem _projectItem;

        public Selection(Dte dte, ProjectItem projectItem)
        {
            _dte = dte;
            _projectItem = projectItem;
        }

        /// <summary>
        /// Count is fixed at 1 and any index gives the same single item. In Visual Studio, Count
        /// follows how many items are selected.
        /// </summary>
        public int Count { get { return 1; } }
        public DTE Parent { get { throw new NotImplementedException(); } }
        public DTE DTE { get { return _dte; } }
        public bool MultiSelect { get { throw new NotImplementedException(); } }
        public SelectionContainer SelectionContainer { get { throw new NotImplementedException(); } }
        public SelectedItem Item(object index) { return this; }
        public System.Collections.IEnumerator GetEnumerator() { throw new NotImplementedException(); }
        public SelectedItems Collection { get { throw new NotImplementedException(); } }
        public Project Project { get { throw new NotImplementedException(); } }
        public ProjectItem ProjectItem { get { return _projectItem; } }
        public string Name { get { return _projectItem.Name; } }
        public short InfoCount { get { throw new NotImplementedException(); } }
        public object get_Info(short index) { throw new NotImplementedException(); }
    }
}
