/*
 * Registers three menu commands when Visual Studio sites the package and shows a modal form for
 * each. Generate Code and Update Database read the one item selected in the solution through DTE
 * and return silently unless it fits. Only then do they check the license, which may show the
 * activation form. Generate Code passes the model path and the path of the model's settings item,
 * if found, to its form. Update Database passes the script and model paths and afterwards saves
 * the model's settings if they changed.
 */
using System;
using System.ComponentModel.Design;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using EnvDTE;
using Microsoft.VisualStudio.Shell;
using BelmeVo.RISE_Visual_Modeling.Configuration;

namespace BelmeVo.RISE_Visual_Modeling
{
  /// <summary>
  /// The package that Visual Studio loads: it registers the RISE commands.
  /// </summary>
  [Guid(GuidList.guidRISE_Visual_ModelingPkgString)]
  public sealed class RISE_Visual_ModelingPackage : Package
  {
    /// <summary>
    /// Called when the package is sited: add the command handlers to the menu command service.
    /// </summary>
    protected override void Initialize()
    {
      // The base class initializes first, before the package asks for any service.
      base.Initialize();

      IMenuCommandService mcs = GetService(typeof(IMenuCommandService)) as IMenuCommandService;
      // Without the menu command service no handler is added.
      if (mcs != null)
      {
        // Generate Code and Update Database share the model command set, and RISE uses a separate
        // set; each CommandID pairs a set with an ID from PkgCmdIDList.
        mcs.AddCommand(new MenuCommand(GenerateCodeCallback, new CommandID(GuidList.guidRISEModel_Visual_ModelingCmdSet, (int)PkgCmdIDList.cmdidGenerateCode)));
        mcs.AddCommand(new MenuCommand(UpdateDatabaseCallback, new CommandID(GuidList.guidRISEModel_Visual_ModelingCmdSet, (int)PkgCmdIDList.cmdidUpdateDatabase)));
        mcs.AddCommand(new MenuCommand(RISECallback, new CommandID(GuidList.guidRISE_Visual_ModelingCmdSet, (int)PkgCmdIDList.cmdidRISE)));
      }
    }

    /// <summary>
    /// The selected item of the solution, or null.
    /// </summary>
    private ProjectItem SelectedItem(DTE dte)
    {
      // With no selection or with several selected items, the commands do nothing.
      if (dte == null || dte.SelectedItems == null || dte.SelectedItems.Count != 1)
        return null;
      // DTE collections are indexed from 1.
      return dte.SelectedItems.Item(1).ProjectItem;
    }

    /// <summary>
    /// True while the license is valid, or once FrmActivate closes with OK.
    /// </summary>
    private bool CheckLicense()
    {
      Configuration.License license = new Configuration.License();
      // A valid license skips the dialog; otherwise any result but OK, such as closing the
      // activation form, stops the command.
      if (license.IsValid)
        return true;
      using (FrmActivate activate = new FrmActivate())
      {
        return activate.ShowDialog() == DialogResult.OK;
      }
    }

    private void GenerateCodeCallback(object sender, EventArgs e)
    {
      DTE dte = GetService(typeof(DTE)) as DTE;
      ProjectItem item = SelectedItem(dte);
      // The conditions are checked left to right, so the license is checked only for a single-file
      // item ending in .rise; Model.RISE passes because the name is lowered first.
      if (item == null || item.FileCount != 1 || !item.Name.ToLower().EndsWith(".rise") || !CheckLicense())
        return;

      DTEHelper dth = new DTEHelper(dte);
      string modelPath = item.get_FileNames(1);
      // The settings item is looked for among the model's child items when it has any, otherwise
      // in the model's project.
      ProjectItem configItem = item.ProjectItems != null ?
        dth.FindItemByName(item, Settings.ModelPathToItemName(modelPath)) :
        dth.FindItemByName(dth.FindProject(item), Settings.ModelPathToItemName(modelPath));

      using (FrmGenerateCode generateCode = new FrmGenerateCode())
      {
        // The settings path is passed only for an item that was found and holds exactly one file;
        // otherwise null.
        generateCode.Init(dth, modelPath, configItem != null && configItem.FileCount == 1 ? configItem.get_FileNames(1) : null);
        generateCode.ShowDialog();
      }
    }

    private void UpdateDatabaseCallback(object sender, EventArgs e)
    {
      DTE dte = GetService(typeof(DTE)) as DTE;
      ProjectItem item = SelectedItem(dte);
      if (item == null || item.FileCount != 1)
        return;
      ModelItem modelItem = ModelItem.Instantiate(dte, item.get_FileNames(1));
      // Only an incremental or non-incremental SQL script that ModelItem ties to a model reaches
      // the license check.
      if (modelItem == null || !modelItem.IsModelItem || !(modelItem.IsIncrementalSQL || modelItem.IsNonIncrementalSQL) || !CheckLicense())
        return;

      using (FrmGenerateToDatabase generateToDatabase = new FrmGenerateToDatabase())
      {
        generateToDatabase.Init(modelItem.Output, item.get_FileNames(1), modelItem.ModelPath);
        generateToDatabase.ShowDialog();
      }
      // The connection string is remembered in the model's settings.
      if (modelItem.Settings.IsDirty())
        modelItem.Settings.Save();
    }

    private void RISECallback(object sender, EventArgs e)
    {
      // This command needs no selection and no license.
      using (FrmInstallRISE installRISE = new FrmInstallRISE())
      {
        installRISE.ShowDialog();
      }
    }
  }
}
