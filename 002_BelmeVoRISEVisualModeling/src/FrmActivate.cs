/*
 * Dialog that takes an activation license code and checks it against the licensing web service.
 * When the code is valid, unused and for the expected product, it creates and activates a license
 * and stores its GUID locally through Configuration.License. The title passed to Init replaces the
 * caption only when the form loads, so Init must be called before the dialog is shown. Success
 * sets DialogResult to OK, which closes a modal dialog. Every other outcome shows a message and
 * leaves the dialog open.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Diagnostics;

    
namespace BelmeVo.RISE_Visual_Modeling
{
    public class FrmActivate : Form
    {
		#region Private Data
		private System.ComponentModel.IContainer components;
		private string _title;
        #endregion

		#region Methods
		protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        private void InitializeComponent()
        {
        	System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmActivate));
        	this._buyLinkLabel = new System.Windows.Forms.LinkLabel();
        	this.label1 = new System.Windows.Forms.Label();
        	this.label2 = new System.Windows.Forms.Label();
        	this._licenseTextBox = new System.Windows.Forms.TextBox();
        	this._activateButton = new System.Windows.Forms.Button();
        	this._cancelButton = new System.Windows.Forms.Button();
        	this.SuspendLayout();
        	// 
        	// _buyLinkLabel
        	// 
        	this._buyLinkLabel.AutoSize = true;
        	this._buyLinkLabel.Location = new System.Drawing.Point(12, 90);
        	this._buyLinkLabel.Name = "_buyLinkLabel";
        	this._buyLinkLabel.Size = new System.Drawing.Size(115, 13);
        	this._buyLinkLabel.TabIndex = 3;
        	this._buyLinkLabel.TabStop = true;
        	this._buyLinkLabel.Text = "Buy Activation License";
        	this._buyLinkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this._buyLinkLabel_LinkClicked);
        	// 
        	// label1
        	// 
        	this.label1.AutoEllipsis = true;
        	this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        	this.label1.Location = new System.Drawing.Point(12, 9);
        	this.label1.Name = "label1";
        	this.label1.Size = new System.Drawing.Size(418, 61);
        	this.label1.TabIndex = 0;
        	this.label1.Text = resources.GetString("label1.Text");
        	// 
        	// label2
        	// 
        	this.label2.AutoSize = true;
        	this.label2.Location = new System.Drawing.Point(12, 70);
        	this.label2.Name = "label2";
        	this.label2.Size = new System.Drawing.Size(93, 13);
        	this.label2.TabIndex = 1;
        	this.label2.Text = "Activation license:";
        	// 
        	// _licenseTextBox
        	// 
        	this._licenseTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)     
        	            | System.Windows.Forms.AnchorStyles.Right)));
        	this._licenseTextBox.Location = new System.Drawing.Point(111, 67);
        	this._licenseTextBox.Name = "_licenseTextBox";
        	this._licenseTextBox.Size = new System.Drawing.Size(319, 20);
        	this._licenseTextBox.TabIndex = 2;
        	// 
        	// _activateButton
        	// 
        	this._activateButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
        	this._activateButton.Location = new System.Drawing.Point(274, 116);
        	this._activateButton.Name = "_activateButton";
        	this._activateButton.Size = new System.Drawing.Size(75, 23);
        	this._activateButton.TabIndex = 4;
        	this._activateButton.Text = "Activate";
        	this._activateButton.UseVisualStyleBackColor = true;
        	this._activateButton.Click += new System.EventHandler(this._activateButton_Click);
        	// 
        	// _cancelButton
        	// 
        	this._cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
        	this._cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
        	this._cancelButton.Location = new System.Drawing.Point(355, 116);
        	this._cancelButton.Name = "_cancelButton";
        	this._cancelButton.Size = new System.Drawing.Size(75, 23);
        	this._cancelButton.TabIndex = 5;
        	this._cancelButton.Text = "Cancel";
        	this._cancelButton.UseVisualStyleBackColor = true;
        	// 
        	// FrmActivate
        	// 
        	this.AcceptButton = this._activateButton;
        	this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        	this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        	this.CancelButton = this._cancelButton;
        	this.ClientSize = new System.Drawing.Size(442, 151);
        	this.Controls.Add(this._cancelButton);
        	this.Controls.Add(this._activateButton);
        	this.Controls.Add(this._licenseTextBox);
        	this.Controls.Add(this.label2);
        	this.Controls.Add(this.label1);
        	this.Controls.Add(this._buyLinkLabel);
        	this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
        	this.Name = "FrmActivate";
        	this.Text = "Your Trial Version has Expired";
        	this.Load += new System.EventHandler(this.FrmActivate_Load);
        	this.ResumeLayout(false);
        	this.PerformLayout();
        }
        private LinkLabel _buyLinkLabel;
        private Label label1;
        private Label label2;
        private TextBox _licenseTextBox;
        private Button _activateButton;
        private Button _cancelButton;
        #endregion
    	
    	#region Public Methods
    	public FrmActivate()
        {
            //
            // Required for Windows Form Designer support.
            //
            InitializeComponent();
        }
		public void Init(string title)
		{
			_title = title;
		}
		private void FrmActivate_Load(object sender, EventArgs e)
		{
			if (!string.IsNullOrEmpty(_title))
				Text = _title;
		}
		/// <summary>
		/// Opens the purchase page in the default browser. Any failure to start it is ignored so
		/// the dialog stays usable.
		/// </summary>
		private void _buyLinkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			try
			{
				Process.Start("http://www.vendor.example/PageLink.aspx?FN=SHOP2CO");
			}
			catch(Exception)
			{
			}
		}
        
		private void _activateButton_Click(object sender, EventArgs e)
		{
			// Test for enter code
			if (string.IsNullOrEmpty(_licenseTextBox.Text))
			{
				// Empty input never reaches the service.
				MessageBox.Show("You must enter an activation license", "Activation Failed");
				return;
			}

			BelmeVo.RISE_Visual_Modeling.WS_IPublicLicensing.IPublicLicensing wsIPublicLicensing =
				new WS_IPublicLicensing.IPublicLicensing();

			// Sends the current Windows user's credentials with each service call.
			wsIPublicLicensing.UseDefaultCredentials = true;

			try
			{
				// Check if code exists
				WS_IPublicLicensing.returnCheckActivationLicense chkActivReturn =
					wsIPublicLicensing.CheckActivationLicense(_licenseTextBox.Text, "");

				if (chkActivReturn.guidExists)
				{
					if (string.Compare(chkActivReturn.activatesProduct, "RISEVM", true) == 0)
					{
						if (!chkActivReturn.consumed)
						{
							// Complete activation
							string sLicenseGUID = wsIPublicLicensing.CreateLicense_RISEVM("RISEVM License").GUID;
							wsIPublicLicensing.ActivateLicense(sLicenseGUID, _licenseTextBox.Text);

							WS_IPublicLicensing.returnReadLicense_RISEVM rtnRL = wsIPublicLicensing.ReadLicense_RISEVM(sLicenseGUID);

							Configuration.License lic = new Configuration.License();
							lic.Activate(rtnRL.GUID);
							// Close the form
							DialogResult = DialogResult.OK;
						}
						else
						{
							MessageBox.Show("This activation license has already been used", "Activation Failed");
						}
					}
					else
					{
						MessageBox.Show("This activation license is not valid for RISE Visual Modeling. The supplied license activates \"" + (chkActivReturn.activatesProduct == null ? "" : chkActivReturn.activatesProduct) + "\"", "Activation Failed");
					}
				}
				else
				{
					MessageBox.Show("The activation license is not valid", "Activation Failed");
				}
			}
			catch (Exception ex)
			{
				// Network and service errors end up here and are shown instead of closing the
				// dialog.
				MessageBox.Show(ex.Message, "Activation Failed");
			}

			wsIPublicLicensing.Dispose();
		}
		#endregion
	}
}
