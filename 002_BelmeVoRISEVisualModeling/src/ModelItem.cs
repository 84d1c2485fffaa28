/*
 * Ties a Visual Studio project item to the generator output that produced it. The constructor
 * scans every project in the solution for items whose names end in .rise. For each model it finds
 * the settings item by the name from Settings.ModelPathToItemName, loads those settings and asks
 * each generator for an output that matches this item's project name and path. The first match
 * fills _output, _settings and _modelPath, makes IsModelItem true and stops the search. The Is
 * properties then classify the item by comparing the output's TypeOfCode text to ETypeOfCode
 * names. Any exception during lookup is swallowed, which leaves a non-model item.
 */
using System;
using EnvDTE;
using RISE.Engine;
using BelmeVo.RISE_Visual_Modeling.Configuration;

namespace BelmeVo.RISE_Visual_Modeling
{
	public class ModelItem
	{
		private DTEHelper _dth;
		private ProjectItem _projectItem;
		private string _modelPath;
		private Settings _settings;
		private Output _output;

		#region Get
		/// <summary>
		/// True only after FindOutput has matched an output; nothing in this class resets it
		/// afterwards.
		/// </summary>
		public bool IsModelItem
		{
			get
			{
				return _settings != null && _output != null;
			}
		}

		public ProjectItem ProjectItem
		{
			get
			{
				return _projectItem;
			}
		}

		public Settings Settings
		{
			get
			{
				return _settings;
			}
		}

		public Output Output
		{
			get
			{
				return _output;
			}
		}

		/// <summary>
		/// Uses the back-reference that AddOutput puts on each output.
		/// </summary>
		public Generator Generator
		{
			get
			{
				if (_output == null)
					return null;
				return _output.Generator;
			}
		}

		public string ModelPath
		{
			get
			{
				return _modelPath;
			}
		}

		/// <summary>
		/// Determine if this item is an incremental SQL script
		/// </summary>
		public bool IsIncrementalSQL
		{
			get
			{
				if (_output == null || _output.FileProperties == null)
					return false;
				// Matches on the enum member's name without regard to case, so a stored value of
				// scriptsql_incremental also counts. A missing output or FileProperties gives
				// false here and in the sibling properties.
				return string.Compare(_output.FileProperties.TypeOfCode, ETypeOfCode.ScriptSQL_Incremental.ToString(), true) == 0;
			}
		}

		/// <summary>
		/// Determine if this item is a non-incremental SQL script
		/// </summary>
		public bool IsNonIncrementalSQL
		{
			get
			{
				if (_output == null || _output.FileProperties == null)
					return false;
				return string.Compare(_output.FileProperties.TypeOfCode, ETypeOfCode.ScriptSQL_NonIncremental.ToString(), true) == 0;
			}
		}

		public bool IsApplicationSource
		{
			get
			{
				if (_output == null || _output.FileProperties == null)
					return false;
				return string.Compare(_output.FileProperties.TypeOfCode, ETypeOfCode.ApplicationSource.ToString(), true) == 0;
			}
		}

		public bool IsConfiguration
		{
			get
			{
				if (_output == null || _output.FileProperties == null)
					return false;
				return string.Compare(_output.FileProperties.TypeOfCode, ETypeOfCode.ConfigurationData.ToString(), true) == 0;
			}
		}

		public bool IsCustom
		{
			get
			{
				if (_output == null || _output.FileProperties == null)
					return false;
				return string.Compare(_output.FileProperties.TypeOfCode, ETypeOfCode.CustomCode.ToString(), true) == 0;
			}
		}
		#endregion

		#region Instantiation
		/// <summary>
		/// Create ModelItem object for the ProjectItem
		/// </summary>
		/// <param name="dte">Environment</param>
		/// <param name="itemFullPath">Path of the item to find</param>
		/// <returns>Model Item object, if not model then returns empty item</returns>
		public static ModelItem Instantiate(DTE dte, string itemFullPath)
		{
			// Returns null both when no item has that full path and when the lookup throws.
			try
			{
				DTEHelper dth = new DTEHelper(dte);
				ProjectItem projectItem = dth.FindItemByFileFullName(itemFullPath);
				if (projectItem != null)
				{
					// Instantiate
					return new ModelItem(projectItem);
				}
			}
			catch (Exception)
			{
				// Fail silently
			}
			return null;
		}

