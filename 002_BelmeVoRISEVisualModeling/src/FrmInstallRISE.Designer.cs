#pragma warning disable 1591

namespace BelmeVo.RISE_Visual_Modeling
{
    partial class FrmInstallRISE
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmInstallRISE));
      this.label1 = new System.Windows.Forms.Label();
      this._closeButton = new System.Windows.Forms.Button();
      this._downloadRISELinkLabel = new System.Windows.Forms.LinkLabel();
      this._downLoadCodeGeneratorsLinkLabel = new System.Windows.Forms.LinkLabel();
      this._onlineHelpLinkLabel = new System.Windows.Forms.LinkLabel();
      this._riseAlreadyInstalledLabel = new System.Windows.Forms.Label();
      this._codeGeneratorsAlreadyInstalled = new System.Windows.Forms.Label();
      this._activateLinkLabel = new System.Windows.Forms.LinkLabel();
      this._fullVersionActivatedLabel = new System.Windows.Forms.Label();
      this.SuspendLayout();
      // 
      // label1
      // 
      this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right));
      this.label1.AutoEllipsis = true;
      this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.label1.Location = new System.Drawing.Point(12, 9);
      this.label1.Name = "label1";
      this.label1.Size = new System.Drawing.Size(600, 47);
      this.label1.TabIndex = 0;
      this.label1.Text = resources.GetString("label1.Text");
      // 
      // _closeButton
      // 
      this._closeButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this._closeButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this._closeButton.Location = new System.Drawing.Point(537, 126);
      this._closeButton.Name = "_closeButton";
      this._closeButton.Size = new System.Drawing.Size(75, 23);
      this._closeButton.TabIndex = 1;
      this._closeButton.Text = "Close";
      this._closeButton.UseVisualStyleBackColor = true;
      this._closeButton.Click += new System.EventHandler(this._closeButton_Click);
      // 
      // _downloadRISELinkLabel
      // 
      this._downloadRISELinkLabel.AutoSize = true;
      this._downloadRISELinkLabel.Location = new System.Drawing.Point(12, 85);
      this._downloadRISELinkLabel.Name = "_downloadRISELinkLabel";
      this._downloadRISELinkLabel.Size = new System.Drawing.Size(131, 13);
      this._downloadRISELinkLabel.TabIndex = 2;
      this._downloadRISELinkLabel.TabStop = true;
      this._downloadRISELinkLabel.Text = "Download the RISE Editor";
      this._downloadRISELinkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this._downloadRISELinkLabel_LinkClicked);
      // 
      // _downLoadCodeGeneratorsLinkLabel
      // 
      this._downLoadCodeGeneratorsLinkLabel.AutoSize = true;
      this._downLoadCodeGeneratorsLinkLabel.Location = new System.Drawing.Point(12, 108);
      this._downLoadCodeGeneratorsLinkLabel.Name = "_downLoadCodeGeneratorsLinkLabel";
      this._downLoadCodeGeneratorsLinkLabel.Size = new System.Drawing.Size(166, 13);
      this._downLoadCodeGeneratorsLinkLabel.TabIndex = 3;
      this._downLoadCodeGeneratorsLinkLabel.TabStop = true;
      this._downLoadCodeGeneratorsLinkLabel.Text = "Download RISE Code Generators";
      this._downLoadCodeGeneratorsLinkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this._downLoadCodeGeneratorsLinkLabel_LinkClicked);
      // 
      // _onlineHelpLinkLabel
      // 
      this._onlineHelpLinkLabel.AutoSize = true;
      this._onlineHelpLinkLabel.Location = new System.Drawing.Point(12, 131);
      this._onlineHelpLinkLabel.Name = "_onlineHelpLinkLabel";
      this._onlineHelpLinkLabel.Size = new System.Drawing.Size(165, 13);
      this._onlineHelpLinkLabel.TabIndex = 4;
      this._onlineHelpLinkLabel.TabStop = true;
      this._onlineHelpLinkLabel.Text = "Display the online Documentation";
      this._onlineHelpLinkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this._onlineHelpLinkLabel_LinkClicked);
      // 
      // _riseAlreadyInstalledLabel
      // 
      this._riseAlreadyInstalledLabel.AutoSize = true;
      this._riseAlreadyInstalledLabel.Location = new System.Drawing.Point(184, 85);
      this._riseAlreadyInstalledLabel.Name = "_riseAlreadyInstalledLabel";
      this._riseAlreadyInstalledLabel.Size = new System.Drawing.Size(172, 13);
      this._riseAlreadyInstalledLabel.TabIndex = 5;
      this._riseAlreadyInstalledLabel.Text = "The RISE Editor is already installed";
      // 
      // _codeGeneratorsAlreadyInstalled
      // 
      this._codeGeneratorsAlreadyInstalled.AutoSize = true;
      this._codeGeneratorsAlreadyInstalled.Location = new System.Drawing.Point(184, 108);
      this._codeGeneratorsAlreadyInstalled.Name = "_codeGeneratorsAlreadyInstalled";
      this._codeGeneratorsAlreadyInstalled.Size = new System.Drawing.Size(165, 13);
      this._codeGeneratorsAlreadyInstalled.TabIndex = 6;
      this._codeGeneratorsAlreadyInstalled.Text = "Code Generators already installed";
      // 
      // _activateLinkLabel
      // 
      this._activateLinkLabel.AutoSize = true;
      this._activateLinkLabel.Location = new System.Drawing.Point(12, 61);
      this._activateLinkLabel.Name = "_activateLinkLabel";
      this._activateLinkLabel.Size = new System.Drawing.Size(103, 13);
      this._activateLinkLabel.TabIndex = 7;
      this._activateLinkLabel.TabStop = true;
      this._activateLinkLabel.Text = "Activate Full Version";
      this._activateLinkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this._activateLinkLabel_LinkClicked);
      // 
      // _fullVersionActivatedLabel
      // 
      this._fullVersionActivatedLabel.AutoSize = true;
      this._fullVersionActivatedLabel.Location = new System.Drawing.Point(184, 61);
      this._fullVersionActivatedLabel.Name = "_fullVersionActivatedLabel";
      this._fullVersionActivatedLabel.Size = new System.Drawing.Size(173, 13);
      this._fullVersionActivatedLabel.TabIndex = 8;
      this._fullVersionActivatedLabel.Text = "The full version has been activated";
      // 
      // FrmInstallRISE
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.CancelButton = this._closeButton;
      this.ClientSize = new System.Drawing.Size(624, 161);
      this.Controls.Add(this._fullVersionActivatedLabel);
      this.Controls.Add(this._activateLinkLabel);
      this.Controls.Add(this._codeGeneratorsAlreadyInstalled);
      this.Controls.Add(this._riseAlreadyInstalledLabel);
      this.Controls.Add(this._onlineHelpLinkLabel);
      this.Controls.Add(this._downLoadCodeGeneratorsLinkLabel);
      this.Controls.Add(this._downloadRISELinkLabel);
      this.Controls.Add(this._closeButton);
      this.Controls.Add(this.label1);
      this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
      this.Name = "FrmInstallRISE";
      this.Text = "RISE";
      this.Load += new System.EventHandler(this.FrmInstallRISE_Load);
      this.ResumeLayout(false);
      this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button _closeButton;
    private System.Windows.Forms.LinkLabel _downloadRISELinkLabel;
    private System.Windows.Forms.LinkLabel _downLoadCodeGeneratorsLinkLabel;
    private System.Windows.Forms.LinkLabel _onlineHelpLinkLabel;
    private System.Windows.Forms.Label _riseAlreadyInstalledLabel;
    private System.Windows.Forms.Label _codeGeneratorsAlreadyInstalled;
    private System.Windows.Forms.LinkLabel _activateLinkLabel;
    private System.Windows.Forms.Label _fullVersionActivatedLabel;
  }
}
#pragma warning restore 1591
