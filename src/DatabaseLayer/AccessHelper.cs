using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Sql;
using System.Data.OleDb;

namespace DatabaseLayer
{
    /// <summary>
    /// Wraps one OleDbConnection. Each method opens it if it is closed and closes it before
    /// returning. If a call throws first, the connection stays open and the next call uses it as it
    /// is.
    /// </summary>
    public class AccessHelper
    {
        /// <summary>
        /// Соединение с базой
        /// </summary>
        private OleDbConnection myConnection;

        /// <summary>
        /// путь к бд
        /// 
        /// </summary>
        private string DBpath = "";

        /// <summary>
        /// Конструктор по умолчанию, пытается соединиться с базой, 
        /// ошибки соединения игнорируются
        /// </summary>
        /// <param name="path">Путь к базе</param>
        public AccessHelper(string path)
        {
            try
            {
                this.DBpath = path;

                myConnection = new OleDbConnection(this.ConnectionString);
                myConnection.Open();
            }

            catch
            {
            }
        }

        /// <summary>
        /// строка соединения
        /// </summary>
        public string ConnectionString
        {
            get
            {
                // The value is DBpath unchanged, so the constructor's argument must be a whole
                // connection string ("Provider=...;Data Source=..."), not just a file path.
                return "" + this.DBpath;
            }
        }

        /// <summary>
        /// открытие соединения
        /// </summary>
        private void openConnect()
        {
            // Only a Closed connection is reopened; an Open one is used as it is.
            if (MyConnection != null)
            {
                if (MyConnection.State == ConnectionState.Closed)
                {
                    MyConnection.Open();
                }
            }
            else
            {
                MyConnection = new OleDbConnection();
                MyConnection.Open();
            }
        }

        /// <summary>
        /// закрытие соединения с бд
        /// </summary>
        private void closeConnect()
        {
            if (MyConnection != null)
            {
                if (MyConnection.State == ConnectionState.Open)
                {
                    MyConnection.Close();
                }
            }
            else
            {
                MyConnection = new OleDbConnection();
            }
        }

        /// <summary>
        /// Текущее соединение
        /// </summary>
        public OleDbConnection MyConnection
        {
            get { return myConnection; }
            set { myConnection = value; }
        }

        /// <summary>
        /// метод возвращает дата сет соответствующий запросу, 
        /// если запрос не верен или отсутствует соединение с бд криш
        /// </summary>
        /// <param name="query"></param>
        /// <returns>дата сет соответствующий запросу</returns>
        public DataSet GetDataSet(string query)
        {
            openConnect();
            OleDbDataAdapter MyAda = new OleDbDataAdapter(query, this.MyConnection);
            OleDbCommandBuilder MyCom = new OleDbCommandBuilder(MyAda);
            DataSet DS = new DataSet();
            MyAda.Fill(DS);
            closeConnect();
            return DS;
        }

        /// <summary>
        /// метод возвращает таблицу соответствующую запросу, 
        /// если запрос не верен или отсутствует соединение с бд криш
        /// </summary>
        /// <param name="query"></param>
        /// <returns>таблица соответствующая запросу</returns>
        public DataTable GetDataTable(string query)
        {
            openConnect();
            OleDbDataAdapter MyAda = new OleDbDataAdapter(query, this.MyConnection);
            OleDbCommandBuilder MyCom = new OleDbCommandBuilder(MyAda);
            DataSet DS = new DataSet();
            MyAda.Fill(DS);
            DataTable Dtable = DS.Tables[0];
            closeConnect();
            return Dtable;
        }

