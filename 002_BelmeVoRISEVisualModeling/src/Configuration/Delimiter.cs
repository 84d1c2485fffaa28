/*
 * Holds one delimiter string for a file's output properties and tracks whether it has changed
 * since it was last loaded or saved. It is built from a plain string, which leaves it dirty, or
 * from a Delimiter XML node, which leaves it clean. FileProperties owns a list of these and calls
 * Save on each one inside its own Delimiters element, and each Save clears the flag.
 */
using System;
using System.Xml;
using RISE.Engine;

namespace BelmeVo.RISE_Visual_Modeling.Configuration
{
    public class Delimiter
    {
        #region Variables
        /// <summary>
        /// Stays null when the XML node has no Value child.
        /// </summary>
        private string _value;
        #endregion

        #region Properties
        public string Value
        {
            get { return _value; }
            // Marks the object dirty on every assignment, even when the new value equals the old
            // one.
            set { _value = value; _dirty = true; }
        }
        public bool Dirty
        {
            get { return _dirty; }
            set { _dirty = value; }
        }
        /// <summary>
        /// Starts out true; only the XML constructor and Save reset it.
        /// </summary>
        private bool _dirty = true;
        #endregion

        #region Constructors
        public Delimiter(string value)
        {
            Value = value;
            Dirty = true;
        }
        public Delimiter(XmlNode xmlNode)
        {
            // Assigns the field directly, so the dirty flag is left alone until the end. If
            // several Value children exist, the last one wins.
            foreach (XmlNode node in xmlNode.ChildNodes)
            {
                if (String.Compare(Definition.Settings.Generators.Generator.OutputContainer.Output.FileProperties.Delimiters.Delimiter.Elements.Value, node.LocalName, true) == 0)
                {
                    _value = node.InnerText;
                }
            }

            // The object now matches what is stored, so it starts clean.
            Dirty = false;
        }
        #endregion

        #region Serialization
        /// <summary>
        /// Writes a Delimiter element holding one Value child with the current text. The caller
        /// must already have opened the enclosing Delimiters element.
        /// </summary>
        public void Save(XmlTextWriter writer)
        {
            writer.WriteStartElement(
                Definition.Prefix,
                Definition.Settings.Generators.Generator.OutputContainer.Output.FileProperties.Delimiters.Delimiter.Name,
                Definition.NS
                );
            writer.WriteElementString(
                Definition.Prefix,
                Definition.Settings.Generators.Generator.OutputContainer.Output.FileProperties.Delimiters.Delimiter.Elements.Value,
                Definition.NS,
                Value
                );
            writer.WriteEndElement();

            // Only this object's flag is cleared; the owning FileProperties keeps its own flag.
            Dirty = false;
        }
        #endregion
    }
}
