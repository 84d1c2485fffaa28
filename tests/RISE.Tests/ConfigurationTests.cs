/*
 * xUnit tests of the configuration settings. The first test saves settings to a temporary file,
 * checks the XML's namespaces, reads the file back with Settings.Instantiate and compares each
 * generator, output, placement, delimiter and dirty flag. The second test checks that duplicate
 * generator paths and output file names are refused regardless of case. The third test checks that
 * an output's ProjectName, ProjectPath and parent file decide its ShouldCopy, ImageKey and
 * ItemPath.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml;
using BelmeVo.RISE_Visual_Modeling.Configuration;
using RISE.Engine;
using Xunit;
using static RISE.Tests.Fixture;

namespace RISE.Tests
{
    public class ConfigurationTests
    {
        [Fact]
        public void SavedSettingsReadBackWithOneNamespace()
        {
            // A new temporary path for each run, so Save always writes a new file and no earlier
            // run can leave data behind.
            string path = Path.Combine(Path.GetTempPath(), "rise-" + Guid.NewGuid() + ".config.xml");
            Settings settings = new Settings(path);
            Generator first = new Generator("/generators/a.exe");
            settings.AddGenerator(first);
            settings.AddGenerator(new Generator("/generators/b.exe"));
            Output script = first.AddOutput(Placed("ord.sql", ETypeOfCode.DATABASE, "Database"));
            script.FileProperties.Delimiters.Add(new Delimiter("END"));
            script.ConnectionString = "Driver={PostgreSQL Unicode};Database=orders";
            // The second output names a parent file. When read back below, it keeps that
            // ParentFileName and has neither FileProperties nor a ConnectionString.
            first.AddOutput(new Output("Orders.Designer.cs", "Orders.cs"));
            settings.Save();
            // Save leaves the settings clean, and the settings read back from the file must be
            // clean as well, which the last assert checks.
            Assert.False(settings.IsDirty());

            XmlDocument xml = new XmlDocument();
            xml.Load(path);
            // Every element of the saved file, checked one by one, must be in Definition.NS, so
            // the distinct namespaces reduce to that one.
            Assert.Equal(new[] { Definition.NS }, xml.SelectNodes("//*").Cast<XmlNode>().Select(n => n.NamespaceURI).Distinct());

            Settings read = Settings.Instantiate(path);
            Assert.Equal(new[] { "/generators/a.exe", "/generators/b.exe" }, read.Generators.Select(g => g.Path));
            // The second generator was saved without outputs and must come back with an empty
            // list, not go missing.
            Assert.Empty(read.Generators[1].Output);
            Output readScript = read.Generators[0].FindOutputByFileName("ord.sql");
            // Reading must link each output back to the generator that holds it.
            Assert.Same(read.Generators[0], readScript.Generator);
            Assert.Equal(new[] { "Orders", "Database", "", "Driver={PostgreSQL Unicode};Database=orders" }, new[] { readScript.ProjectName, readScript.ProjectPath, readScript.ParentFileName, readScript.ConnectionString });
            Assert.Equal(new[] { "Overwrite", "DATABASE" }, new[] { readScript.FileProperties.OverwriteBehavior, readScript.FileProperties.TypeOfCode });
            // GO is present before the test adds END, and reading keeps that order.
            Assert.Equal(new[] { "GO", "END" }, readScript.FileProperties.Delimiters.Select(d => d.Value));
            Output child = read.Generators[0].FindOutputByFileName("Orders.Designer.cs");
            Assert.Equal("Orders.cs", child.ParentFileName);
            Assert.Null(child.FileProperties);
            Assert.Null(child.ConnectionString);
            Assert.False(read.IsDirty());
        }

        [Fact]
        public void DuplicateGeneratorsAndOutputsAreRefused()
        {
            // A null path is enough because this test never saves.
            Settings settings = new Settings(null);
            Generator generator = new Generator("/generators/A.exe");
            settings.AddGenerator(generator);
            // Generator paths are compared without regard to case, so A.exe and a.exe clash.
            // Assert.Throws passes only if the exception's type is exactly Exception.
            Assert.Throws<Exception>(() => settings.AddGenerator(new Generator("/GENERATORS/a.exe")));
            generator.AddOutput(new Output("Orders.cs", null));
            // Output file names clash in the same case-insensitive way.
            Assert.Throws<Exception>(() => generator.AddOutput(new Output("orders.CS", null)));
            // Removing a name that is not there does not throw, and the counts below show that
            // nothing changed.
            generator.RemoveOutput("Missing.cs");
            Assert.Single(settings.Generators);
            Assert.Single(generator.Output);
        }

        [Fact]
        public void ItemPathAndShouldCopyFollowThePlacement()
        {
            Output output = new Output("Orders.cs", null);
            // Without a ProjectName, an output is not copied into a project and shows the warning
            // image.
            Assert.False(output.ShouldCopy);
            Assert.Equal("code_warning.png", output.ImageKey);
            output.ProjectName = "Orders";
            Assert.True(output.ShouldCopy);
            output.ProjectPath = "";
            // An empty ProjectPath puts the item at the project root. Any other path is joined to
            // the file name with a backslash.
            Assert.Equal("Orders.cs", output.ItemPath);
            output.ProjectPath = "Model\\Code";
            Assert.Equal("Model\\Code\\Orders.cs", output.ItemPath);

            // An output that has a parent file is copied even without a ProjectName. Its ItemPath
            // passes through the parent file name as if it were a folder.
            Output child = new Output("Orders.Designer.cs", "Orders.cs");
            Assert.True(child.ShouldCopy);
            Assert.Equal("code.png", child.ImageKey);
            child.ProjectPath = "";
            Assert.Equal("Orders.cs\\Orders.Designer.cs", child.ItemPath);
            child.ProjectPath = "Model";
            Assert.Equal("Model\\Orders.cs\\Orders.Designer.cs", child.ItemPath);
        }
    }
}
