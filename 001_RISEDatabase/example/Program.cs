// RISE.Database example: runs the SQL statements given on the command line on an ODBC database,
// prints each result, then lists the models and the log of a model prefix.
//   RISE.Database.Example.exe "<connection string>" <prefix> ["<sql statement>" ...]
// A connection string with "xxx" as user id or password asks for the real ones.
using System;
using System.Collections.Generic;

namespace RISE.Database.Example
{
    class Program
    {
        static int Main(string[] args)
        {
            if (args.Length < 2)
            {
                Console.Error.WriteLine("usage: RISE.Database.Example.exe \"<connection string>\" <prefix> [\"<sql statement>\" ...]");
                return 2;
            }
            try
            {
                return Run(args);
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e.Message);
                return 1;
            }
        }

        static int Run(string[] args)
        {
            CDBCommand dbCommand = new CDBCommand();
            if (CDBCommand.RequiresLogin(args[0]))
            {
                Console.Write("User id: ");
                string userid = Console.ReadLine();
                Console.Write("Password: ");
                string password = Console.ReadLine();
                dbCommand.Connect(args[0], userid, password);
            }
            else
            {
                dbCommand.Connect(args[0]);
            }
            Console.WriteLine("Connected: " + dbCommand.Connected);

            string[] statements = new string[args.Length - 2];
            Array.Copy(args, 2, statements, 0, statements.Length);
            List<DBResult> results = dbCommand.Run(statements);
            for (int i = 0; i < results.Count; i++)
            {
                Console.WriteLine((results[i].commandOK ? "OK     " : "FAILED ") + statements[i] + (results[i].commandOK ? "" : "\n       " + results[i].errorMessage));
            }

            Console.WriteLine("Models:");
            foreach (DBModel model in dbCommand.ListModels())
            {
                Console.WriteLine("  " + model.model_id + " " + model.name + " (" + model.prefix + ") " + model.guid + " version " + model.version + ", sequence number " + model.versionSequenceNumber);
            }
            Console.WriteLine("Log of " + args[1] + ":");
            foreach (DBModelLog log in dbCommand.ListModelLog(args[1]))
            {
                Console.WriteLine("  " + log.sequenceNumber + " " + log.timeStamp + " " + log.xml);
            }
            dbCommand.Disconnect();
            return 0;
        }
    }
}
