/*
 * Static helpers over System.Data.SQLite for a database file named by a path without its
 * extension; each helper that touches the file appends ".db". A caller opens a connection with
 * ConnectToDatabase, passes that same connection to CreateTable, FillTable or ReadInfo, and hands
 * it to CloseDatabase when done; none of the helpers opens or closes it on its own. Each method
 * catches every exception, logs it through LogUtil and reports failure only as false, an empty
 * string, or not at all.
 */
using Gv_lcd_fw_update.Common;
using System;
using System.Data.SQLite;

namespace Gv_lcd_fw_update.CommonUtil
{
    public class SqliteUtil
    {
        /// <summary>
        ///  sqlite dll
        ///  create database with file
        /// </summary>
        public static bool CreateNewDatabase(string sDataBaseName) //"namespace\database,database.db"
        {
            try
            {
                // The path gets ".db" appended, so a base path ending in "config" creates
                // "config.db".
                SQLiteConnection.CreateFile(sDataBaseName + ".db");

                return true;
            }
            catch (Exception ea)
            {
                LogUtil.Error("SqliteUtil", "CreateNewDatabase fail:" + ea.Message);

                return false;
            }
        }

        /// <summary>
        /// sqlite dll
        /// connect to database
        /// </summary>
        public static bool ConnectToDatabase(string sDataBaseName , out SQLiteConnection m_dbConnection) //"namespace\database,database.db"
        {
            try
            {
                // Version=3 selects the SQLite 3 format. On any failure the out parameter is set
                // to null, so callers must check the result before using the connection, as
                // MainWindow does.
                m_dbConnection = new SQLiteConnection("Data Source=" + sDataBaseName + ".db;Version=3;");
                m_dbConnection.Open();
                
                return true;
            }
            catch (Exception ea)
            {
                LogUtil.Error("SqliteUtil", "ConnectToDatabase fail:" + ea.Message);
                m_dbConnection = null;
                return false;
            }
        }

        /// <summary>
        /// sqlite dll
        /// close connect to database
        /// </summary>
        public static void CloseDatabase(SQLiteConnection m_dbConnection)
        {
            try
            {
                 // A null connection throws here and is only logged, so the caller never learns
                 // that closing failed.
                 m_dbConnection.Close();
            }
            catch (Exception ea)
            {
                LogUtil.Error("SqliteUtil", "CloseDatabase fail:" + ea.Message);
            }
        }

        /// <summary>
        /// sqlite dll
        /// create new table in database
        /// </summary>
        public static bool CreateTable(SQLiteConnection m_dbConnection , string sTableName , string sColumnInfo)
        {
            try
            {
                // Because of "if not exists", a second call for an existing table succeeds and
                // leaves that table's columns as they are; sColumnInfo is placed verbatim, e.g.
                // "info text" gives "create table if not exists config (info text)".
                string sql = "create table if not exists " + sTableName + " (" + sColumnInfo + ")";
                SQLiteCommand command = new SQLiteCommand(sql, m_dbConnection);
                command.ExecuteNonQuery();

                return true;
            }
            catch (Exception ea)
            {
                LogUtil.Error("SqliteUtil", "CreateTable fail:" + ea.Message);

                return false;
            }
        }

        /// <summary>
        /// sqlite dll
        /// insert a value into a table in database
        /// </summary>
        public static void FillTable(SQLiteConnection m_dbConnection , string sTableName , string sColumnName, string sInfoText)
        {
            try
            {
                // Table and column names go into the SQL text, while the value is bound through
                // @info; each call adds one row, and failures are only logged.
                string sql = "insert into " + sTableName + " (" + sColumnName + ") values (@info)";
                SQLiteCommand command = new SQLiteCommand(sql, m_dbConnection);
                command.Parameters.AddWithValue("@info", sInfoText);
                command.ExecuteNonQuery();
            }
            catch (Exception ea)
            {
                LogUtil.Error("SqliteUtil", "FillTable fail:" + ea.Message);
            }
        }

        /// <summary>
        /// sqlite dll
        /// read table info in database
        /// </summary>
        public static string ReadInfo(SQLiteConnection m_dbConnection,string sTableName ,string sColumnName)
        {
            try
            {
                string sql = "select * from " + sTableName;
                using (SQLiteCommand command = new SQLiteCommand(sql, m_dbConnection))
                using (SQLiteDataReader reader = command.ExecuteReader())
                {
                    string sRet = "";
                    // Every row is read and each overwrites sRet, so the result is the column
                    // value of the last row returned: rows "a" then "b" give "b", and no rows give
                    // "".
                    while (reader.Read())
                    {
                        sRet = reader[sColumnName].ToString();
                    }

                    return sRet;
                }
            }
            catch (Exception ea)
            {
                // A missing table or column ends here, giving the same empty string as a table
                // with no rows.
                LogUtil.Error("SqliteUtil", "ReadInfo fail:" + ea.Message);

                return "";
            }
        }
    }
}
