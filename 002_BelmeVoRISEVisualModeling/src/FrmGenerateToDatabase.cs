/*
 * Dialog that shows a generated database script, lets the user pick a connection string and check
 * the target database, then runs the script over ODBC. Init must be called before the form loads,
 * since Load reads the code file, loads the model and fills the connection string list from the
 * generator history using the output's Generator path. Connect compares the highest model log
 * sequence number in the database with the model's and enables Update Database in three of its
 * four outcomes. Update splits the script on the output's delimiter lines, runs each part in order
 * and records the connection string in the history.
 */
using System;
using System.Data.Odbc;
using System.Windows.Forms;
using RISE.Database;
using RISE.Engine;

namespace BelmeVo.RISE_Visual_Modeling
{

    public class FrmGenerateToDatabase : Form
    {
        #region Class Member Variables

        #region Controls

        private System.ComponentModel.IContainer components;
        private Label label1;
        private Label label2;
        private TextBox _codeTextBox;
        private Button _connectButton;
        private Button _updateDatabaseButton;
        private LinkLabel _connectionStringLinkLabel;
        private Label _databaseEvolutionLabel;
        private ComboBox _connectionStringComboBox;
        #endregion

        #region Data

        /// <summary>
        /// Output being generated; supplies the Generator path, the delimiters and the initial
        /// connection string, and receives the connection string after a successful connect.
        /// </summary>
        Configuration.Output _output;
        private string _codeFile;
        private string _modelPath;
        /// <summary>
        /// Model loaded during Load; its prefix and sequence number drive the database check and
        /// the history entries.
        /// </summary>
        CModel _model;

        #endregion

        #endregion

