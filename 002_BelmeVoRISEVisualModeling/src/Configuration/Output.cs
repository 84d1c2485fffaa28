/*
 * Holds the settings for one generated code file: its name, optional parent file, target project
 * name and path, an optional connection string and file properties. Each setting setter marks the
 * object dirty. An instance is built from a file name and parent, from engine file properties, or
 * from an XML node in the form Save writes. The first two start dirty, with both project fields
 * set to a placeholder text; the XML path reads values straight into fields and starts clean.
 * ShouldCopy, ImageKey and ToolTipText derive display state from the project fields, and Remove
 * hands the instance back to its Generator when one is set.
 */
using System.IO;

using RISE.Engine;

namespace BelmeVo.RISE_Visual_Modeling.Configuration
{
    public class Output
    {
        #region Class Constants

        /// <summary>
        /// Placeholder stored in both ProjectName and ProjectPath of a top-level output until it is
        /// given a project; ShouldCopy compares against it ignoring case.
        /// </summary>
        private const string _doNotCopyText = "This code file will not be added to the solution";
        /// <summary>
        /// Placeholder stored in both project fields of an output that has a parent file, in place
        /// of the do-not-copy text.
        /// </summary>
        private const string _subItemText = "This code file will be copied along with its parent";

        #endregion Class Constants

        #region Class Member Variables

        /// <summary>
        /// Owning generator, assigned from outside and null until then; used by Remove and for the
        /// generator name in the tooltip.
        /// </summary>
        Generator _generator;

        #region Setting Attributes

        string _fileName;
        string _parentFileName;
        string _projectName;
        string _projectPath;
        string _connectionString;

        #endregion Setting Attributes

        FileProperties _fileProperties;

        /// <summary>
        /// Set by every setting setter and by the first two constructors, cleared after loading
        /// from XML and after Save; the FileProperties and Generator setters leave it unchanged.
        /// </summary>
        bool _dirty;

        #endregion Class Member Variables

        #region Implementation

        #region Public Properties

        public string FileName
        {
            get { return _fileName; }
            set
            {
                _fileName = value;
                this.Dirty = true;
            }
        }

        public string ParentFileName
        {
            get { return _parentFileName; }
            set
            {
                _parentFileName = value;
                this.Dirty = true;
            }
        }

        public string ProjectName
        {
            get { return _projectName; }
            set
            {
                _projectName = value;
                this.Dirty = true;
            }
        }

        public string ProjectPath
        {
            get { return _projectPath; }
            set
            {
                _projectPath = value;
                this.Dirty = true;
            }
        }

        /// <summary>
        /// A connection string to the database the code file can be run on.
        /// If no connection string is specified if can always be specified later
        /// </summary>
        public string ConnectionString
        {
            get { return _connectionString; }
            set
            {
                _connectionString = value;
                this.Dirty = true;
            }
        }

        public FileProperties FileProperties
        {
            get { return _fileProperties; }
            set { _fileProperties = value; }
        }

        #endregion Public Properties

        #region Protected/Private Properties

        /// <summary>
        /// Joins project path, parent file name and file name with backslashes, leaving out an
        /// empty project path or parent; for example ProjectPath "Db", ParentFileName "Main.sql"
        /// and FileName "A.sql" give "Db\Main.sql\A.sql", and with neither path nor parent the
        /// result is just "A.sql".
        /// </summary>
        public string ItemPath
        {
            get
            {
                if (!string.IsNullOrEmpty(this.ProjectPath))
                {
                    return this.ProjectPath + "\\" + (string.IsNullOrEmpty(this.ParentFileName)?"":this.ParentFileName + "\\") + this.FileName;
                }
                else
                {
                    return (string.IsNullOrEmpty(this.ParentFileName)?"":this.ParentFileName + "\\") + this.FileName;
                }
            }
        }
        public bool Dirty
        {
            get { return _dirty; }
            set { _dirty = value; }
        }
        public Generator Generator
        {
            get { return _generator; }
            set { _generator = value; }
        }

        #endregion Protected/Private Properties

        public static string DoNotCopyText
        { 
            get { return Output._doNotCopyText; }
        }

        /// <summary>
        /// False only when both ProjectName and ProjectPath equal the do-not-copy text ignoring
        /// case; if either differs, including the sub-item text or null, the file counts as copied.
        /// </summary>
        public bool ShouldCopy
        { 
            get
            {
                return (string.Compare(this.ProjectName, Output.DoNotCopyText, true) !=0 ||
                        string.Compare(this.ProjectPath, Output.DoNotCopyText, true) !=0);
            }
        }

        public string ImageKey
        { 
            get
            {
                // A file with a parent gets the plain icon whatever its project fields hold;
                // otherwise the icon warns when the file is not copied.
                if (!string.IsNullOrEmpty(this.ParentFileName))
                    return "code.png";
                if (!this.ShouldCopy)
                    return "code_warning.png";
                else
                    return "code_ok.png";
            }
        }

