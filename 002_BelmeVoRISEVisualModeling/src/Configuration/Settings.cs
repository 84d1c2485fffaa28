/*
 * Loads, queries and writes an XML settings file that lists generators, each holding its outputs.
 * Instantiate reads the file when it exists and hands the root Settings element to the XML
 * constructor. That constructor builds Generator objects and registers each through AddGenerator,
 * which gives every generator a back-reference to this object. Lookups compare paths and project
 * names without regard to case. IsDirty asks each generator, which in turn checks its outputs.
 * Save writes the Settings and Generators elements around each generator's own element and then
 * clears the flag.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using System.IO;

namespace BelmeVo.RISE_Visual_Modeling.Configuration
{
	public class Settings
	{
		private List<BelmeVo.RISE_Visual_Modeling.Configuration.Generator> _generators = new List<Generator>();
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

		public List<Generator> Generators
		{
			get
			{
				return _generators;
			}
		}

		/// <summary>
		/// Returns an empty Settings bound to the path when the path is null, empty or not an
		/// existing file, or when the document has no top-level Settings element. XmlDocument.Load
		/// throws on malformed XML, and that is not caught here.
		/// </summary>
		public static Settings Instantiate(string path)
		{
			if(!string.IsNullOrEmpty(path) && File.Exists(path))
			{
				XmlDocument xmlDoc = new XmlDocument();
				xmlDoc.Load(path);

				foreach (XmlNode xmlNode in xmlDoc.ChildNodes)
				{
					if (string.Compare("Settings", xmlNode.LocalName, true) == 0)
						return new Settings(path, xmlNode);
				}
			}
			return new Settings(path);
		}

		/// <summary>
		/// Derives the settings item name from a model file path; for example, C:\m\Orders.rise
		/// becomes Orders.config.xml. When the path yields no file name, such as a null path, the
		/// fixed name model.config.xml is used.
		/// </summary>
		public static string ModelPathToItemName(string modelPath)
		{
			string itemName = System.IO.Path.GetFileNameWithoutExtension(modelPath);
			if(string.IsNullOrEmpty(itemName))
				return "model.config.xml";
			else
				return itemName + ".config.xml";
		}

		/// <summary>
		/// Initializes a new instance of the Settings class
		/// </summary>
		public Settings(string path)
			: base()
		{
			_path = path;
		}

		/// <summary>
		/// Initializes a new instance of the Settings class
		/// from the settings xml node
		/// </summary>
		public Settings(string path, XmlNode xmlNode)
			: this(path)
		{
			foreach (XmlNode elementNode in xmlNode.ChildNodes)
			{
				if (string.Compare("Generators", elementNode.LocalName, true) == 0)
				{
					foreach (XmlNode generatorNode in elementNode.ChildNodes)
					{
						if (string.Compare("Generator", generatorNode.LocalName, true) == 0)
						{
							// AddGenerator throws when two Generator elements share a path, so
							// such a file fails to load.
							AddGenerator(new Generator(generatorNode));
						}
					}
				}
			}
		}

		/// <summary>
		/// Find generator object by path (source model containing the generator)
		/// </summary>
		/// <param name="path">Path to find</param>
		/// <returns>Generator object</returns>
		public Generator FindGeneratorByPath(string path)
		{
			foreach (Generator generator in this.Generators)
			{
				if (string.Compare(generator.Path, path, true) == 0)
					return generator;
			}
			return null;
		}

		/// <summary>
		/// Collects every output, across all generators, whose project name and ProjectPath both
		/// match without regard to case. The list is empty when none match.
		/// </summary>
		public List<Output> FindOutput(string projectName, string projectPath)
		{
			List<Output> outputFiles = new List<Output>();
			foreach (Generator generator in Generators)
			{
				foreach (Output output in generator.Output)
				{
					if (string.Compare(projectName, output.ProjectName, true) == 0 &&
						string.Compare(projectPath, output.ProjectPath, true) == 0)
						outputFiles.Add(output);
				}
			}
			return outputFiles;
		}

		/// <summary>
		/// Remove Generator 
		/// </summary>
		/// <param name="generator">Generator object to remove</param>
		public void RemoveGenerator(Generator generator)
		{
			Generators.Remove(generator);
			generator.Settings = null;
		}

		/// <summary>
		/// Remove Generator
		/// </summary>
		/// <param name="path">Path to the Generator</param>
		public void RemoveGenerator(string path)
		{
			// When no generator has the path, FindGeneratorByPath yields null and List.Remove
			// finds nothing to remove.
			if (!string.IsNullOrEmpty(path))
				Generators.Remove(FindGeneratorByPath(path));
		}

		/// <summary>
		/// Add new generator object
		/// </summary>
		/// <param name="generator">Generator item to add</param>
		public void AddGenerator(Generator generator)
		{
			// Generator paths act as a case-insensitive unique key within the list.
			if (FindGeneratorByPath(generator.Path) != null)
				throw new Exception("Generator already exists");
		
			Generators.Add(generator);
			generator.Settings = this;
		}

		/// <summary>
		/// Write Settings to file
		/// </summary>
		public void Save()
		{
			// Opens the file at Path for writing, which replaces any existing content.
			XmlTextWriter Writer = new XmlTextWriter(this.Path, Encoding.UTF8);

			Writer.Formatting = Formatting.Indented;

			Writer.WriteStartDocument();
			Writer.WriteStartElement(Definition.Prefix, "Settings", Definition.NS);
			Writer.WriteStartElement(Definition.Prefix, "Generators", Definition.NS);

			foreach (Generator generator in this.Generators)
				generator.Save(Writer);

			// Closes Generators; the next call closes Settings.
			Writer.WriteEndElement();

			Writer.WriteEndElement();
			Writer.WriteEndDocument();

			// Close
			Writer.Flush();
			Writer.Close();

			Dirty = false;
		}

		public bool IsDirty()
		{
			if (Dirty)
				return true;
			foreach (Generator generator in Generators)
			{
				if (generator.IsDirty())
					return true;
			}
			return false;
		}
	}
}
