/*
 * Shows the setup and activation dialog. On load it builds a License to decide whether the
 * activate link stays enabled. It also queries the registry and the code generator history to show
 * or hide the "already installed" labels. The activate link opens a FrmActivate dialog and, on OK,
 * builds a new License to refresh the labels. The other links open web pages through Process.Start
 * and ignore any failure.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace BelmeVo.RISE_Visual_Modeling
{
  /// <summary>
  /// Install RISE Form.
  /// </summary>
  public partial class FrmInstallRISE : Form
  {
    /// <summary>
    /// Init.
    /// </summary>
    public FrmInstallRISE()
    {
      InitializeComponent();
    }

    /// <summary>
    /// Initilize the form.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void FrmInstallRISE_Load(object sender, EventArgs e)
    {
      try
      {
        RISE_Visual_Modeling.Configuration.License license = new RISE_Visual_Modeling.Configuration.License();

        // Only a valid, non-trial license disables activation; an expired or mismatched license
        // leaves the link enabled.
        if (license.IsValid && !license.IsTrial)
        {
          _activateLinkLabel.Enabled = false;
          _fullVersionActivatedLabel.Visible = true;
        }
        else
        {
          _fullVersionActivatedLabel.Visible = false;
        }

        _riseAlreadyInstalledLabel.Visible = Globals.RegKeys.HKCU.IsRISEEditorInstalled();
        List<string> cgs = new RISE.Engine.CCodeGeneratorHistory().GetGenerators(null);

        if (cgs.Count > 0)
        {
          // For example, a count of 1 gives "You currently have 1 Code Generator installed" and a
          // count of 3 gives "…3 Code Generators installed".
          _codeGeneratorsAlreadyInstalled.Text = "You currently have " + cgs.Count + " Code Generator" + ((cgs.Count == 1) ? "" : "s") + " installed";
        }
        // If not installed.
        else
        {
          _codeGeneratorsAlreadyInstalled.Visible = false;
        }
      }
      // Don't show any vallue.
      catch (Exception)
      {
        // If the license or either lookup throws, both install labels are hidden, whatever state
        // they were in.
        _riseAlreadyInstalledLabel.Visible = false;
        _codeGeneratorsAlreadyInstalled.Visible = false;
      }
    }

    /// <summary>
    /// link label clicked
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void _downloadRISELinkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
    {
      try
      {
        System.Diagnostics.Process.Start("http://www.modeling-vendor.example/clickonce/riseeditor/riseeditor.htm");
      }
      catch (Exception)
      {
      }
    }

    private void _downLoadCodeGeneratorsLinkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
    {
      try
      {
        System.Diagnostics.Process.Start("http://www.modeling-vendor.example/Page_1_S_NodeListing.aspx?ITEM=1890");
      }
      catch (Exception)
      {
      }
    }

    private void _onlineHelpLinkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
    {
      try
      {
        System.Diagnostics.Process.Start("http://www.modeling-vendor.example/PageLink.aspx?FN=RISEVisualModeling");
      }
      catch (Exception)
      {
      }
    }

    private void _activateLinkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
    {
      FrmActivate activate = new FrmActivate();
      activate.Init("Activate RISE Visual Modeling");
      if (activate.ShowDialog() == DialogResult.OK)
      {
        // A new instance is needed because License reads its file only in its constructor.
        RISE_Visual_Modeling.Configuration.License license = new RISE_Visual_Modeling.Configuration.License();
        if (license.IsValid && !license.IsTrial)
        {
          _activateLinkLabel.Enabled = false;
          _fullVersionActivatedLabel.Visible = true;
        }
      }
      // Modal forms are not disposed when they close, so the dialog is released here after
      // ShowDialog returns.
      activate.Dispose();
    }

    private void _closeButton_Click(object sender, EventArgs e)
    {
      // Setting DialogResult on a modal form closes it.
      this.DialogResult = DialogResult.Cancel;
    }
  }
}
