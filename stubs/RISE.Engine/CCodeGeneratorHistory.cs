// Stand-in for the RISE engine's code generator history (RISE.Engine): the databases that code
// generators' scripts were run on, per model prefix. It is kept in History.xml in the RISE Editor's
// "Code Generation" folder under application data, so it lasts from one run to the next.
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace RISE.Engine
{
    public class CCodeGeneratorHistory
    {
        private string _historyFile = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), @"RISE to Galletia Software\RISE Editor\Code Generation", "History.xml");

        /// <summary>
        /// Records that the script of the generator for the model prefix was run on the database.
        /// </summary>
        public void Log(string prefix, string generatorPath, string connectionString)
        {
            XmlDocument xmlDoc = Load();
            XmlElement entry = xmlDoc.CreateElement("Database");
            entry.SetAttribute("Prefix", prefix);
            entry.SetAttribute("Generator", generatorPath);
            entry.SetAttribute("ConnectionString", connectionString);
            xmlDoc.DocumentElement.AppendChild(entry);
            Directory.CreateDirectory(Path.GetDirectoryName(_historyFile));
            xmlDoc.Save(_historyFile);
        }

        /// <summary>
        /// The connection strings logged for the model prefix and generator, each once.
        /// </summary>
        public List<string> GetDatabases(string prefix, string generatorPath)
        {
            List<string> databases = new List<string>();
            foreach (XmlElement entry in Load().DocumentElement.ChildNodes)
            {
                if (entry.GetAttribute("Prefix") == prefix && string.Compare(entry.GetAttribute("Generator"), generatorPath, true) == 0 && !databases.Contains(entry.GetAttribute("ConnectionString")))
                    databases.Add(entry.GetAttribute("ConnectionString"));
            }
            return databases;
        }

        /// <summary>
        /// The generators logged for the model prefix, each once; all of them when prefix is null.
        /// </summary>
        public List<string> GetGenerators(string prefix)
        {
            List<string> generators = new List<string>();
            foreach (XmlElement entry in Load().DocumentElement.ChildNodes)
            {
                if ((prefix == null || entry.GetAttribute("Prefix") == prefix) && !generators.Contains(entry.GetAttribute("Generator")))
                    generators.Add(entry.GetAttribute("Generator"));
            }
            return generators;
        }

        private XmlDocument Load()
        {
            XmlDocument xmlDoc = new XmlDocument();
            if (File.Exists(_historyFile))
                xmlDoc.Load(_historyFile);
            else
                xmlDoc.AppendChild(xmlDoc.CreateElement("History"));
            return xmlDoc;
        }
    }
}
