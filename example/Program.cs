/*
 * Makes sure a Users table exists in the database file named by the only argument, then takes one
 * new record through adding, reading, updating, parameterized updating, listing and deleting,
 * printing each result. Every call goes through the shared DBM.DB instance, so it is assigned
 * before any other call. The new record's Id is read back once and used as the key for every later
 * call. Main returns 1 on a wrong argument count and 0 after the run.
 */
using System;
using System.Data;
using System.Data.OleDb;
using DatabaseLayer;

namespace Example
{
    /// <summary>
    /// Opens the database file named on the command line and calls each job of AccessHelper once.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length != 1)
            {
                Console.WriteLine("usage: dotnet run --project example -- some.db");
                return 1;
            }

            // The database file in the connection string comes straight from args[0].
            DBM.DB = new AccessHelper("Provider=Microsoft.ACE.OLEDB.12.0;Data Source=" + args[0]);
            DBM.DB.ExecuteNonQuery("CREATE TABLE IF NOT EXISTS Users (Id INTEGER PRIMARY KEY NOT NULL, UserName TEXT, Department TEXT, Role INTEGER)");

            // Column names and values are parallel arrays. Id is left out because the table
            // assigns it.
            DBM.DB.AddRow(new[] { "UserName", "Department", "Role" }, new[] { "ann", "sales", "1" }, "Users", "Id");
            // The record just added is taken to be the one with the highest Id.
            DataTable last = DBM.DB.GetDataTable("SELECT Id, UserName FROM Users ORDER BY Id DESC LIMIT 1");
            // Rows[0] exists here because AddRow has just added a record.
            string id = last.Rows[0]["Id"].ToString();
            Console.WriteLine("AddRow, then GetDataTable of the last record: " + id + " " + last.Rows[0]["UserName"]);

            Console.WriteLine("GetDataColum UserName: " + DBM.DB.GetDataColum("UserName", "Users", "Id", id));

            DBM.DB.UpdateColum("Department", "support", "Users", "Id", id);
            Console.WriteLine("UpdateColum Department: " + DBM.DB.GetDataColum("Department", "Users", "Id", id));

            DBM.DB.updateRow(new[] { "UserName", "Role" }, new[] { "anna", "2" }, "Users", "Id", id);
            Console.WriteLine("updateRow UserName, Role: " + DBM.DB.GetDataColum("UserName", "Users", "Id", id) +
                ", " + DBM.DB.GetDataColum("Role", "Users", "Id", id));

            // Parameters are bound by name, and n is 1 while the record with this Id exists.
            int n = DBM.DB.ExecuteNonQuery("UPDATE Users SET Role = @role WHERE Id = @id",
                new OleDbParameter("@role", 3), new OleDbParameter("@id", id));
            Console.WriteLine("ExecuteNonQuery changed rows: " + n);

            Console.WriteLine("GetDataSet of all records:");
            foreach (DataRow row in DBM.DB.GetDataSet("SELECT * FROM Users ORDER BY Id").Tables[0].Rows)
            {
                Console.WriteLine("  " + string.Join(" | ", row.ItemArray));
            }

            // The record is deleted last so that every earlier call still finds it.
            DBM.DB.deleteRow("Users", "Id", id);
            Console.WriteLine("deleteRow " + id + ", records left: " + DBM.DB.GetDataTable("SELECT Id FROM Users").Rows.Count);
            return 0;
        }
    }
}
