using System;
using System.IO;
using System.Windows.Forms;
using RISE.Engine;
using BelmeVo.RISE_Visual_Modeling.Configuration;

namespace BelmeVo.RISE_Visual_Modeling
{
    /// <summary>
    /// Asks for the executable of a code generator. It offers the installed generators that the
    /// settings don't hold yet, and closes with OK only on an existing file that the settings don't
    /// hold.
    /// </summary>
    public partial class FrmAddGenerator : Form
    {
        #region private data members
        private Settings _settings;
        private string _title;
        private string _path;
        #endregion //private data members

        public FrmAddGenerator()
        {
            InitializeComponent();
        }

        #region _FrmAddGenerator_ public methods

        /// <summary>
        /// Call this before showing the form. A non-empty title replaces the default caption, and
        /// a non-empty path is preset.
        /// </summary>
        public void Init(Settings settings, string title, string path)
        {
            _settings = settings;
            _title = title;
            _path = path;
        }

        /// <summary>
        /// Path of the chosen code generator.
        /// </summary>
        public string CodeGenerator
        {
            get { return _codeGeneratorComboBox.Text; }
        }

        #endregion //_FrmAddGenerator_ public methods

        #region _FrmAddGenerator_ event handlers

        private void FrmAddGenerator_Load(object sender, EventArgs e)
        {
            if (!string.IsNullOrEmpty(_title))
                Text = _title;

            try
            {
                foreach (string generatorPath in new CCodeGeneratorHistory().GetGenerators(null))
                {
                    if (_settings == null || _settings.FindGeneratorByPath(generatorPath) == null)
                        _codeGeneratorComboBox.Items.Add(generatorPath);
                }
            }
            catch (Exception)
            {
            }

            if (!string.IsNullOrEmpty(_path))
                _codeGeneratorComboBox.Text = _path;
        }

        private void _browseButton_Click(object sender, EventArgs e)
        {
            if (!string.IsNullOrEmpty(CodeGenerator))
                _openFileDialog.FileName = CodeGenerator;
            if (_openFileDialog.ShowDialog(this) == DialogResult.OK)
                _codeGeneratorComboBox.Text = _openFileDialog.FileName;
        }

        private void _okButton_Click(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(CodeGenerator))
            {
                MessageBox.Show("You must select a Code Generator", "Add Code Generator Failed");
                return;
            }
            if (!File.Exists(CodeGenerator))
            {
                MessageBox.Show("The Code Generator \"" + CodeGenerator + "\" could not be found", "Add Code Generator Failed");
                return;
            }
            if (_settings != null && _settings.FindGeneratorByPath(CodeGenerator) != null)
            {
                MessageBox.Show("The Code Generator \"" + CodeGenerator + "\" has already been added", "Add Code Generator Failed");
                return;
            }
            this.DialogResult = DialogResult.OK;
        }

        #endregion //_FrmAddGenerator_ event handlers
    }
}