        /// <summary>
        /// запрос на получения данных из 1 колонки, 
        /// если запрос не верен или отсутствует соединение с бд криш
        /// в елемент карри передаётся id записи
        /// </summary>
        /// <param name="columnName"></param>
        /// <param name="tableName"></param>
        /// <param name="primaryKey"></param>
        /// <param name="curId"></param>
        /// <returns>значение колонки для найденной записи</returns>
        public string GetDataColum(string columnName, string tableName, string primaryKey, string curId)
        {
            // The key column is selected so that AddWithKey below can set the table's primary key,
            // which Rows.Find needs. The whole table is read, and the lookup is done in memory.
            string query = "SELECT " + columnName + "," + primaryKey + Obfuscator.Decode("&ţɶͬѯԡ") + tableName;
            openConnect();
            OleDbDataAdapter MyAda = new OleDbDataAdapter(query, this.MyConnection);
            OleDbCommandBuilder MyCom = new OleDbCommandBuilder(MyAda);
            DataSet DS = new DataSet();
            MyAda.MissingSchemaAction = MissingSchemaAction.AddWithKey;
            MyAda.Fill(DS);
            closeConnect();
            DataTable DT = DS.Tables[0];

            // Find converts the text key to the key column's type, so "2" finds Id 2.
            DataRow DR = DT.Rows.Find(curId);//получение изменяемой строки
            // A key with no record gives "", as does a record whose column is DBNull.
            return (DR != null) ? DR[columnName].ToString() : "";
        }

        /// <summary>
        /// метод обновления баз, если таблица отсутствует криш
        /// если запрос не верен или отсутствует соединение с бд криш
        /// в елемент карри передаётся id записи
        /// </summary>
        /// <param name="TargetUpdate"></param>
        /// <param name="NewValue"></param>
        /// <param name="tableName"></param>
        /// <param name="primaryKey"></param>
        /// <param name="curId"></param>
        public void UpdateColum(string TargetUpdate, string NewValue, string tableName, string primaryKey, string curId)
        {
            // The command builder needs the key column in the SELECT to write the WHERE clause of
            // its UPDATE.
            string query = "SELECT " + primaryKey + "," + TargetUpdate + Obfuscator.Decode("&ţɶͬѯԡ") + tableName;
            openConnect();
            OleDbDataAdapter MyAda = new OleDbDataAdapter(query, this.MyConnection);
            // Creating the builder attaches it to the adapter; Update below relies on that, though
            // the variable is never read.
            OleDbCommandBuilder MyCom = new OleDbCommandBuilder(MyAda);
            DataSet myDataSet = new DataSet();
            MyAda.MissingSchemaAction = MissingSchemaAction.AddWithKey;
            // The table is filled under tableName so that Tables[tableName] finds it.
            MyAda.Fill(myDataSet, tableName);
            // When no record has curId, Find gives null and the next line throws before anything
            // is written.
            DataRow dataRow = myDataSet.Tables[tableName].Rows.Find(curId);//получение изменяемой строки
            dataRow[TargetUpdate] = NewValue;
            // Update sends only changed rows, so here it writes one UPDATE.
            MyAda.Update(myDataSet, tableName);
            closeConnect();
        }

        /// <summary>
        /// Метод добавление записи, если таблица отсутствует криш
        /// если запрос не верен или отсутствует соединение с бд криш
        /// </summary>
        /// <param name="Targets"></param>
        /// <param name="Values"></param>
        /// <param name="tableName"></param>
        /// <param name="primaryKey"></param>
        public void AddRow(string[] Targets, string[] Values, string tableName, string primaryKey)
        {

            // Columns are prepended, so Targets {"UserName","Role"} with key "Id" gives "SELECT
            // Role,UserName,Id ..."; the order does not matter because values are set by name.
            // Empty Targets selects only the key.
            string q = "";
            foreach (var item in Targets)
            {
                q = item + "," + q;
            }
            string Query = "SELECT " + q + "" + primaryKey + Obfuscator.Decode("&ţɶͬѯԡ") + tableName;
            openConnect();
            OleDbDataAdapter MyAda = new OleDbDataAdapter(Query, this.MyConnection);
            OleDbCommandBuilder MyCom = new OleDbCommandBuilder(MyAda);
            DataSet myDataSet = new DataSet();
            // Every row is read only to get the table's schema. The new row leaves the key unset
            // and the database assigns it: after keys 1 to 3 it gives 4.
            MyAda.Fill(myDataSet, tableName);
            DataRow DR = myDataSet.Tables[tableName].NewRow();
            for (int i = 0; i < Targets.Length; i++)
            {
                string target = Targets[i].ToString();
                // Values needs at least as many entries as Targets; extra values are ignored, and
                // too few throw IndexOutOfRangeException.
                DR[target] = Values[i].ToString();
            }

            myDataSet.Tables[tableName].Rows.Add(DR);
            // Only the added row is sent, as one INSERT.
            MyAda.Update(myDataSet, tableName);
            closeConnect();

        }

