// Stand-in for the RISE engine's code generator result (RISE.Engine): the files that a code
// generator lists in its result file, codegenerator.result, an XML file of this stand-in's own:
// <Files><File Name="a.cs" Parent="" Type="ApplicationSource" OverwriteBehavior="Overwrite">
//   <Delimiter>GO</Delimiter></File></Files>
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace RISE.Engine
{
    public enum ETypeOfCode
    {
        ApplicationSource,
        ConfigurationData,
        CustomCode,
        DATABASE,
        ScriptSQL_Incremental,
        ScriptSQL_NonIncremental
    }

    public enum EOverwriteBehavior
    {
        Overwrite,
        DoNotOverwrite
    }

    public class CFileProperties
    {
        private List<string> _delimiter = new List<string>();

        public string Name { get; set; }
        public string Parent { get; set; }
        public ETypeOfCode Type { get; set; }
        public EOverwriteBehavior OverwriteBehavior { get; set; }

        /// <summary>
        /// The lines that separate the batches of a script.
        /// </summary>
        public List<string> Delimiter
        {
            get { return _delimiter; }
        }
    }

    public class CCodeGeneratorResult
    {
        private List<CFileProperties> _files = new List<CFileProperties>();

        public List<CFileProperties> Files
        {
            get { return _files; }
        }

        public CCodeGeneratorResult()
        {
        }

        /// <summary>
        /// A missing result file gives no files.
        /// </summary>
        public CCodeGeneratorResult(string resultFile)
        {
            if (!File.Exists(resultFile))
                return;

            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.Load(resultFile);
            foreach (XmlElement fileNode in xmlDoc.DocumentElement.GetElementsByTagName("File"))
            {
                CFileProperties file = new CFileProperties();
                file.Name = fileNode.GetAttribute("Name");
                file.Parent = fileNode.GetAttribute("Parent");
                file.Type = (ETypeOfCode)Enum.Parse(typeof(ETypeOfCode), fileNode.GetAttribute("Type"));
                file.OverwriteBehavior = (EOverwriteBehavior)Enum.Parse(typeof(EOverwriteBehavior), fileNode.GetAttribute("OverwriteBehavior"));
                foreach (XmlElement delimiterNode in fileNode.GetElementsByTagName("Delimiter"))
                {
                    file.Delimiter.Add(delimiterNode.InnerText);
                }
                Files.Add(file);
            }
        }

        public void Save(string resultFile)
        {
            using (XmlTextWriter writer = new XmlTextWriter(resultFile, System.Text.Encoding.UTF8))
            {
                writer.Formatting = Formatting.Indented;
                writer.WriteStartElement("Files");
                foreach (CFileProperties file in Files)
                {
                    writer.WriteStartElement("File");
                    writer.WriteAttributeString("Name", file.Name);
                    writer.WriteAttributeString("Parent", file.Parent ?? "");
                    writer.WriteAttributeString("Type", file.Type.ToString());
                    writer.WriteAttributeString("OverwriteBehavior", file.OverwriteBehavior.ToString());
                    foreach (string delimiter in file.Delimiter)
                    {
                        writer.WriteElementString("Delimiter", delimiter);
                    }
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
            }
        }
    }
}
