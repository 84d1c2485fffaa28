/*
 * Checks the ODBC command wrapper against a live database reached through the fixture's connection
 * string. It covers batches that keep running past a failing statement, the model and model-log
 * queries over the two tables built below, and the login that fills in xxx credentials. Each
 * database test starts from EmptyDatabase, which drops these tables.
 */
using System.Collections.Generic;
using System.Linq;
using RISE.Database;
using Xunit;
using static RISE.Tests.Fixture;

namespace RISE.Tests
{
    public class DatabaseTests
    {
        /// <summary>
        /// The column names are double-quoted, so their mixed case is kept and the queries under
        /// test must quote them the same way.
        /// </summary>
        const string CreateModel = "create table \"t_rise_u_model\" (\"c_id\" serial primary key, \"c_u_name\" varchar(255), \"c_u_prefix\" varchar(50), \"c_u_guid\" varchar(50), \"c_u_version\" integer, \"c_u_versionSequenceNumber\" integer)";
        const string CreateLog = "create table \"t_rise_u_log\" (\"c_id\" serial primary key, \"c_r_model\" integer, \"c_u_sequenceNumber\" integer, \"c_u_timeStamp\" timestamp, \"c_u_xml\" text)";

        [Fact]
        public void RunGivesOneResultPerCommandInOrderAndGoesOnAfterAFailure()
        {
            CDBCommand db = EmptyDatabase();
            // The middle insert names a table that was never created; the third statement still
            // runs and has no error message, so one failure does not stop the batch.
            List<DBResult> results = db.Run(new[] { "create table \"t_test\" (\"c_id\" integer)", "insert into \"t_missing\" values (1)", "insert into \"t_test\" values (1)" });
            Assert.Equal(new[] { true, false, true }, results.Select(r => r.commandOK));
            Assert.Contains("\"t_missing\" does not exist", results[1].errorMessage);
            Assert.Null(results[2].errorMessage);

            // Entries run in the order written, b then a; a's text value in the integer column
            // fails, giving true then false.
            results = db.Run(new Dictionary<string, string> { { "b", "insert into \"t_test\" values (2)" }, { "a", "insert into \"t_test\" values ('x')" } });
            Assert.Equal(new[] { true, false }, results.Select(r => r.commandOK));
            Assert.True(db.Run("delete from \"t_test\" where \"c_id\" = 2").commandOK);
            db.Disconnect();
        }

        [Fact]
        public void ListModelsTakesThePrefixAsALikePatternAndListModelLogAnExactPrefixInSequenceOrder()
        {
            CDBCommand db = EmptyDatabase();
            db.Run(new[] { CreateModel, CreateLog,
                "insert into \"t_rise_u_model\" (\"c_u_name\", \"c_u_prefix\", \"c_u_guid\", \"c_u_version\", \"c_u_versionSequenceNumber\") values ('Orders', 'ord', 'g1', 2, 3), ('Others', 'ord2', null, null, null), ('Stock', 'stk', 'g3', 1, 1)",
                "insert into \"t_rise_u_log\" (\"c_r_model\", \"c_u_sequenceNumber\", \"c_u_timeStamp\", \"c_u_xml\") values (1, 3, '2026-01-03 10:00:00', '<c/>'), (1, 1, null, null), (2, 1, null, null), (1, 2, null, '<b/>')" });

            Assert.Equal(new[] { "ord", "ord2", "stk" }, db.ListModels().Select(m => m.prefix).OrderBy(p => p));
            // ord% matches ord and ord2; ord2 was stored with nulls, which read back as an empty
            // guid and a zero versionSequenceNumber.
            DBModel others = db.ListModels("ord%").Single(m => m.prefix == "ord2");
            Assert.Equal(2, db.ListModels("ord%").Count);
            Assert.Equal(string.Empty, others.guid);
            Assert.Equal(0, others.versionSequenceNumber);
            // Without a wildcard only ord matches, and model_id comes back as a long.
            DBModel orders = db.ListModels("ord").Single();
            Assert.Equal(new object[] { 1L, "Orders", "g1", 2, 3 }, new object[] { orders.model_id, orders.name, orders.guid, orders.version, orders.versionSequenceNumber });

            // Model 1's rows were inserted as 3, 1, 2 and come back in sequence order, with model
            // 2's row left out; nulls read as empty strings and a timestamp is written in sortable
            // form with a T.
            List<DBModelLog> log = db.ListModelLog("ord");
            Assert.Equal(new[] { 1, 2, 3 }, log.Select(l => l.sequenceNumber));
            Assert.Equal(new[] { "", "", "2026-01-03T10:00:00" }, log.Select(l => l.timeStamp));
            Assert.Equal(new[] { "", "<b/>", "<c/>" }, log.Select(l => l.xml));
            // The log query takes its prefix literally, so or% finds nothing.
            Assert.Empty(db.ListModelLog("or%"));
            db.Disconnect();
        }

        [Fact]
        public void ALoginReplacesTheXxxUserAndPassword()
        {
            // xxx as user or password, in either letter case, means a login is needed.
            Assert.True(CDBCommand.RequiresLogin("Driver={PostgreSQL Unicode};Uid=xxx;Pwd=secret"));
            Assert.True(CDBCommand.RequiresLogin("Driver={PostgreSQL Unicode};UID=rise;PWD=XXX"));
            Assert.False(CDBCommand.RequiresLogin(ConnectionString));

            CDBCommand db = new CDBCommand();
            Assert.False(db.Connected);
            db.Connect(ConnectionString.Replace("Uid=rise;Pwd=rise", "Uid=xxx;Pwd=xxx"), "rise", "rise");
            Assert.True(db.Connected);
            db.Disconnect();
            Assert.False(db.Connected);
            // A second Disconnect does not throw; connecting with the xxx values left in ends in
            // an OdbcException.
            db.Disconnect();
            Assert.Throws<System.Data.Odbc.OdbcException>(() => db.Connect(ConnectionString.Replace("Uid=rise;Pwd=rise", "Uid=xxx;Pwd=xxx")));
        }
    }
}
