// Stand-in for Visual Studio as the host of the RISE Visual Modeling package, which can't run here.
// It does what Visual Studio does for the package and no more: it opens a solution folder, creates
// the package, sites it with the DTE and a menu command service, selects the given item and
// invokes the given command:
//   VisualStudio.exe <solution folder> GenerateCode|UpdateDatabase|RISE [<item path>]
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.IO;
using System.Windows.Forms;
using EnvDTE;
using BelmeVo.RISE_Visual_Modeling;

namespace VisualStudio
{
    public class Program
    {
        /// <summary>
        /// Keeps the commands that the package adds, so that they can be found by their ID.
        /// </summary>
        private class HostMenuCommandService : MenuCommandService
        {
            public List<MenuCommand> Commands = new List<MenuCommand>();

            public HostMenuCommandService(IServiceProvider serviceProvider) : base(serviceProvider)
            {
            }

            public override void AddCommand(MenuCommand command)
            {
                base.AddCommand(command);
                Commands.Add(command);
            }
        }

        [STAThread]
        static int Main(string[] args)
        {
            if (args.Length < 2)
            {
                Console.Error.WriteLine("usage: VisualStudio.exe <solution folder> GenerateCode|UpdateDatabase|RISE [<item path>]");
                return 2;
            }
            try
            {
                Run(args[0], args[1], args.Length > 2 ? args[2] : null);
                return 0;
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e.Message);
                return 1;
            }
        }

        /// <summary>
        /// Loads the package over the solution folder and invokes the command (the name of its ID
        /// in PkgCmdIDList, without "cmdid") on the item.
        /// </summary>
        public static void Run(string solutionFolder, string command, string itemPath)
        {
            Dte dte = new Dte(solutionFolder);
            if (itemPath != null)
            {
                ProjectItem item = dte.Solution.FindProjectItem(itemPath);
                if (item == null)
                    throw new ArgumentException("The item " + itemPath + " is not in the solution " + solutionFolder);
                dte.Select(item);
            }

            ServiceContainer services = new ServiceContainer();
            HostMenuCommandService menuCommandService = new HostMenuCommandService(services);
            services.AddService(typeof(IMenuCommandService), menuCommandService);
            services.AddService(typeof(DTE), dte);
            RISE_Visual_ModelingPackage package = new RISE_Visual_ModelingPackage();
            package.SetSite(services);

            System.Reflection.FieldInfo field = typeof(RISE_Visual_ModelingPackage).Assembly.GetType("BelmeVo.RISE_Visual_Modeling.PkgCmdIDList").GetField("cmdid" + command);
            if (field == null)
                throw new ArgumentException("Unknown command " + command);
            uint id = (uint)field.GetValue(null);
            foreach (MenuCommand menuCommand in menuCommandService.Commands)
            {
                if (menuCommand.CommandID.ID == id)
                    menuCommandService.GlobalInvoke(menuCommand.CommandID);
            }
        }
    }
}
