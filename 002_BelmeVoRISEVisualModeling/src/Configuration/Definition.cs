/*
 * Defines, as nested constant classes, the XML element names for the visual modeling settings
 * file, with the namespace URI and prefix used when writing them. The nesting follows the element
 * tree: Settings, Generators, Generator, OutputContainer, Output, FileProperties, Delimiters,
 * Delimiter. Each class's Name is that element's local name, and its Elements class names the
 * text-only children beneath it. The loaders in FileProperties and Delimiter match these names
 * against a node's LocalName with a case-insensitive compare, and the Save methods write them with
 * Prefix and NS. Renaming a constant therefore changes both output and recognition, and elements
 * saved under the old name are then skipped without error when read.
 */
namespace BelmeVo.RISE_Visual_Modeling.Configuration
{
    public class Definition
    {
        #region NS
        /// <summary>
        /// The Save methods pass this URI to every start element and element string they write. The
        /// loaders compare only LocalName, so a file with another namespace is still read.
        /// </summary>
        public const string NS = "http://www.sylebex.com/RISE/IntegrationPackage/RISEVisualModeling";
        #endregion

        #region Prefix
        /// <summary>
        /// Written in front of each element name, so Delimiter comes out as RVM:Delimiter. Reading
        /// ignores prefixes, so changing this does not stop older files from loading.
        /// </summary>
        public const string Prefix = "RVM";
        #endregion

        #region Settings
        public class Settings
        {
            public const string Name = "Settings";

            #region Generators
            public class Generators
            {
                public const string Name = "Generators";
                #region Generator
                public class Generator
                {
                    public const string Name = "Generator";

                    #region Elements
                    public class Elements
                    {
                        /// <summary>
                        /// A text child that sits directly under a Generator element.
                        /// </summary>
                        public const string Path = "Path";
                    }
                    #endregion

                    #region OutputContainer
                    public class OutputContainer
                    {
                        public const string Name = "OutputContainer";
                        #region Output
                        public class Output
                        {
                            public const string Name = "Output";

                            #region Elements
                            /// <summary>
                            /// Text children that sit directly under an Output element, one value
                            /// each.
                            /// </summary>
                            public class Elements
                            {
                                public const string ProjectName = "ProjectName";
                                public const string ProjectPath = "ProjectPath";
                                public const string FileName = "FileName";
                                public const string ParentFileName = "ParentFileName";
                                public const string ConnectionString = "ConnectionString";
                            }
                            #endregion
                            #region FileProperties
                            /// <summary>
                            /// Name is the wrapper that FileProperties.Save opens, and Elements
                            /// names its two text children.
                            /// </summary>
                            public class FileProperties
                            {
                                public const string Name = "FileProperties";
                               
                                #region Elements
                                public class Elements
                                {
                                    public const string OverwriteBehavior = "OverwriteBehavior";
                                    public const string TypeOfCode = "TypeOfCode";
                                }
                                #endregion

                                #region Delimiters
                                /// <summary>
                                /// Wrapper around the Delimiter entries; FileProperties.Save writes
                                /// it only when the list has at least one entry.
                                /// </summary>
                                public class Delimiters
                                {
                                    public const string Name = "Delimiters";

                                    #region Delimiter
                                    public class Delimiter
                                    {
                                        public const string Name = "Delimiter";

                                        #region Elements
                                        public class Elements
                                        {
                                            /// <summary>
                                            /// A node named value or VALUE also matches, because
                                            /// the compare ignores case.
                                            /// </summary>
                                            public const string Value = "Value";
                                        }
                                        #endregion
                                    }
                                    #endregion
                                }
                                #endregion
                            }
                            #endregion
                        }
                        #endregion
                    }
                    #endregion
                }
                #endregion
            }
            #endregion
        }
        #endregion
    }
}
