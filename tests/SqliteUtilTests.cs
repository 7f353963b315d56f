/*
 * Tests the SQLite helper on throwaway databases in the temp folder, each named with a fresh GUID
 * so runs do not collide. One test writes two rows and expects the last one back; the other reads
 * a table that does not exist and expects an empty string plus a line in the shared log. Each test
 * closes its connection before deleting the file.
 */
using System;
using System.IO;
using Gv_lcd_fw_update.CommonUtil;
using Xunit;

namespace Gv_lcd_fw_update.Tests
{
    public class SqliteUtilTests
    {
        [Fact]
        public void ConfigDatabaseGivesTheLastRow()
        {
            string sName = Path.Combine(Path.GetTempPath(), "config" + Guid.NewGuid().ToString("N"));
            Assert.True(SqliteUtil.CreateNewDatabase(sName));
            Assert.True(SqliteUtil.ConnectToDatabase(sName, out var m_dbConn));
            Assert.True(SqliteUtil.CreateTable(m_dbConn, "config", "info text"));
            SqliteUtil.FillTable(m_dbConn, "config", "info", "first");
            SqliteUtil.FillTable(m_dbConn, "config", "info", "second");
            // ReadInfo returns the most recently inserted row, so "second" comes back, not
            // "first".
            Assert.Equal("second", SqliteUtil.ReadInfo(m_dbConn, "config", "info"));
            SqliteUtil.CloseDatabase(m_dbConn);
            File.Delete(sName + ".db");
        }

        [Fact]
        public void ReadInfoOfAMissingTableGivesEmptyAndLogs()
        {
            string sTable = "missing" + Guid.NewGuid().ToString("N");
            // Connecting without CreateNewDatabase still succeeds; the table is never created.
            Assert.True(SqliteUtil.ConnectToDatabase(Path.Combine(Path.GetTempPath(), sTable), out var m_dbConn));
            Assert.Equal("", SqliteUtil.ReadInfo(m_dbConn, sTable, "info"));
            SqliteUtil.CloseDatabase(m_dbConn);
            File.Delete(Path.Combine(Path.GetTempPath(), sTable + ".db"));

            // log.txt is appended to across runs, so the check looks for this run's GUID table
            // name rather than the last line.
            string sLog = File.ReadAllText(AppDomain.CurrentDomain.BaseDirectory + "log.txt");
            Assert.Contains("[SqliteUtil] ReadInfo fail:", sLog);
            Assert.Contains(sTable, sLog);
        }
    }
}
