// Stand-in for the RISE modeling engine (RISE.Engine), a separate product that can't be had here.
// It holds only the members that RISE Visual Modeling and the code generator stand-in call. A model
// file (.rise) is a plain XML file of this stand-in's own:
// <Model Name="Orders" Prefix="ord" Guid="..." Version="1" SequenceNumber="3" />
using System.Xml;

namespace RISE.Engine
{
    public class CEngine
    {
        public CModel LoadModelFromFile(string path)
        {
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.Load(path);
            XmlElement root = xmlDoc.DocumentElement;

            CModel model = new CModel();
            model.ModelInfo.Name = root.GetAttribute("Name");
            model.ModelInfo.Prefix = root.GetAttribute("Prefix");
            model.ModelInfo.Guid = root.GetAttribute("Guid");
            model.ModelInfo.Version = XmlConvert.ToInt32(root.GetAttribute("Version"));
            model.SequenceNumber = XmlConvert.ToInt32(root.GetAttribute("SequenceNumber"));
            return model;
        }
    }

    public class CModel
    {
        private CModelInfo _modelInfo = new CModelInfo();

        public CModelInfo ModelInfo
        {
            get { return _modelInfo; }
        }

        /// <summary>
        /// Number of the model's last evolution.
        /// </summary>
        public int SequenceNumber { get; set; }
    }

    public class CModelInfo
    {
        public string Name { get; set; }
        public string Prefix { get; set; }
        public string Guid { get; set; }
        public int Version { get; set; }
    }
}