        /// <summary>
        /// метод обновления записи, если таблица отсутствует криш
        /// если запрос не верен или отсутствует соединение с бд криш
        /// </summary>
        /// <param name="Targets"></param>
        /// <param name="Values"></param>
        /// <param name="tableName"></param>
        /// <param name="primaryKey"></param>
        /// <param name="CurId"></param>
        public void updateRow(string[] Targets, string[] Values, string tableName, string primaryKey, string CurId)
        {
            string q = "";
            foreach (var item in Targets)
            {
                q = item + "," + q;
            }
            string Query = "SELECT " + q + "" + primaryKey + Obfuscator.Decode("&ţɶͬѯԡ") + tableName;
            openConnect();
            OleDbDataAdapter MyAda = new OleDbDataAdapter(Query, this.MyConnection);
            OleDbCommandBuilder MyCom = new OleDbCommandBuilder(MyAda);
            DataSet myDataSet = new DataSet();
            MyAda.MissingSchemaAction = MissingSchemaAction.AddWithKey;
            MyAda.Fill(myDataSet, tableName);
            //получение изменяемой строки
            DataRow DR = myDataSet.Tables[tableName].Rows.Find(CurId);
            for (int i = 0; i < Targets.Length; i++)
            {
                string target = Targets[i].ToString();
                // Values go in as strings, and the column converts them, e.g. "5" into Role.
                DR[target] = Values[i].ToString();
            }
            MyAda.Update(myDataSet, tableName);
            closeConnect();

        }

        /// <summary>
        /// метод удаления записи, если таблица отсутствует криш
        /// если запрос не верен или отсутствует соединение с бд криш
        /// </summary>
        /// <param name="tbName"></param>
        /// <param name="primaryKey"></param>
        /// <param name="CurId"></param>
        public void deleteRow(string tbName, string primaryKey, string CurId)
        {
            // Only the key is selected, so the builder's DELETE matches on the key alone.
            string Query = "SELECT " + primaryKey + Obfuscator.Decode("&ţɶͬѯԡ") + tbName;
            openConnect();
            OleDbDataAdapter MyAda = new OleDbDataAdapter(Query, this.MyConnection);
            OleDbCommandBuilder MyCom = new OleDbCommandBuilder(MyAda);
            DataSet myDataSet = new DataSet();
            MyAda.MissingSchemaAction = MissingSchemaAction.AddWithKey;
            MyAda.Fill(myDataSet, tbName);
            DataRow dataRow = myDataSet.Tables[tbName].Rows.Find(CurId);//получение изменяемой строки
            // Delete only marks the row; Update below sends the DELETE.
            dataRow.Delete();
            MyAda.Update(myDataSet, tbName);
            closeConnect();
        }


        /// <summary>
        /// Метод возвращает Число изменённых при запросе строк
        /// </summary>
        /// <param name="sql">Запрос</param>
        /// <param name="sql_params">Параметры</param>
        /// <returns>Число изменённых при запросе строк</returns>
        public int ExecuteNonQuery(string sql, params OleDbParameter[] sql_params)
        {
            openConnect();
            OleDbCommand command = new OleDbCommand(sql, this.MyConnection);
            command.Parameters.AddRange(sql_params);
            // All statements in sql run in this one transaction, so a failure undoes the
            // statements that ran before it.
            command.Transaction = command.Connection.BeginTransaction();

            try
            {
                int n = command.ExecuteNonQuery();
                command.Transaction.Commit();
                return n;
            }
            catch (Exception)
            {
                command.Transaction.Rollback();
                throw;
            }
            finally
            {
                // The connection is closed here rather than through closeConnect; the next call
                // reopens it because its state is Closed.
                command.Connection.Close();
            }


        }

    }
}
