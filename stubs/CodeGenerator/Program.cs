// Stand-in for a RISE code generator, a separate program that can't be had here. Run as
// CodeGenerator "<model path>" "<output folder>", it loads the model through the engine stand-in
// and writes into the output folder, computed from the model: <prefix>.sql (DATABASE) and
// <prefix>_incremental.sql (ScriptSQL_Incremental), PostgreSQL scripts with GO between batches
// that create t_rise_u_model and t_rise_u_log when missing and record the model and its log up to
// the model's sequence number; <Name>.cs (ApplicationSource) and <Name>.Designer.cs, whose Parent
// is <Name>.cs; and codegenerator.result listing them.
using System;
using System.IO;
using System.Text;
using RISE.Engine;

namespace RISE.CodeGenerator
{
    class Program
    {
        const string Delimiter = "GO";

        static int Main(string[] args)
        {
            if (args.Length != 2)
            {
                Console.Error.WriteLine("usage: CodeGenerator <model path> <output folder>");
                return 1;
            }
            CModel model = new CEngine().LoadModelFromFile(args[0]);
            string outputFolder = args[1];
            CCodeGeneratorResult result = new CCodeGeneratorResult();

            Write(result, outputFolder, model.ModelInfo.Prefix + ".sql", null, ETypeOfCode.DATABASE, Script(model, true));
            Write(result, outputFolder, model.ModelInfo.Prefix + "_incremental.sql", null, ETypeOfCode.ScriptSQL_Incremental, Script(model, false));
            string className = model.ModelInfo.Name;
            Write(result, outputFolder, className + ".cs", null, ETypeOfCode.ApplicationSource,
                "namespace " + className + "\r\n{\r\n    public partial class " + className + "Model\r\n    {\r\n    }\r\n}\r\n");
            Write(result, outputFolder, className + ".Designer.cs", className + ".cs", ETypeOfCode.ApplicationSource,
                "namespace " + className + "\r\n{\r\n    public partial class " + className + "Model\r\n    {\r\n" +
                "        public const string Prefix = \"" + model.ModelInfo.Prefix + "\";\r\n" +
                "        public const int Version = " + model.ModelInfo.Version + ";\r\n" +
                "        public const int SequenceNumber = " + model.SequenceNumber + ";\r\n    }\r\n}\r\n");

            result.Save(Path.Combine(outputFolder, "codegenerator.result"));
            return 0;
        }

        static void Write(CCodeGeneratorResult result, string outputFolder, string name, string parent, ETypeOfCode type, string text)
        {
            File.WriteAllText(Path.Combine(outputFolder, name), text);
            CFileProperties file = new CFileProperties();
            file.Name = name;
            file.Parent = parent;
            file.Type = type;
            file.OverwriteBehavior = EOverwriteBehavior.Overwrite;
            if (type == ETypeOfCode.DATABASE || type == ETypeOfCode.ScriptSQL_Incremental)
                file.Delimiter.Add(Delimiter);
            result.Files.Add(file);
        }

        static string Quote(string value)
        {
            return "'" + (value ?? "").Replace("'", "''") + "'";
        }

        /// <summary>
        /// Every batch can run again: the tables are created when missing, the model row is
        /// inserted once and then updated, and only the missing log rows are added.
        /// </summary>
        static string Script(CModel model, bool withViews)
        {
            string prefix = Quote(model.ModelInfo.Prefix);
            string modelId = "(select \"c_id\" from \"t_rise_u_model\" where \"c_u_prefix\" = " + prefix + ")";
            StringBuilder sql = new StringBuilder();
            sql.AppendLine("create table if not exists \"t_rise_u_model\" (\"c_id\" serial primary key, \"c_u_name\" varchar(255), \"c_u_prefix\" varchar(50) unique, \"c_u_guid\" varchar(50), \"c_u_version\" integer, \"c_u_versionSequenceNumber\" integer)");
            sql.AppendLine(Delimiter);
            sql.AppendLine("create table if not exists \"t_rise_u_log\" (\"c_id\" serial primary key, \"c_r_model\" integer references \"t_rise_u_model\" (\"c_id\"), \"c_u_sequenceNumber\" integer, \"c_u_timeStamp\" timestamp, \"c_u_xml\" text)");
            sql.AppendLine(Delimiter);
            sql.AppendLine("insert into \"t_rise_u_model\" (\"c_u_prefix\") select " + prefix + " where not exists " + modelId);
            sql.AppendLine(Delimiter);
            sql.AppendLine("update \"t_rise_u_model\" set \"c_u_name\" = " + Quote(model.ModelInfo.Name) + ", \"c_u_guid\" = " + Quote(model.ModelInfo.Guid) +
                ", \"c_u_version\" = " + model.ModelInfo.Version + ", \"c_u_versionSequenceNumber\" = " + model.SequenceNumber + " where \"c_u_prefix\" = " + prefix);
            sql.AppendLine(Delimiter);
            for (int sequenceNumber = 1; sequenceNumber <= model.SequenceNumber; sequenceNumber++)
            {
                sql.AppendLine("insert into \"t_rise_u_log\" (\"c_r_model\", \"c_u_sequenceNumber\", \"c_u_timeStamp\", \"c_u_xml\") select " + modelId + ", " + sequenceNumber +
                    ", current_timestamp, " + Quote("<Evolution SequenceNumber=\"" + sequenceNumber + "\" />") +
                    " where not exists (select 1 from \"t_rise_u_log\" where \"c_r_model\" = " + modelId + " and \"c_u_sequenceNumber\" = " + sequenceNumber + ")");
                sql.AppendLine(Delimiter);
            }
            if (withViews)
            {
                sql.AppendLine("create or replace view \"v_" + model.ModelInfo.Prefix + "_log\" as select l.* from \"t_rise_u_log\" l where l.\"c_r_model\" = " + modelId);
                sql.AppendLine(Delimiter);
            }
            return sql.ToString();
        }
    }
}
