/*
 * Checks the licence gate in front of the RISE commands by watching which dialogs open. The
 * licence lives in a file under the user's application data, and the third line of that file holds
 * the date the licence is valid until. Tests that change this file put the old contents back
 * afterwards, and the file is shared with every other test. Activation is checked against a
 * licensing server started locally, and the RISE dialog is checked against a registry key and the
 * generator history.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Windows.Forms;
using BelmeVo.RISE_Visual_Modeling;
using RISE.Engine;
using Xunit;
using static RISE.Tests.Fixture;

namespace RISE.Tests
{
    public class LicenseTests
    {
        /// <summary>
        /// The file is shared by every test that runs a command, so it relies on the fixture's
        /// assembly-wide setting that turns off parallel test runs.
        /// </summary>
        static readonly string LicenseFile = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), @"RISE to Galletia Software\RISE Visual Modeling", "License.txt");

        /// <summary>
        /// Runs Generate Code and gives the titles of the dialogs it opened, each closed unanswered.
        /// </summary>
        static List<string> GenerateCode()
        {
            string solution = Solution();
            List<string> titles = new List<string>();
            // Every dialog is closed unanswered and handle returns true, so each dialog gives one
            // title; under a valid licence only Generate Code opens.
            Dialogs(() => VisualStudio.Program.Run(solution, "GenerateCode", Path.Combine(solution, "Orders", "Orders.rise")), form =>
            {
                titles.Add(form.Text);
                form.Close();
                return true;
            });
            return titles;
        }

        [Fact]
        public void TheFirstUseCreatesAFourteenDayTrialThatLetsTheCommandRun()
        {
            Assert.Equal(new[] { "Generate Code" }, GenerateCode());
            // The third line of the file holds the trial's end date, which lands between 13 and 14
            // days ahead of now.
            DateTime validUntil = DateTime.Parse(File.ReadAllLines(LicenseFile)[2]);
            Assert.InRange(validUntil, DateTime.Now.AddDays(13), DateTime.Now.AddDays(14));
        }

        [Fact]
        public void AnAlteredOrExpiredLicenseBringsFrmActivateAndTheCommandDoesNotRun()
        {
            // Running once first makes sure a licence file exists to alter and to restore.
            GenerateCode();
            string[] license = File.ReadAllLines(LicenseFile);
            try
            {
                string[] altered = (string[])license.Clone();
                // Moving the date a year ahead without updating the file's sums makes the licence
                // count as expired. Only the expiry dialog opens, and Generate Code does not.
                altered[2] = DateTime.Now.AddYears(1).ToString("s");
                File.WriteAllLines(LicenseFile, altered);
                Assert.Equal(new[] { "Your Trial Version has Expired" }, GenerateCode());

                Type type = typeof(FrmActivate).Assembly.GetType("BelmeVo.RISE_Visual_Modeling.Configuration.License");
                object expired = Activator.CreateInstance(type);
                BindingFlags flags = BindingFlags.NonPublic | BindingFlags.Instance;
                type.GetField("_validUntil", flags).SetValue(expired, (DateTime?)DateTime.Now.AddMinutes(-1));
                // The sum fields are filled from the object's own InstallationSum and
                // VerificationSum, so a date one minute in the past is the only thing that fails.
                type.GetField("_installationSum", flags).SetValue(expired, type.GetProperty("InstallationSum").GetValue(expired));
                type.GetField("_verificationSum", flags).SetValue(expired, type.GetProperty("VerificationSum").GetValue(expired));
                type.GetMethod("Save").Invoke(expired, null);
                Assert.Equal(new[] { "Your Trial Version has Expired" }, GenerateCode());
            }
            finally
            {
                File.WriteAllLines(LicenseFile, license);
            }
        }

        [Fact]
        public void ActivateRefusesAnEmptyCodeAndACodeThatTheLicensingServiceRefuses()
        {
            HttpListener licensing = LicensingServer.Program.Start("http://127.0.0.1:8732/");
            System.Configuration.ApplicationSettingsBase settings = (System.Configuration.ApplicationSettingsBase)typeof(FrmActivate).Assembly.GetType("BelmeVo.RISE_Visual_Modeling.Properties.Settings").GetProperty("Default").GetValue(null);
            // The application setting holding the licensing web service's address is pointed at
            // the local server, so activation calls reach it.
            settings["RISEVisualModeling_WS_IPublicLicensing_IPublicLicensing"] = "http://127.0.0.1:8732/IPublicLicensing.asmx";
            List<string> titles = new List<string>();
            List<string> messages;
            try
            {
                messages = Dialogs(() => VisualStudio.Program.Run(Solution(), "RISE", null), form =>
                {
                    titles.Add(form.Text);
                    if (form is FrmInstallRISE)
                    {
                        // From the RISE dialog, the activate link opens the activation form. That
                        // form's titles follow RISE in the list because it is handled from within
                        // this handler.
                        Call(form, "_activateLinkLabel_LinkClicked", form, new LinkLabelLinkClickedEventArgs(null));
                        form.Close();
                        return true;
                    }
                    // The first click has no code; the second sends a well-formed code that the
                    // service refuses. The form stays open after both.
                    Click(form, "_activateButton");
                    ((TextBox)Get(form, "_licenseTextBox")).Text = "3f2504e0-4f89-11d3-9a0c-0305e82c3301";
                    Click(form, "_activateButton");
                    Assert.True(form.Visible);
                    form.Close();
                    return true;
                });
            }
            finally
            {
                licensing.Stop();
            }
            Assert.Equal(new[] { "RISE", "Activate RISE Visual Modeling" }, titles);
            Assert.Equal(new[] { "Activation Failed: You must enter an activation license", "Activation Failed: The activation license is not valid" }, messages);
        }

        [Fact]
        public void TheRISEDialogShowsTheEditorTheGeneratorsAndTheTrial()
        {
            // Creating this key under the current user makes the editor count as installed; it is
            // deleted again in the finally block.
            Microsoft.Win32.Registry.CurrentUser.CreateSubKey(@"Software\RISE to Galletia Software\RISE Editor").Close();
            new CCodeGeneratorHistory().Log("ord", "/generators/first.exe", ConnectionString);
            new CCodeGeneratorHistory().Log("stk", "/generators/second.exe", ConnectionString);
            // The expected count is read back from the history after both entries are logged,
            // since the database may already hold others.
            int generators = new CCodeGeneratorHistory().GetGenerators(null).Count;
            bool[] visible = null;
            string installed = null;
            try
            {
                Dialogs(() => VisualStudio.Program.Run(Solution(), "RISE", null), form =>
                {
                    visible = new[] { "_riseAlreadyInstalledLabel", "_codeGeneratorsAlreadyInstalled", "_fullVersionActivatedLabel", "_activateLinkLabel" }.Select(label => ((Control)Get(form, label)).Visible).ToArray();
                    installed = ((Label)Get(form, "_codeGeneratorsAlreadyInstalled")).Text;
                    Assert.True(((LinkLabel)Get(form, "_activateLinkLabel")).Enabled);
                    Call(form, "_downloadRISELinkLabel_LinkClicked", form, new LinkLabelLinkClickedEventArgs(null));
                    Click(form, "_closeButton");
                    return true;
                });
            }
            finally
            {
                Microsoft.Win32.Registry.CurrentUser.DeleteSubKey(@"Software\RISE to Galletia Software\RISE Editor");
            }
            // The editor and generator labels and the activate link show, while the full-version
            // label stays hidden under the trial.
            Assert.Equal(new[] { true, true, false, true }, visible);
            Assert.Equal("You currently have " + generators + " Code Generators installed", installed);
        }
    }
}