        #region Constructor/Destructor

        public Output(string fileName, string parentName)
        {
			// Fields are written directly so both project values get the same placeholder: the
			// do-not-copy text for a top-level file, the sub-item text when a parent name is
			// given.
			_projectPath = _projectName = string.IsNullOrEmpty(parentName)?_doNotCopyText:_subItemText;
            this.ParentFileName = parentName;
            this.FileName = fileName;
            this.Dirty = true;
        }

        public Output(CFileProperties fileProperties)
        {
			// Same placeholder choice as the other constructor, keyed on the parent from the
			// engine file properties, which are also wrapped in a new FileProperties.
			_projectPath = _projectName = string.IsNullOrEmpty(fileProperties.Parent)?_doNotCopyText:_subItemText;
            this.FileName = fileProperties.Name;
            this.FileProperties = new FileProperties(fileProperties);
            this.ParentFileName = fileProperties.Parent;
            this.Dirty = true;
        }

        /// <summary>
        /// Child element names are matched ignoring case and unknown children are skipped; fields
        /// without an element stay null, so a node lacking project elements yields an output whose
        /// ShouldCopy is true.
        /// </summary>
        public Output(System.Xml.XmlNode xmlNode)
        {
            foreach (System.Xml.XmlNode xnode in xmlNode.ChildNodes)
            {
                if (string.Compare("FileName", xnode.LocalName, true) == 0)
                {
                    _fileName = xnode.InnerText;
                }
                else if (string.Compare("ParentFileName", xnode.LocalName, true) == 0)
                {
                    _parentFileName = xnode.InnerText;
                }
                else if (string.Compare("ProjectName", xnode.LocalName, true) == 0)
                {
                    _projectName = xnode.InnerText;
                }
                else if (string.Compare("ProjectPath", xnode.LocalName, true) == 0)
                {
                    _projectPath = xnode.InnerText;
                }
                else if (string.Compare("ConnectionString", xnode.LocalName, true) == 0)
                {
                    _connectionString = xnode.InnerText;
                }
                else if (string.Compare("FileProperties", xnode.LocalName, true) == 0)
                {
                    this.FileProperties = new FileProperties(xnode);
                }
            }
            // The values just read are what is stored, so the object starts clean; assigning
            // fields rather than setters avoids marking it dirty while loading.
            this.Dirty = false;
        }
        #endregion Constructor/Destructor

        #region Public Methods

        /// <summary>
        /// Does nothing when no Generator is set.
        /// </summary>
        public void Remove()
        {
            if (this.Generator != null)
            {
                this.Generator.RemoveOutput(this);
            }
        }
        /// <summary>
        /// Writes an Output element in the Definition namespace with the four settings always
        /// present, the connection string only when non-empty and the file properties only when
        /// set; the child names are the ones the XML constructor reads back. Clears Dirty
        /// afterwards.
        /// </summary>
        public void Save(System.Xml.XmlTextWriter writer)
        {
            writer.WriteStartElement(Definition.Prefix, "Output", Definition.NS);
            writer.WriteElementString(Definition.Prefix, "FileName", Definition.NS, this.FileName);
            writer.WriteElementString(Definition.Prefix, "ParentFileName", Definition.NS, this.ParentFileName);
            writer.WriteElementString(Definition.Prefix, "ProjectName", Definition.NS, this.ProjectName);
            writer.WriteElementString(Definition.Prefix, "ProjectPath", Definition.NS, this.ProjectPath);
            if (!string.IsNullOrEmpty(this.ConnectionString))
            {
                writer.WriteElementString(Definition.Prefix, "ConnectionString", Definition.NS, this.ConnectionString);
            }
            if (this.FileProperties != null)
            {
                this.FileProperties.Save(writer);
            }
            writer.WriteEndElement();
            this.Dirty = false;
        }

        /// <summary>
        /// For copied files lists the generator file name, code file, project and project path on
        /// separate lines; otherwise explains how to add the code, naming the parent node when
        /// there is one.
        /// </summary>
        public string ToolTipText()
        {
            if (this.ShouldCopy)
            {
                return "Code Generator: " + (this.Generator != null ? System.IO.Path.GetFileName(this.Generator.Path) : "Unknown Code Generator") +
                       "\r\nCode File: " + (this.FileName ?? "") +
                       "\r\nProject: " + (this.ProjectName ?? "") +
                       "\r\nProject Path: " + (this.ProjectPath ?? "");
            }
            return Output.DoNotCopyText + 
            "\r\nTo add this code to your solution, drag the" + (!string.IsNullOrEmpty(this.ParentFileName) ? " \"" + this.ParentFileName + "\" "	 : " ")
                        + "node to the desired project/folder in the Projects and Folders' tree on the right.";
        }
        public bool IsDirty()
        {
            return this.Dirty;
        }
        #endregion Public Methods
        #endregion Implementation
    }
}
