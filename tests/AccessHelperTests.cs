/*
 * Each test gets a fresh SQLite file in the temp folder, seeded with the rows 1:ann:1, 2:bob:2 and
 * 3:cid:3. The shared DBM.DB is pointed at that file through an Access-style connection string, so
 * every test starts from the same known rows. Results are checked either through AccessHelper's
 * own reads or through Sql, which reads the file over a separate connection and so shows what was
 * actually stored. xUnit creates a new instance for each test, so the file and DBM.DB are reset
 * each time.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.IO;
using System.Linq;
using DatabaseLayer;
using Microsoft.Data.Sqlite;
using Xunit;

namespace DatabaseLayer.Tests
{
    public class AccessHelperTests : IDisposable
    {
        /// <summary>
        /// A Guid name keeps the files of different test instances apart.
        /// </summary>
        private readonly string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".db");

        public AccessHelperTests()
        {
            // The seed runs through Sql before DBM.DB is set. Because the statement returns no
            // rows, Sql gives back an empty string, which is ignored.
            Sql("CREATE TABLE Users (Id INTEGER PRIMARY KEY NOT NULL, UserName TEXT, Role INTEGER);" +
                "INSERT INTO Users VALUES (1, 'ann', 1), (2, 'bob', 2), (3, 'cid', 3)");
            DBM.DB = new AccessHelper("Provider=Microsoft.ACE.OLEDB.12.0;Data Source=" + path);
        }

        public void Dispose()
        {
            // Pooled connections can keep the file open. Clearing them first lets File.Delete
            // remove it.
            SqliteConnection.ClearAllPools();
            File.Delete(path);
        }

        /// <summary>runs sql on the file directly and gives each row as "Id:UserName:Role"</summary>
        private string Sql(string sql = "SELECT Id, UserName, Role FROM Users ORDER BY Id")
        {
            using (var connection = new SqliteConnection("Data Source=" + path))
            {
                connection.Open();
                var command = new SqliteCommand(sql, connection);
                var rows = new List<string>();
                using (var reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        // With the default query a row reads as, for example, "2:bob:2", and the
                        // rows are joined by single spaces.
                        rows.Add(reader[0] + ":" + reader[1] + ":" + reader[2]);
                    }
                }
                return string.Join(" ", rows);
            }
        }

        private static string[] Column(DataTable table, string name)
        {
            // Every cell is turned into a string, so an integer Id compares as "1".
            return table.Rows.Cast<DataRow>().Select(row => row[name].ToString()).ToArray();
        }

        [Fact]
        public void GetDataSetHoldsTheSelectedRows()
        {
            DataSet set = DBM.DB.GetDataSet("SELECT UserName FROM Users WHERE Role > 1 ORDER BY Id");

            Assert.Equal(new[] { "bob", "cid" }, Column(set.Tables[0], "UserName"));
        }

        [Fact]
        public void GetDataTableHoldsTheSelectedRows()
        {
            DataTable table = DBM.DB.GetDataTable("SELECT Id, UserName FROM Users WHERE Role < 3 ORDER BY Id");

            Assert.Equal(new[] { "ann", "bob" }, Column(table, "UserName"));
            Assert.Equal(new[] { "1", "2" }, Column(table, "Id"));
        }

        [Fact]
        public void GetDataColumReadsOneColumnOfTheRecordWithTheKey()
        {
            Assert.Equal("bob", DBM.DB.GetDataColum("UserName", "Users", "Id", "2"));
        }

        [Fact]
        public void GetDataColumOfAMissingKeyIsEmpty()
        {
            // No record has key 7, and the test expects an empty string rather than null or an
            // exception.
            Assert.Equal("", DBM.DB.GetDataColum("UserName", "Users", "Id", "7"));
        }

        [Fact]
        public void UpdateColumChangesOneColumnOfOneRecord()
        {
            DBM.DB.UpdateColum("UserName", "bea", "Users", "Id", "2");

            Assert.Equal("1:ann:1 2:bea:2 3:cid:3", Sql());
        }

        [Fact]
        public void AddRowAddsARecordWhoseKeyTheTableGives()
        {
            DBM.DB.AddRow(new[] { "UserName", "Role" }, new[] { "dan", "4" }, "Users", "Id");

            // The new record gets Id 4, one past the highest existing key.
            Assert.Equal("1:ann:1 2:bob:2 3:cid:3 4:dan:4", Sql());
        }

        [Fact]
        public void UpdateRowChangesSeveralColumnsOfOneRecord()
        {
            DBM.DB.updateRow(new[] { "UserName", "Role" }, new[] { "bea", "5" }, "Users", "Id", "2");

            Assert.Equal("1:ann:1 2:bea:5 3:cid:3", Sql());
        }

        [Fact]
        public void DeleteRowRemovesOnlyTheRecordWithTheKey()
        {
            DBM.DB.deleteRow("Users", "Id", "2");

            Assert.Equal("1:ann:1 3:cid:3", Sql());
        }

        [Fact]
        public void ExecuteNonQueryBindsParametersAndCountsChangedRows()
        {
            int n = DBM.DB.ExecuteNonQuery("UPDATE Users SET UserName = @name WHERE Role > @role",
                new OleDbParameter("@name", "x"), new OleDbParameter("@role", 1));

            // Role > 1 matches bob and cid, so two rows change.
            Assert.Equal(2, n);
            Assert.Equal("1:ann:1 2:x:2 3:x:3", Sql());
        }

        [Fact]
        public void ExecuteNonQueryThatFailsRollsBackItsEarlierStatements()
        {
            // The first statement sets every Role to 0. The INSERT then fails on the duplicate Id
            // 1, and the test expects the earlier update to be undone as well.
            Assert.Throws<SqliteException>(() => DBM.DB.ExecuteNonQuery(
                "UPDATE Users SET Role = 0; INSERT INTO Users VALUES (1, 'dup', 0)"));

            Assert.Equal("1:ann:1 2:bob:2 3:cid:3", Sql());
        }
    }
}
