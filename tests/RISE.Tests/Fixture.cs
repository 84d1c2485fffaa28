using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using BelmeVo.RISE_Visual_Modeling.Configuration;
using RISE.Database;
using RISE.Engine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace RISE.Tests
{
    /// <summary>
    /// Test helpers: a solution folder with a model, the database, and the dialogs.
    /// </summary>
    static class Fixture
    {
        public static readonly string ConnectionString = Environment.GetEnvironmentVariable("RISE_TEST_CONNECTION") ??
            "Driver={PostgreSQL Unicode};Server=127.0.0.1;Port=5432;Database=rise_test;Uid=rise;Pwd=rise";

        public static readonly string GeneratorPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "CodeGenerator.exe");

        /// <summary>
        /// A new solution folder holding the project Orders with a Database folder and the model
        /// Orders.rise (prefix ord).
        /// </summary>
        public static string Solution(int sequenceNumber = 3)
        {
            string folder = Path.Combine(Path.GetTempPath(), "rise-" + Guid.NewGuid());
            Directory.CreateDirectory(Path.Combine(folder, "Orders", "Database"));
            File.WriteAllText(Path.Combine(folder, "Orders", "Orders.csproj"), "<Project Sdk=\"Microsoft.NET.Sdk\"></Project>");
            WriteModel(Path.Combine(folder, "Orders", "Orders.rise"), sequenceNumber);
            return folder;
        }

        public static void WriteModel(string path, int sequenceNumber)
        {
            File.WriteAllText(path, "<Model Name=\"Orders\" Prefix=\"ord\" Guid=\"4a1e\" Version=\"1\" SequenceNumber=\"" + sequenceNumber + "\" />");
        }

        /// <summary>
        /// Writes the model's settings with one generator and its outputs, nested under the model
        /// as Generate Code leaves them.
        /// </summary>
        public static Settings WriteSettings(string solution, string generatorPath, params Output[] outputs)
        {
            string project = Path.Combine(solution, "Orders");
            Settings settings = new Settings(Path.Combine(project, "Orders.config.xml"));
            Generator generator = new Generator(generatorPath);
            settings.AddGenerator(generator);
            foreach (Output output in outputs)
                generator.AddOutput(output);
            settings.Save();
            new VisualStudio.FolderProject(null, Path.Combine(project, "Orders.csproj")).AddDependentFile(settings.Path, "Orders.rise");
            return settings;
        }

        /// <summary>
        /// An output of the kind given, placed in the project folder given.
        /// </summary>
        public static Output Placed(string fileName, ETypeOfCode type, string projectPath)
        {
            CFileProperties file = new CFileProperties();
            file.Name = fileName;
            file.Type = type;
            file.Delimiter.Add("GO");
            Output output = new Output(file);
            output.ProjectName = "Orders";
            output.ProjectPath = projectPath;
            return output;
        }

        /// <summary>
        /// Runs the code generator stand-in on the model into a new folder.
        /// </summary>
        public static string Generate(string modelPath)
        {
            string folder = Path.Combine(Path.GetTempPath(), "rise-" + Guid.NewGuid());
            Directory.CreateDirectory(folder);
            System.Diagnostics.Process.Start(GeneratorPath, "\"" + modelPath + "\" \"" + folder + "\"").WaitForExit();
            return folder;
        }

        /// <summary>
        /// Drops what the tests and the generated scripts create.
        /// </summary>
        public static CDBCommand EmptyDatabase()
        {
            CDBCommand db = new CDBCommand(ConnectionString);
            db.Run(new[] { "drop table if exists \"t_rise_u_log\" cascade", "drop table if exists \"t_rise_u_model\" cascade", "drop table if exists \"t_test\"" });
            return db;
        }

        public static object Get(object o, string field)
        {
            return o.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
        }

        public static object Call(object o, string method, params object[] args)
        {
            return o.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance, null, args.Select(a => a.GetType()).ToArray(), null).Invoke(o, args);
        }

        public static void Click(object o, string button)
        {
            ((IButtonControl)Get(o, button)).PerformClick();
        }

        /// <summary>
        /// Runs the action while a timer hands each dialog it opens to handle, topmost first, until
        /// handle returns true for it; handle runs from the dialog's message loop, so it may open
        /// more dialogs. Message boxes are answered OK and their caption and text returned. A
        /// dialog left open for a minute is closed, and a failure in handle closes the dialog and
        /// is thrown afterwards.
        /// </summary>
        public static List<string> Dialogs(Action action, Func<Form, bool> handle)
        {
            List<string> messages = new List<string>();
            HashSet<Form> handled = new HashSet<Form>();
            Exception failure = null;
            DateTime start = DateTime.Now;
            Timer timer = new Timer();
            timer.Interval = 100;
            timer.Tick += (sender, e) =>
            {
                Form form = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible && !handled.Contains(f));
                if (form == null)
                    return;
                handled.Add(form);
                if (form.GetType().Name == "MessageBoxForm")
                {
                    messages.Add(form.Text + ": " + Get(form, "msgbox_text"));
                    form.DialogResult = DialogResult.OK;
                    return;
                }
                if (DateTime.Now - start > TimeSpan.FromMinutes(1))
                {
                    messages.Add("Timed out: " + form.Text);
                    form.Close();
                    return;
                }
                form.BeginInvoke(new Action(() =>
                {
                    try
                    {
                        if (!handle(form))
                            handled.Remove(form);
                    }
                    catch (Exception exception)
                    {
                        failure = failure ?? exception;
                        form.Close();
                    }
                }));
            };
            timer.Start();
            try
            {
                action();
            }
            finally
            {
                timer.Stop();
                timer.Dispose();
            }
            if (failure != null)
                throw new Exception(failure.Message, failure);
            return messages;
        }
    }
}
