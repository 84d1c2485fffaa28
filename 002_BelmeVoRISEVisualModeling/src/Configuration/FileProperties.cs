/*
 * Holds a generated file's output settings: an overwrite behavior, a code type and a list of
 * delimiters, all kept as strings. One constructor copies them from the engine's CFileProperties,
 * turning values into text with ToString and wrapping each delimiter string in a new Delimiter;
 * the object stays dirty. The other constructor reads a FileProperties XML node and ends clean.
 * Save writes the element with its children and delegates each delimiter to Delimiter.Save, so the
 * two classes keep separate dirty flags.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using RISE.Engine;

namespace BelmeVo.RISE_Visual_Modeling.Configuration
{
    public class FileProperties
    {
        #region Variables
        /// <summary>
        /// True from construction. Only the XML constructor and Save reset it.
        /// </summary>
        private bool _dirty = true;
        
        private string _overwriteBehavior;
        private string _typeOfCode;
        /// <summary>
        /// Created with the object, so Delimiters is never null even when no delimiters are loaded.
        /// </summary>
        private List<Delimiter> _delimiters = new List<Delimiter>();
        #endregion

        #region Properties
        public string OverwriteBehavior
        {
            get { return _overwriteBehavior; }
            set { _overwriteBehavior = value; _dirty = true; }
        }
        public string TypeOfCode
        {
            get { return _typeOfCode; }
            set { _typeOfCode = value; _dirty = true; }
        }
        /// <summary>
        /// Returns the list itself, so callers can add or remove entries directly, and doing so
        /// does not set _dirty.
        /// </summary>
        public List<Delimiter> Delimiters
        {
            get { return _delimiters; }
        }

        public bool Dirty
        {
            get { return _dirty; }
            set { _dirty = value; }
        }
        #endregion

        #region Constructors
        public FileProperties(CFileProperties fileProperties)
        {
            // The source values are reduced to strings here, so later code sees text, not the
            // engine's types.
            OverwriteBehavior = fileProperties.OverwriteBehavior.ToString();
            TypeOfCode = fileProperties.Type.ToString();

            // add the delimiters
            foreach (string delimiter in fileProperties.Delimiter)
            {
                // Each delimiter created from a string starts out dirty.
                Delimiters.Add(new Delimiter(delimiter));
            }
        }
        public FileProperties(XmlNode xmlNode)
        {
            // Children are matched by local name ignoring case, and unknown children are skipped.
            // A repeated text element overwrites the earlier one, while each Delimiters wrapper
            // found appends to the list.
            foreach (XmlNode node in xmlNode.ChildNodes)
            {
                if (String.Compare(Definition.Settings.Generators.Generator.OutputContainer.Output.FileProperties.Elements.OverwriteBehavior, node.LocalName, true) == 0)
                {
                    _overwriteBehavior = node.InnerText;
                } 
                else if (String.Compare(Definition.Settings.Generators.Generator.OutputContainer.Output.FileProperties.Elements.TypeOfCode, node.LocalName, true) == 0)
                {
                    _typeOfCode = node.InnerText;
                }
                else if (String.Compare(Definition.Settings.Generators.Generator.OutputContainer.Output.FileProperties.Delimiters.Name, node.LocalName, true) == 0)
                {
                    // Inside the wrapper, only Delimiter children are kept; other nodes are
                    // ignored.
                    foreach (XmlNode subNode in node.ChildNodes)
                    {
                        if (String.Compare(Definition.Settings.Generators.Generator.OutputContainer.Output.FileProperties.Delimiters.Delimiter.Name, subNode.LocalName, true) == 0)
                        {
                            Delimiters.Add(new Delimiter(subNode));
                        }
                    }
                }
            }
            // Both this object and the delimiters just loaded are clean now, since each Delimiter
            // clears its own flag.
            Dirty = false;
        }
        #endregion

        #region Serialization
        /// <summary>
        /// Writes a FileProperties element holding OverwriteBehavior, TypeOfCode and, when there
        /// are entries, a Delimiters wrapper with one Delimiter per list item, in list order.
        /// </summary>
        public void Save(XmlTextWriter writer)
        {
            writer.WriteStartElement(
                Definition.Prefix,
                Definition.Settings.Generators.Generator.OutputContainer.Output.FileProperties.Name,
                Definition.NS);

            writer.WriteElementString(
                Definition.Prefix,
                Definition.Settings.Generators.Generator.OutputContainer.Output.FileProperties.Elements.OverwriteBehavior,
                Definition.NS,
                OverwriteBehavior
                );
            writer.WriteElementString(
                Definition.Prefix,
                Definition.Settings.Generators.Generator.OutputContainer.Output.FileProperties.Elements.TypeOfCode,
                Definition.NS,
                TypeOfCode
                );
            // Skipping the empty wrapper still round-trips: on load, a missing Delimiters element
            // leaves the list empty.
            if (Delimiters.Count > 0)
            {
                writer.WriteStartElement(
                    Definition.Prefix,
                    Definition.Settings.Generators.Generator.OutputContainer.Output.FileProperties.Delimiters.Name,
                    Definition.NS);
                foreach (Delimiter delimiter in Delimiters)
                {
                    delimiter.Save(writer);
                }
                writer.WriteEndElement();
            }

            // Closes the FileProperties element opened at the start of this method.
            writer.WriteEndElement();

            // Clears only this object's flag; each Delimiter written above has already cleared its
            // own.
            Dirty = false;
        }
        #endregion
    }
}
