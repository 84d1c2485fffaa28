using System;

namespace BelmeVo.RISE_Visual_Modeling
{
  /// <summary>
  /// Command IDs.
  /// </summary>
  static class PkgCmdIDList
  {
    /// <summary>
    /// Generate Code, on a RISE model (RISE Grid All).
    /// </summary>
    public const uint cmdidGenerateCode = 0x100;
    /// <summary>
    /// Update Database, on a generated SQL script (RISE Grid All).
    /// </summary>
    public const uint cmdidUpdateDatabase = 0x101;
    /// <summary>
    /// RISE, on the Tools menu (RISE Windows Forms).
    /// </summary>
    public const uint cmdidRISE = 0x102;
  };
}
