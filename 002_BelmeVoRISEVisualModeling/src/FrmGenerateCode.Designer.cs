namespace BelmeVo.RISE_Visual_Modeling
{
    partial class FrmGenerateCode
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmGenerateCode));
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.label1 = new System.Windows.Forms.Label();
            this._codeGeneratorsDataGridView = new System.Windows.Forms.DataGridView();
            this._codeGeneratorColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.label2 = new System.Windows.Forms.Label();
            this.splitContainer2 = new System.Windows.Forms.SplitContainer();
            this._generatedCodeTreeView = new System.Windows.Forms.TreeView();
            this._imageList_16x16 = new System.Windows.Forms.ImageList(this.components);
            this.label3 = new System.Windows.Forms.Label();
            this._solutionTreeView = new System.Windows.Forms.TreeView();
            this.label4 = new System.Windows.Forms.Label();
            this._cancelButton = new System.Windows.Forms.Button();
            this._okButton = new System.Windows.Forms.Button();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this._addGeneratorToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this._generateToolStripButton = new System.Windows.Forms.ToolStripButton();
            this._generatingLabel = new System.Windows.Forms.Label();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this._generatingPictureBox = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._codeGeneratorsDataGridView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).BeginInit();
            this.splitContainer2.Panel1.SuspendLayout();
            this.splitContainer2.Panel2.SuspendLayout();
            this.splitContainer2.SuspendLayout();
            this.toolStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._generatingPictureBox)).BeginInit();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            this.splitContainer1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.splitContainer1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.splitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainer1.Location = new System.Drawing.Point(12, 28);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.label1);
            this.splitContainer1.Panel1.Controls.Add(this._codeGeneratorsDataGridView);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.label2);
            this.splitContainer1.Panel2.Controls.Add(this.splitContainer2);
            this.splitContainer1.Size = new System.Drawing.Size(865, 530);
            this.splitContainer1.SplitterDistance = 132;
            this.splitContainer1.TabIndex = 0;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(3, 3);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(141, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Code Generators to Execute";
            // 
            // _codeGeneratorsDataGridView
            // 
            this._codeGeneratorsDataGridView.AllowUserToAddRows = false;
            this._codeGeneratorsDataGridView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._codeGeneratorsDataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this._codeGeneratorsDataGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this._codeGeneratorColumn});
            this._codeGeneratorsDataGridView.Location = new System.Drawing.Point(3, 19);
            this._codeGeneratorsDataGridView.Name = "_codeGeneratorsDataGridView";
            this._codeGeneratorsDataGridView.ReadOnly = true;
            this._codeGeneratorsDataGridView.Size = new System.Drawing.Size(855, 108);
            this._codeGeneratorsDataGridView.TabIndex = 1;
            this._codeGeneratorsDataGridView.UserDeletedRow += new System.Windows.Forms.DataGridViewRowEventHandler(this._codeGeneratorsDataGridView_UserDeletedRow);
            this._codeGeneratorsDataGridView.UserDeletingRow += new System.Windows.Forms.DataGridViewRowCancelEventHandler(this._codeGeneratorsDataGridView_UserDeletingRow);
            // 
            // _codeGeneratorColumn
            // 
            this._codeGeneratorColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this._codeGeneratorColumn.HeaderText = "Code Generator";
            this._codeGeneratorColumn.Name = "_codeGeneratorColumn";
            this._codeGeneratorColumn.ReadOnly = true;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(6, 8);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(650, 13);
            this.label2.TabIndex = 0;
            this.label2.Text = "Drag the generated code to the desired location in the Projects and Folders' tree. The code is copied to your solution when you click OK.";
            // 
            // splitContainer2
            // 
            this.splitContainer2.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.splitContainer2.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.splitContainer2.Location = new System.Drawing.Point(3, 27);
            this.splitContainer2.Name = "splitContainer2";
            // 
            // splitContainer2.Panel1
            // 
            this.splitContainer2.Panel1.Controls.Add(this._generatedCodeTreeView);
            this.splitContainer2.Panel1.Controls.Add(this.label3);
            // 
            // splitContainer2.Panel2
            // 
            this.splitContainer2.Panel2.Controls.Add(this._solutionTreeView);
            this.splitContainer2.Panel2.Controls.Add(this.label4);
            this.splitContainer2.Size = new System.Drawing.Size(855, 360);
            this.splitContainer2.SplitterDistance = 415;
            this.splitContainer2.TabIndex = 1;
            // 
            // _generatedCodeTreeView
            // 
            this._generatedCodeTreeView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._generatedCodeTreeView.ImageIndex = 0;
            this._generatedCodeTreeView.ImageList = this._imageList_16x16;
            this._generatedCodeTreeView.Location = new System.Drawing.Point(3, 20);
            this._generatedCodeTreeView.Name = "_generatedCodeTreeView";
            this._generatedCodeTreeView.SelectedImageIndex = 0;
            this._generatedCodeTreeView.ShowNodeToolTips = true;
            this._generatedCodeTreeView.Size = new System.Drawing.Size(405, 333);
            this._generatedCodeTreeView.TabIndex = 1;
            this._generatedCodeTreeView.AfterCollapse += new System.Windows.Forms.TreeViewEventHandler(this._generatedCodeTreeView_AfterCollapse);
            this._generatedCodeTreeView.AfterExpand += new System.Windows.Forms.TreeViewEventHandler(this._generatedCodeTreeView_AfterExpand);
            this._generatedCodeTreeView.ItemDrag += new System.Windows.Forms.ItemDragEventHandler(this._generatedCodeTreeView_ItemDrag);
            this._generatedCodeTreeView.DragOver += new System.Windows.Forms.DragEventHandler(this._generatedCodeTreeView_DragOver);
            // 
            // _imageList_16x16
            // 
            this._imageList_16x16.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("_imageList_16x16.ImageStream")));
            this._imageList_16x16.TransparentColor = System.Drawing.Color.Transparent;
            this._imageList_16x16.Images.SetKeyName(0, "generator_error.png");
            this._imageList_16x16.Images.SetKeyName(1, "code.png");
            this._imageList_16x16.Images.SetKeyName(2, "code_error.png");
            this._imageList_16x16.Images.SetKeyName(3, "code_ok.png");
            this._imageList_16x16.Images.SetKeyName(4, "code_warning.png");
            this._imageList_16x16.Images.SetKeyName(5, "folder_closed.png");
            this._imageList_16x16.Images.SetKeyName(6, "folder_open.png");
            this._imageList_16x16.Images.SetKeyName(7, "generator.png");
            this._imageList_16x16.Images.SetKeyName(8, "generator_closed.png");
            this._imageList_16x16.Images.SetKeyName(9, "EntityDataModel_entity_container_16x16.png");
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(3, 4);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(85, 13);
            this.label3.TabIndex = 0;
            this.label3.Text = "Generated Code";
            // 
            // _solutionTreeView
            // 
            this._solutionTreeView.AllowDrop = true;
            this._solutionTreeView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._solutionTreeView.ImageIndex = 0;
            this._solutionTreeView.ImageList = this._imageList_16x16;
            this._solutionTreeView.Location = new System.Drawing.Point(3, 20);
            this._solutionTreeView.Name = "_solutionTreeView";
            this._solutionTreeView.SelectedImageIndex = 0;
            this._solutionTreeView.ShowNodeToolTips = true;
            this._solutionTreeView.Size = new System.Drawing.Size(426, 333);
            this._solutionTreeView.TabIndex = 1;
            this._solutionTreeView.AfterCollapse += new System.Windows.Forms.TreeViewEventHandler(this._solutionTreeView_AfterCollapse);
            this._solutionTreeView.AfterExpand += new System.Windows.Forms.TreeViewEventHandler(this._solutionTreeView_AfterExpand);
            this._solutionTreeView.ItemDrag += new System.Windows.Forms.ItemDragEventHandler(this._solutionTreeView_ItemDrag);
            this._solutionTreeView.DragDrop += new System.Windows.Forms.DragEventHandler(this._solutionTreeView_DragDrop);
            this._solutionTreeView.DragOver += new System.Windows.Forms.DragEventHandler(this._solutionTreeView_DragOver);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(4, 4);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(103, 13);
            this.label4.TabIndex = 0;
            this.label4.Text = "Projects and Folders";
            // 
            // _cancelButton
            // 
            this._cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this._cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this._cancelButton.Location = new System.Drawing.Point(802, 564);
            this._cancelButton.Name = "_cancelButton";
            this._cancelButton.Size = new System.Drawing.Size(75, 23);
            this._cancelButton.TabIndex = 2;
            this._cancelButton.Text = "Cancel";
            this._cancelButton.UseVisualStyleBackColor = true;
            // 
            // _okButton
            // 
            this._okButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this._okButton.Location = new System.Drawing.Point(721, 564);
            this._okButton.Name = "_okButton";
            this._okButton.Size = new System.Drawing.Size(75, 23);
            this._okButton.TabIndex = 1;
            this._okButton.Text = "OK";
            this._okButton.UseVisualStyleBackColor = true;
            this._okButton.Click += new System.EventHandler(this._okButton_Click);
            // 
            // toolStrip1
            // 
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._addGeneratorToolStripButton,
            this.toolStripSeparator1,
            this._generateToolStripButton});
            this.toolStrip1.Location = new System.Drawing.Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(889, 25);
            this.toolStrip1.TabIndex = 3;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // _addGeneratorToolStripButton
            // 
            this._addGeneratorToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this._addGeneratorToolStripButton.Image = RISEVS.add_generator;
            this._addGeneratorToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this._addGeneratorToolStripButton.Name = "_addGeneratorToolStripButton";
            this._addGeneratorToolStripButton.Size = new System.Drawing.Size(23, 22);
            this._addGeneratorToolStripButton.Text = "Add a new Code Generator";
            this._addGeneratorToolStripButton.ToolTipText = "Add a new Code Generator";
            this._addGeneratorToolStripButton.Click += new System.EventHandler(this._addNewGeneratorButton_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
            // 
            // _generateToolStripButton
            // 
            this._generateToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this._generateToolStripButton.Image = RISEVS.generate;
            this._generateToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this._generateToolStripButton.Name = "_generateToolStripButton";
            this._generateToolStripButton.Size = new System.Drawing.Size(23, 22);
            this._generateToolStripButton.Text = "Generate Code";
            this._generateToolStripButton.ToolTipText = "Generate Code";
            this._generateToolStripButton.Click += new System.EventHandler(this._generateButton_Click);
            // 
            // _generatingLabel
            // 
            this._generatingLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this._generatingLabel.AutoSize = true;
            this._generatingLabel.Location = new System.Drawing.Point(67, 567);
            this._generatingLabel.Name = "_generatingLabel";
            this._generatingLabel.Size = new System.Drawing.Size(96, 13);
            this._generatingLabel.TabIndex = 5;
            this._generatingLabel.Text = "Generating Code...";
            this._generatingLabel.Visible = false;
            // 
            // statusStrip1
            // 
            this.statusStrip1.Location = new System.Drawing.Point(0, 590);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new System.Drawing.Size(889, 22);
            this.statusStrip1.TabIndex = 4;
            this.statusStrip1.Text = "statusStrip1";
            // 
            // _generatingPictureBox
            // 
            this._generatingPictureBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this._generatingPictureBox.Image = RISEVS.status_anim;
            this._generatingPictureBox.Location = new System.Drawing.Point(12, 569);
            this._generatingPictureBox.Name = "_generatingPictureBox";
            this._generatingPictureBox.Size = new System.Drawing.Size(45, 11);
            this._generatingPictureBox.TabIndex = 4;
            this._generatingPictureBox.TabStop = false;
            this._generatingPictureBox.Visible = false;
            // 
            // FrmGenerateCode
            // 
            this.AcceptButton = this._okButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this._cancelButton;
            this.ClientSize = new System.Drawing.Size(889, 612);
            this.Controls.Add(this._generatingLabel);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this._generatingPictureBox);
            this.Controls.Add(this.toolStrip1);
            this.Controls.Add(this._okButton);
            this.Controls.Add(this._cancelButton);
            this.Controls.Add(this.splitContainer1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "FrmGenerateCode";
            this.Text = "Generate Code";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FrmGenerateCode_FormClosing);
            this.Load += new System.EventHandler(this.FrmGenerateCode_Load);
            this.Shown += new System.EventHandler(this.FrmGenerateCode_Shown);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel1.PerformLayout();
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.Panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._codeGeneratorsDataGridView)).EndInit();
            this.splitContainer2.Panel1.ResumeLayout(false);
            this.splitContainer2.Panel1.PerformLayout();
            this.splitContainer2.Panel2.ResumeLayout(false);
            this.splitContainer2.Panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).EndInit();
            this.splitContainer2.ResumeLayout(false);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._generatingPictureBox)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.Button _cancelButton;
        private System.Windows.Forms.Button _okButton;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.DataGridView _codeGeneratorsDataGridView;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.SplitContainer splitContainer2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TreeView _generatedCodeTreeView;
        private System.Windows.Forms.TreeView _solutionTreeView;
        private System.Windows.Forms.ImageList _imageList_16x16;
        private System.Windows.Forms.DataGridViewTextBoxColumn _codeGeneratorColumn;
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripButton _addGeneratorToolStripButton;
        private System.Windows.Forms.ToolStripButton _generateToolStripButton;
        private System.Windows.Forms.PictureBox _generatingPictureBox;
        private System.Windows.Forms.Label _generatingLabel;
        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
    }
}