        #region Implementation

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmGenerateToDatabase));
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this._codeTextBox = new System.Windows.Forms.TextBox();
            this._connectButton = new System.Windows.Forms.Button();
            this._updateDatabaseButton = new System.Windows.Forms.Button();
            this._connectionStringLinkLabel = new System.Windows.Forms.LinkLabel();
            this._databaseEvolutionLabel = new System.Windows.Forms.Label();
            this._connectionStringComboBox = new System.Windows.Forms.ComboBox();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.label1.AutoEllipsis = true;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(12, 480);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(756, 30);
            this.label1.TabIndex = 1;
            this.label1.Text = resources.GetString("label1.Text");
            // 
            // label2
            // 
            this.label2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(12, 516);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(94, 13);
            this.label2.TabIndex = 2;
            this.label2.Text = "Connection String:";
            // 
            // _codeTextBox
            // 
            this._codeTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._codeTextBox.Location = new System.Drawing.Point(12, 12);
            this._codeTextBox.MaxLength = 3000000;
            this._codeTextBox.Multiline = true;
            this._codeTextBox.Name = "_codeTextBox";
            this._codeTextBox.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this._codeTextBox.Size = new System.Drawing.Size(756, 465);
            this._codeTextBox.TabIndex = 0;
            this._codeTextBox.WordWrap = false;
            // 
            // _connectButton
            // 
            this._connectButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this._connectButton.Location = new System.Drawing.Point(560, 571);
            this._connectButton.Name = "_connectButton";
            this._connectButton.Size = new System.Drawing.Size(75, 23);
            this._connectButton.TabIndex = 5;
            this._connectButton.Text = "Connect";
            this._connectButton.UseVisualStyleBackColor = true;
            this._connectButton.Click += new System.EventHandler(this._connectButton_Click);
            // 
            // _updateDatabaseButton
            // 
            this._updateDatabaseButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this._updateDatabaseButton.Enabled = false;
            this._updateDatabaseButton.Location = new System.Drawing.Point(641, 571);
            this._updateDatabaseButton.Name = "_updateDatabaseButton";
            this._updateDatabaseButton.Size = new System.Drawing.Size(127, 23);
            this._updateDatabaseButton.TabIndex = 6;
            this._updateDatabaseButton.Text = "Update Database";
            this._updateDatabaseButton.UseVisualStyleBackColor = true;
            this._updateDatabaseButton.Click += new System.EventHandler(this._updateDatabaseButton_Click);
            // 
            // _connectionStringLinkLabel
            // 
            this._connectionStringLinkLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this._connectionStringLinkLabel.AutoSize = true;
            this._connectionStringLinkLabel.Location = new System.Drawing.Point(12, 571);
            this._connectionStringLinkLabel.Name = "_connectionStringLinkLabel";
            this._connectionStringLinkLabel.Size = new System.Drawing.Size(274, 13);
            this._connectionStringLinkLabel.TabIndex = 7;
            this._connectionStringLinkLabel.TabStop = true;
            this._connectionStringLinkLabel.Text = "Click here for more information about Connection Strings.";
            this._connectionStringLinkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this._connectionStringLinkLabel_LinkClicked);
            // 
            // _databaseEvolutionLabel
            // 
            this._databaseEvolutionLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this._databaseEvolutionLabel.AutoSize = true;
            this._databaseEvolutionLabel.Location = new System.Drawing.Point(12, 541);
            this._databaseEvolutionLabel.Name = "_databaseEvolutionLabel";
            this._databaseEvolutionLabel.Size = new System.Drawing.Size(100, 13);
            this._databaseEvolutionLabel.TabIndex = 4;
            this._databaseEvolutionLabel.Text = "Database Evolution";
            // 
            // _connectionStringComboBox
            // 
            this._connectionStringComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._connectionStringComboBox.FormattingEnabled = true;
            this._connectionStringComboBox.Location = new System.Drawing.Point(112, 513);
            this._connectionStringComboBox.Name = "_connectionStringComboBox";
            this._connectionStringComboBox.Size = new System.Drawing.Size(656, 21);
            this._connectionStringComboBox.TabIndex = 8;
            // 
            // FrmGenerateToDatabase
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(780, 606);
            this.Controls.Add(this._connectionStringComboBox);
            this.Controls.Add(this._databaseEvolutionLabel);
            this.Controls.Add(this._connectionStringLinkLabel);
            this.Controls.Add(this._updateDatabaseButton);
            this.Controls.Add(this._connectButton);
            this.Controls.Add(this._codeTextBox);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "FrmGenerateToDatabase";
            this.ShowInTaskbar = false;
            this.Text = "Update Database";
            this.Load += new System.EventHandler(this.FrmGenerateToDatabase_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion

		public FrmGenerateToDatabase()
		{
			InitializeComponent();
		}
        /// <summary>
        /// Initializes 
        /// </summary>
        /// <param name="output">A database connection string can be 
        /// specified to automatically connect to that database</param>
        public void Init(Configuration.Output output, string codeFile, string modelPath)
        {
            // Only stores the values; nothing is read until Load runs.
            _output = output;
            _codeFile = codeFile;
            _modelPath = modelPath;
        }
        /// <summary>
        /// Null until Load has loaded the model successfully.
        /// </summary>
        public CModel Model
        {
            get { return _model; }
        }
        /// <summary>
        /// Reads the text box as currently edited, so any changes the user makes are what gets
        /// executed.
        /// </summary>
        public string Code
        {
            get { return _codeTextBox.Text; }
        }

        private void FrmGenerateToDatabase_Load(object sender, EventArgs e)
        {
            // Any failure here, such as an unreadable code file, an unloadable model or an output
            // without a Generator, shows the message and sets DialogResult to Abort, which closes
            // the form when it is shown as a dialog.
            try
            {
                _databaseEvolutionLabel.Text = "";
                this._codeTextBox.Text = System.IO.File.ReadAllText(_codeFile);
                CEngine engine = new CEngine();
                _model = engine.LoadModelFromFile(_modelPath);

                CCodeGeneratorHistory history = new CCodeGeneratorHistory();
                foreach (string dbString in history.GetDatabases(Model.ModelInfo.Prefix, _output.Generator.Path))
                {
                    _connectionStringComboBox.Items.Add(dbString);
                }
                // Preselects the output's saved connection string, which need not be one of the
                // history entries.
                _connectionStringComboBox.Text = _output.ConnectionString;
            }
            catch (Exception err)
            {
                MessageBox.Show(err.Message, "Generate to Database Failed");
                this.DialogResult = DialogResult.Abort;
            }
        }

        /// <summary>
        /// Connect to a database
        /// </summary>
        static public OdbcConnection ConnectToDatabase(string connectionString)
        {
            // Returns an open connection that the caller closes with CloseDatabaseConnection, or
            // null after showing a message when the string is empty, the connection cannot be
            // created or Open fails.
            if (string.IsNullOrEmpty(connectionString))
            {
                MessageBox.Show("The Connection String is empty", "Connect to Database Failed");
                return null;
            }
            try
            {
                OdbcConnection conn = new OdbcConnection(connectionString);
                try
                {
                    conn.Open();
                    return conn;
                }
                catch (Exception e)
                {
                    MessageBox.Show(e.Message, "Connection failed");
                    // A failed Open leaves the connection unused, so it is closed if needed and
                    // disposed before null is returned.
                    if (conn.State == System.Data.ConnectionState.Open)
                    {
                        conn.Close();
                    }
                    conn.Dispose();
                }
                return null;
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, "Connect to Database Failed");
                return null;
            }
        }
        static public void CloseDatabaseConnection(OdbcConnection conn)
        {
            try
            {
                // Errors while closing or disposing are shown rather than thrown, so callers carry
                // on after cleanup.
                if (conn.State == System.Data.ConnectionState.Open)
                {
                    conn.Close();
                }
                conn.Dispose();
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, "Close Database Connection Failed");
            }
        }
        private static void ExecuteCommand(OdbcConnection conn, string command)
        {
            // The execution error is held so the command is disposed before the exception is
            // rethrown to the caller.
            Exception err = null;
            try
            {
                OdbcCommand com = new OdbcCommand(command, conn);
                try
                {
                    com.ExecuteNonQuery();
                }
                catch (Exception e)
                {
                    err = e;
                }
                com.Dispose();
            }
            catch (Exception e)
            {
                err = e;
            }

            if (err != null)
            {
                throw err;
            }
        }
        /// <summary>
        /// Exact, case-sensitive match of a whole line against each configured delimiter value;
        /// false when the output has no file properties.
        /// </summary>
        private bool IsDelimiter(string s)
        {
            if (_output.FileProperties != null)
            {
                foreach (Configuration.Delimiter d in _output.FileProperties.Delimiters)
                {
                    if (string.Compare(s, d.Value) == 0)
                    {
                        return true;
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// Returns an empty array for no code and the whole code as one command when there are no
        /// delimiters. Otherwise lines collect until a delimiter line, which ends the current
        /// command and is itself dropped; splitting on CR and LF with empty entries removed also
        /// drops blank lines. For example lines "CREATE A", "GO", "CREATE B" with delimiter "GO"
        /// give "CREATE A\r\n" and "CREATE B".
        /// </summary>
        private string[] SplitCodeOnDelimiter()
        {
            if (string.IsNullOrEmpty(this.Code))
            {
                return new string[0];
            }
            if (_output.FileProperties == null || _output.FileProperties.Delimiters.Count == 0)
            {
                return new string[] { this.Code };
            }
            System.Collections.Generic.List<string> arr = new System.Collections.Generic.List<string>();

            string[] lines = this.Code.Split(new char[] { '\r','\n' }, StringSplitOptions.RemoveEmptyEntries);
            string buffer = "";
            foreach (string line in lines)
            {
                if (this.IsDelimiter(line))
                {
                    if (!string.IsNullOrEmpty(buffer))
                        arr.Add(buffer);
                    buffer = "";
                    continue;
                }
                buffer += line + "\r\n";
            }
            // Only the last command is trimmed; earlier ones keep their trailing line break.
            if (!string.IsNullOrEmpty(buffer.Trim()))
                arr.Add(buffer.Trim());

            return arr.ToArray();
        }
        /// <summary>
        /// Highest sequence number in the model log for the model prefix, read through a separate
        /// command built from the combo box text; any error yields 0, which the caller treats as
        /// the model not being in the database.
        /// </summary>
        private int GetDatabaseModelSequenceNumber()
        {
            int seqNb = 0;
            CDBCommand dbCommand;
            try
            {
                dbCommand = new CDBCommand(_connectionStringComboBox.Text);
                foreach (DBModelLog log in dbCommand.ListModelLog(Model.ModelInfo.Prefix))
                {
                    if (log.sequenceNumber > seqNb)
                        seqNb = log.sequenceNumber;
                }
            }
            catch (Exception) { }
            return seqNb;
        }

        private void _connectButton_Click(object sender, EventArgs e)
        {
            this.Cursor = Cursors.WaitCursor;
            OdbcConnection conn = ConnectToDatabase(_connectionStringComboBox.Text);
            if (conn != null)
            {
                // The connection string is stored on the output as soon as the database opens,
                // before the log is checked.
                _output.ConnectionString = _connectionStringComboBox.Text;
                int sequenceNb = GetDatabaseModelSequenceNumber();

                // For example a database at 3 and a model at 5 reports 2 evolutions; equal numbers
                // update only the views; a database ahead of the model does not enable the button.
                if (sequenceNb == 0)
                {
                    _databaseEvolutionLabel.Text = "The model does not exist in the selected database";
                    this._updateDatabaseButton.Enabled = true;
                }
                else if (sequenceNb < Model.SequenceNumber)
                {
                    _databaseEvolutionLabel.Text = "The target database will be updated. " + (Model.SequenceNumber - sequenceNb) + " evolution" + ((Model.SequenceNumber - sequenceNb) == 1 ? "" : "s") + " will be added.";
                    this._updateDatabaseButton.Enabled = true;
                }
                else if (sequenceNb == Model.SequenceNumber)
                {
                    _databaseEvolutionLabel.Text = "Only the database views will be updated";
                    this._updateDatabaseButton.Enabled = true;
                }
                else
                {
                    _databaseEvolutionLabel.Text = "The database has a higher sequence number than the model. The database cannot be updated using this version of the model.";
                }
                CloseDatabaseConnection(conn);
            }
            this.Cursor = Cursors.Default;
        }

        private void _updateDatabaseButton_Click(object sender, EventArgs e)
        {
            // Disabled for the whole run; only a later Connect enables it again.
            this._updateDatabaseButton.Enabled = false;
            this.Cursor = Cursors.WaitCursor;
            if (string.IsNullOrEmpty(this.Code))
            {
                MessageBox.Show("There is no code to update the database with", "Update Database Failed");
                this.Cursor = Cursors.Default;
                return;
            }
            if (string.IsNullOrEmpty(_connectionStringComboBox.Text))
            {
                MessageBox.Show("You must specify a connection string for the database you wish to update", "Update Database Failed");
                this.Cursor = Cursors.Default;
                return;
            }
            OdbcConnection conn = ConnectToDatabase(_connectionStringComboBox.Text);
            if (conn != null)
            {
                try
                {
                    // Commands run in order on one connection; the first failure stops the rest
                    // and skips the success message, and no transaction is opened here, so
                    // commands already run stay applied.
                    string[] commands = SplitCodeOnDelimiter();
                    foreach (string command in commands)
                    {
                        ExecuteCommand(conn, command);
                    }
                    MessageBox.Show("The database has been sucessfully updated", "Database Update Completed");
                    _databaseEvolutionLabel.Text = "The database has been sucessfully updated";
                    this.DialogResult = DialogResult.OK;
                }
                catch (Exception err)
                {
                    MessageBox.Show(err.Message, "Update Database Failed");
                }
                CloseDatabaseConnection(conn);

                // A history entry is written after every attempt that opened the connection,
                // successful or not, and logging errors are ignored.
                CCodeGeneratorHistory history = new CCodeGeneratorHistory();
                try
                {
                    history.Log(Model.ModelInfo.Prefix, _output.Generator.Path, _connectionStringComboBox.Text);
                }
                catch (Exception) { }
            }
            this.Cursor = Cursors.Default;
        }

        private void _connectionStringLinkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Opens the help page through the shell; failures are ignored.
            try
            {
                System.Diagnostics.Process.Start("http://www.modeling.example/Page_1_S.aspx?ITEM=1873");
            }
            catch (Exception) { }
        }
		#endregion
    }
}
