using System;
using System.IO;

namespace BelmeVo.RISE_Visual_Modeling
{
  /// <summary>
  /// Globals.
  /// </summary>
  static class Globals
  {
    /// <summary>
    /// Registry keys.
    /// </summary>
    public static class RegKeys
    {
      /// <summary>
      /// Current user.
      /// </summary>
      public static class HKCU
      {
        /// <summary>
        /// Key that the RISE Editor leaves when it is installed.
        /// </summary>
        public const string RISEEditor = @"Software\RISE to Galletia Software\RISE Editor";

        /// <summary>
        /// True if the RISE Editor is installed.
        /// </summary>
        /// <returns></returns>
        public static bool IsRISEEditorInstalled()
        {
          using (Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(RISEEditor, false))
          {
            return key != null;
          }
        }
      }
    }

    /// <summary>
    /// Application data.
    /// </summary>
    public static class ApplicationData
    {
      /// <summary>
      /// The RISE Editor's code generation folder.
      /// </summary>
      public static string CodeGenerationDirectory
      {
        get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), @"RISE to Galletia Software\RISE Editor\Code Generation"); }
      }

      /// <summary>
      /// Create a new uniquely named folder under parent.
      /// </summary>
      /// <param name="parent"></param>
      /// <returns></returns>
      public static DirectoryInfo CreateTemporaryDirectory(string parent)
      {
        return Directory.CreateDirectory(Path.Combine(parent, Guid.NewGuid().ToString()));
      }
    }
  }
}
