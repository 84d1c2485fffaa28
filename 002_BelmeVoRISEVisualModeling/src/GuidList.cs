using System;

namespace BelmeVo.RISE_Visual_Modeling
{
  /// <summary>
  /// GUIDS List.
  /// </summary>
  static class GuidList
  {
    /// <summary>
    /// Package.
    /// </summary>
    public const string guidRISE_Visual_ModelingPkgString = "b79caf76-6ecd-4269-bca7-37995d89a3e8";
    /// <summary>
    /// RISE Windows Forms.
    /// </summary>
    public const string guidRISE_Visual_ModelingCmdSetString = "046a876d-5530-4440-9377-62876978f970";
    /// <summary>
    ///  RISE Grid All.
    /// </summary>
    public const string guidRISEModel_Visual_ModelingCmdSetString = "e03c1cde-425c-4cd3-a3d4-dcb8ba07a6cd";

    /// <summary>
    /// RISE Windows Forms.
    /// </summary>
    public static readonly Guid guidRISE_Visual_ModelingCmdSet = new Guid(guidRISE_Visual_ModelingCmdSetString);
    /// <summary>
    /// RISE Grid All.
    /// </summary>
    public static readonly Guid guidRISEModel_Visual_ModelingCmdSet = new Guid(guidRISEModel_Visual_ModelingCmdSetString);
  };
}
