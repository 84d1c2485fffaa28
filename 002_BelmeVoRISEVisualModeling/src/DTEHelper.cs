using System;
using EnvDTE;

namespace BelmeVo.RISE_Visual_Modeling
{
  /// <summary>
  /// DTE Helper.
  /// </summary>
  public class DTEHelper
  {
    /// <summary>
    /// DTE.
    /// </summary>
    private DTE _dte = null;
    /// <summary>
    /// DTE.
    /// </summary>
    public DTE DTE
    {
      get { return _dte; }
    }

    /// <summary>
    /// Init.
    /// </summary>
    /// <param name="dte"></param>
    public DTEHelper(DTE dte)
    {
      _dte = dte;
    }

    /// <summary>
    /// Find project.
    /// </summary>
    /// <param name="name"></param>
    /// <returns></returns>
    public Project FindProject(string name)
    {
      if (DTE != null && DTE.Solution != null)
      {
        // The first project whose name matches, ignoring case, wins.
        foreach (Project item in DTE.Solution.Projects)
        {
          if (string.Compare(item.Name, name, true) == 0)
            return item;
        }
      }

      return null;
    }

    /// <summary>
    /// Find the project of a project item.
    /// </summary>
    /// <param name="projectItem"></param>
    /// <returns></returns>
    public Project FindProject(ProjectItem projectItem)
    {
      try
      {
        while (projectItem != null)
        {
          // Climbs through parent items until the collection's parent is a project. Any other
          // parent type yields null.
          if (projectItem.Collection.Parent is ProjectItem)
          {
            projectItem = projectItem.Collection.Parent as ProjectItem;
            continue;
          }

          if (projectItem.Collection.Parent is Project)
          {
            return projectItem.Collection.Parent as Project;
          }

          return null;
        }
      }
      catch (Exception)
      {
      }

      return null;
    }

    /// <summary>
    /// Find item by full name.
    /// </summary>
    /// <param name="projectItem"></param>
    /// <param name="fullName"></param>
    /// <param name="recursive"></param>
    /// <returns></returns>
    public ProjectItem FindItemByFileFullName(ProjectItem projectItem, string fullName, bool recursive)
    {
      foreach (ProjectItem item in projectItem.ProjectItems)
      {
        // Only the first file name is checked here (FileNames is one-based), while the Project
        // overload checks every file name of top-level items.
        if ((item.FileCount > 0) && string.Compare(item.get_FileNames(1), fullName, true) == 0)
          return item;

        if (recursive)
        {
          ProjectItem foundItem = FindItemByFileFullName(item, fullName, recursive);
          if (foundItem != null)
            return foundItem;
        }
      }

      return null;
    }

    /// <summary>
    /// Find project item by full name.
    /// </summary>
    /// <param name="project"></param>
    /// <param name="fullName"></param>
    /// <param name="recursive"></param>
    /// <returns></returns>
    public ProjectItem FindItemByFileFullName(Project project, string fullName, bool recursive)
    {
      foreach (ProjectItem item in project.ProjectItems)
      {
        for (short i = 1; i <= item.FileCount; i++)
        {
          if (string.Compare(fullName, item.get_FileNames(i), true) == 0)
            return item;
        }

        if (recursive)
        {
          ProjectItem foundItem = FindItemByFileFullName(item, fullName, recursive);
          if (foundItem != null)
            return foundItem;
        }
      }

      return null;
    }

    /// <summary>
    /// Find item by file full name.
    /// </summary>
    /// <param name="fullName"></param>
    /// <returns></returns>
    public ProjectItem FindItemByFileFullName(string fullName)
    {
      if (DTE != null && DTE.Solution != null)
      {
        // Uses the solution's own lookup, which searches all projects rather than walking items by
        // hand.
        return DTE.Solution.FindProjectItem(fullName);
      }

      return null;
    }

    /// <summary>
    /// Find item by name.
    /// </summary>
    /// <param name="projectItem"></param>
    /// <param name="name"></param>
    /// <returns></returns>
    public ProjectItem FindItemByName(ProjectItem projectItem, string name)
    {
      if (projectItem != null && projectItem.ProjectItems != null)
      {
        // If the children cannot be enumerated, the lookup returns null instead of throwing.
        try
        {
          foreach (ProjectItem item in projectItem.ProjectItems)
          {
            if (string.Compare(item.Name, name, true) == 0)
            {
              return item;
            }
          }
        }
        catch (Exception)
        {
        }
      }

      return null;
    }

    /// <summary>
    /// Find item by name.
    /// </summary>
    /// <param name="project"></param>
    /// <param name="name"></param>
    /// <returns></returns>
    public ProjectItem FindItemByName(Project project, string name)
    {
      if (project != null)
      {
        foreach (ProjectItem item in project.ProjectItems)
        {
          if (string.Compare(item.Name, name, true) == 0)
          {
            return item;
          }
        }
      }

      return null;
    }

    /// <summary>
    /// Find item by item path.
    /// </summary>
    /// <param name="project"></param>
    /// <param name="itemPath"></param>
    /// <returns></returns>
    public ProjectItem FindItemByItemPath(Project project, string itemPath)
    {
      ProjectItem foundItem = null;
      // The first segment is matched among top-level items and each later one among the previous
      // match's children, ignoring case. Once a level is not found, the result stays null.
      string[] itemNames = itemPath.Split('\\');
      for(int i = 0; i < itemNames.Length; i++)
      {
        if (i == 0)
        {
          foundItem = FindItemByName(project, itemNames[i]);
        }
        else
        {
          if (foundItem != null)
          {
            foundItem = FindItemByName(foundItem, itemNames[i]);
          }
        }
      }
      return foundItem;
    }

    /// <summary>
    /// Item path.
    /// </summary>
    /// <param name="projectItem"></param>
    /// <param name="includeProject"></param>
    /// <returns></returns>
    public string ItemPath(ProjectItem projectItem, bool includeProject)
    {
      string path = null;
      while (projectItem != null)
      {
        // Builds the path from the leaf outwards. File.cs inside Folder gives "Folder\File.cs", or
        // "Proj\Folder\File.cs" with includeProject.
        path = string.IsNullOrEmpty(path) ? projectItem.Name : projectItem.Name+"\\"+path;
        if (projectItem.Collection.Parent is ProjectItem)
        {
          projectItem = projectItem.Collection.Parent as ProjectItem;
          continue;
        }

        if (includeProject && projectItem.Collection.Parent is Project)
        {
          path = string.IsNullOrEmpty(path) ? (projectItem.Collection.Parent as Project).Name : (projectItem.Collection.Parent as Project).Name + "\\" + path;
            }
        // The top-level item has been reached, so the walk stops.
        projectItem = null;
      }
      return path;
    }

    public void AddFile(ProjectItem projectItem, string filePath)
    {
      // Adds a copy of the file to the item's collection, not a link to the original.
      projectItem.ProjectItems.AddFromFileCopy(filePath);
    }
  }
}
