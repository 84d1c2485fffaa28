using System;
using System.Collections.Generic;
using System.Xml;

namespace BelmeVo.RISE_Visual_Modeling.Configuration
{
	/// <summary>
	/// One model source file, given by Path, and the outputs generated from it. It belongs to at
	/// most one Settings through the Settings back-reference.
	/// </summary>
	public class Generator
	{
		private List<BelmeVo.RISE_Visual_Modeling.Configuration.Output> _output =
			new List<Output>();

		private Settings _settings;
		private string _path;
		private bool _dirty;

		public string Path
		{
			get
			{
				return _path;
			}
			set
			{
				_path = value;
				// Only this setter marks the generator dirty. The constructors assign _path
				// directly, so a new or loaded generator starts clean.
				Dirty = true;
			}
		}

		public bool Dirty
		{
			get
			{
				return _dirty;
			}
			set
			{
				_dirty = value;
			}
		}

		public List<Output> Output
		{
			get
			{
				return _output;
			}
		}

		public Settings Settings
		{
			get
			{
				return _settings;
			}
			set
			{
				_settings = value;
			}
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="path">Path to the source file used for the generator</param>
		public Generator(string path)
		{
			_path = path;
		}

		/// <summary>
		/// Initializes the configuration class from the xml file
		/// </summary>
		public Generator(XmlNode xmlNode)
		{
			// Child names are matched ignoring case. A later Path element overwrites an earlier
			// one, and a repeated output file name makes AddOutput throw.
			foreach (XmlNode elementNode in xmlNode.ChildNodes)
			{
				if (string.Compare("Path", elementNode.LocalName, true) == 0)
				{
					_path = elementNode.InnerText;
				}
				else if (string.Compare("OutputContainer", elementNode.LocalName, true) == 0)
				{
					foreach (XmlNode outputNode in elementNode.ChildNodes)
					{
						if (string.Compare("Output", outputNode.LocalName, true) == 0)
						{
							AddOutput(new Output(outputNode));
						}
					}
				}
			}
		}

		/// <summary>
		/// Find output file by project name and project path
		/// </summary>
		/// <param name="projectName">Name of the project</param>
		/// <param name="projectPath">Path of the source file in the project</param>
		/// <returns>Output file object</returns>
		public Output FindOutputByProjectPath(string projectName, string projectPath)
		{
			// Compares ItemPath, not ProjectPath, together with the project name, both ignoring
			// case. The first match wins.
			foreach (Output output in Output)
			{
				if (string.Compare(output.ProjectName, projectName, true) == 0 &&
					string.Compare(output.ItemPath, projectPath, true) == 0)
					return output;
			}
			return null;
		}

		/// <summary>
		/// Find ouput file object by file name
		/// </summary>
		/// <param name="filename">Path of the file describing the location of the file. The path could be full</param>
		/// <returns>Output file object</returns>
		public Output FindOutputByFileName(string fileName)
		{
			foreach (Output output in Output)
			{
				// The whole FileName string is compared, ignoring case.
				if (string.Compare(output.FileName, fileName, true) == 0)
					return output;
			}
			return null;
		}

		/// <summary>
		/// Clear all ouput files for this generator
		/// </summary>
		public void ClearOutput()
		{
			// Marks the generator dirty so the emptied list is written on the next save.
			this.Output.Clear();
			Dirty = true;
		}

		/// <summary>
		/// Remove output file from the list
		/// </summary>
		/// <param name="Output">Output file object</param>
		public void RemoveOutput(Output output)
		{
			this.Output.Remove(output);
			output.Generator = null;
			Dirty = true;
		}

		/// <summary>
		/// Remove output file from the list
		/// </summary>
		/// <param name="filename">Full path of the output file, which can also be just the file name, if it is not full path, then it will search for just the file name</param>
		public void RemoveOutput(string fileName)
		{
			Output output = FindOutputByFileName(fileName);
			if (output != null)
				RemoveOutput(output);
		}

		/// <summary>
		/// Add new output file to the list
		/// </summary>
		/// <param name="output">Output file object to add</param>
		public Output AddOutput(Output output)
		{
			// File names are unique per generator, ignoring case. A duplicate throws before the
			// list or the back-reference changes.
			if (FindOutputByFileName(output.FileName) != null)
				throw new Exception("Generator output already added");

			this.Output.Add(output);
			output.Generator = this;
			return output;
		}

		/// <summary>
		/// Remove this Generator from its setting container
		/// </summary>
		public void Remove()
		{
			if (this.Settings != null)
				this.Settings.RemoveGenerator(this);
		}

		/// <summary>
		/// Write Object to xml file
		/// </summary>
		/// <param name="writer"></param>
		public void Save(XmlTextWriter writer)
		{
			// Element names must stay in step with those the XML constructor reads: Generator,
			// Path, OutputContainer and Output.
			writer.WriteStartElement(Definition.Prefix, "Generator", Definition.NS);
			writer.WriteElementString(Definition.Prefix, "Path", Definition.NS, Path);
			writer.WriteStartElement(Definition.Prefix, "OutputContainer", Definition.NS);

			foreach (Output output in Output)
				output.Save(writer);

			writer.WriteEndElement();
			writer.WriteEndElement();

			// Clears only the generator's flag. Each output's own flag is not changed here.
			Dirty = false;
		}

		/// <summary>
		/// True if the generator or any of its outputs is dirty.
		/// </summary>
		public bool IsDirty()
		{
			if (Dirty)
				return true;
			foreach (Output output in Output)
			{
				if (output.Dirty)
					return true;
			}
			return false;
		}
	}
}
