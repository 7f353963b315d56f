/*
 * Opens the config database in the resource folder beside the test binaries, reads its info text
 * the way Flashing does, parses it as JSON and checks the nested Info object. The numeric keys
 * must parse as 32-bit integers, and each named firmware file must exist with the size recorded
 * for it.
 */
using System;
using System.IO;
using Gv_lcd_fw_update.CommonUtil;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Gv_lcd_fw_update.Tests
{
    public class ConfigTests
    {
        /// <summary>
        /// Reads the shipped config.db as Flashing does and checks the images it names.
        /// </summary>
        [Fact]
        public void ShippedConfigParsesAndMatchesTheImages()
        {
            string sDir = AppDomain.CurrentDomain.BaseDirectory + "resource" + Path.DirectorySeparatorChar;
            Assert.True(SqliteUtil.ConnectToDatabase(sDir + "config", out var m_dbConn));
            string strJObject = SqliteUtil.ReadInfo(m_dbConn, "config", "info");
            SqliteUtil.CloseDatabase(m_dbConn);

            JObject jo = JObject.Parse(strJObject);
            Assert.NotNull(jo.Property("Info"));
            // Info is parsed again from its own text, so it passes whether it is stored as a
            // nested object or as a JSON string.
            JObject joInfo = JObject.Parse(jo["Info"].ToString());
            foreach (string sKey in new[] { "IAP_CODE_SIZE", "IAP_ADDRESS", "IAP_ADDRESS1", "AP_ADDRESS", "AP_DataSize", "I2C_Speed" })
            {
                // A missing key or a non-integer value throws here, which fails the test without
                // an Assert.
                Int32.Parse(joInfo[sKey].ToString());
            }
            // FileInfo.Length throws if the named file is missing, so a wrong file name fails here
            // too.
            Assert.Equal(Int64.Parse(joInfo["FW_FileSize"].ToString()), new FileInfo(sDir + joInfo["FW_File"]).Length);
            Assert.Equal(Int64.Parse(joInfo["FW_FileSize1"].ToString()), new FileInfo(sDir + joInfo["FW_File1"]).Length);
            // ToUpper makes the match case-insensitive, so "01a3" also passes.
            Assert.Equal("01A3", joInfo["Model_SSID"].ToString().ToUpper());
        }
    }
}