		/// <summary>
		/// With a null item or DTE nothing is set, so the result is not a model item.
		/// </summary>
		public ModelItem(ProjectItem projectItem)
		{
			if (projectItem != null && projectItem.DTE != null)
			{
				_projectItem = projectItem;
				_dth = new DTEHelper(projectItem.DTE);
				FindRISESettings();
			}
		}
		#endregion

		#region Settings
		/// <summary>
		/// Reads the settings file from disk on every call, and the first generator with a matching
		/// output wins. The return value reports IsModelItem even when the project or item could
		/// not be resolved.
		/// </summary>
		private bool FindOutput(string settingsPath)
		{
			Settings settings = Settings.Instantiate(settingsPath);
			Project project = _dth.FindProject(ProjectItem);
			if (project != null && ProjectItem != null)
			{
				foreach (Generator generator in settings.Generators)
				{
					Output output = generator.FindOutputByProjectPath(project.Name, _dth.ItemPath(ProjectItem, false));
					if (output != null)
					{
						_output = output;
						_settings = settings;
						break;
					}
				}
			}
			return IsModelItem;
		}
		#endregion

		#region FindRISE
		/// <summary>
		/// Checks only the direct children of one item and takes single-file children whose names
		/// end in .rise. The settings item is looked up under the model item when it has a child
		/// collection, otherwise in the model's project.
		/// </summary>
		private void FindRISESettings(ProjectItem projectItem)
		{
			if (projectItem != null && projectItem.ProjectItems != null && !IsModelItem)
			{
				foreach (ProjectItem pi in projectItem.ProjectItems)
				{
					if (pi.Name != null && pi.FileCount == 1 && pi.Name.ToLower().EndsWith(".rise"))
					{
						ProjectItem configItem = pi.ProjectItems != null ?
							_dth.FindItemByName(pi, Settings.ModelPathToItemName(pi.get_FileNames(1))) :
							_dth.FindItemByName(_dth.FindProject(pi), Settings.ModelPathToItemName(pi.get_FileNames(1)));

						if (configItem != null && configItem.FileCount == 1 && FindOutput(configItem.get_FileNames(1)))
						{
							_modelPath = pi.get_FileNames(1);
							break;
						}
					}
				}
			}
		}

		private void FindRISESettings(Project project)
		{
			if (project != null && project.ProjectItems != null && !IsModelItem)
			{
				foreach (ProjectItem projectItem in project.ProjectItems)
				{
					if (projectItem.Name != null && projectItem.Name.ToLower().EndsWith(".rise"))
					{
						ProjectItem configItem = projectItem.ProjectItems != null ?
							_dth.FindItemByName(projectItem, Settings.ModelPathToItemName(projectItem.get_FileNames(1))) :
							_dth.FindItemByName(_dth.FindProject(projectItem), Settings.ModelPathToItemName(projectItem.get_FileNames(1)));

						if (configItem != null && configItem.FileCount == 1 && FindOutput(configItem.get_FileNames(1)))
						{
							_modelPath = projectItem.get_FileNames(1);
							break;
						}
					}
					// Descends one level into each top-level item; items nested deeper are not
					// examined.
					FindRISESettings(projectItem);
					if (IsModelItem)
						break;
				}
			}
		}

		private void FindRISESettings()
		{
			// Find the generator for this item
			try
			{
				if (_dth != null && _dth.DTE != null && _dth.DTE.Solution != null)
				{
					// Every project is visited, but after a match each overload returns at once
					// through its IsModelItem guard.
					foreach (Project project in _dth.DTE.Solution.Projects)
					{
						FindRISESettings(project);
					}
				}
			}
			catch (Exception)
			{
				// Fail silently
			}
		}
		#endregion
	}
}
