/*
 * Checks the graphics-card query, the firmware update steps over I2C and the char-buffer text
 * helpers. The card test frees and re-initializes the display API before querying, then writes
 * into the raw date and version buffers to show that the string-array properties are read from
 * them slot by slot. The I2C test calls the update steps in sequence: initial, AP to IAP, erase
 * mode, flash table, CRC, flash, back to AP, then a version read.
 */
using Gv_lcd_fw_update.Api;
using Gv_lcd_fw_update.CommonUtil;
using Gv_lcd_fw_update.Invoke;
using Gv_lcd_fw_update.Models.GvDisplay;
using Xunit;

namespace Gv_lcd_fw_update.Tests
{
    /// <summary>
    /// Runs against the stand-ins in stubs/, which the test project builds beside the tests.
    /// </summary>
    public class DeviceTests
    {
        [Fact]
        public void CardCheckReadsTheFirstCard()
        {
            // Free is called first and must report success even though Init has not yet run in
            // this test.
            Assert.True(GvDisplayApi.Free());
            Assert.True(GvDisplayApi.Init());
            GVDISP_VGA_INFO stVgaInfo = new GVDISP_VGA_INFO();
            // Alloc runs before the query, which fills the struct by ref and must return 0.
            stVgaInfo.Alloc();
            Assert.Equal(0u, GvDisplayDll.GvGetVgaInfo(ref stVgaInfo));
            Assert.Equal(1, stVgaInfo.nNumCards);
            Assert.Equal(0x01A3, stVgaInfo.wSSIDs[0]);
            Assert.Equal(new[] { "Stand-in graphics card" }, stVgaInfo.sDevDescs);
            Assert.Equal(new[] { "2026-01-01" }, stVgaInfo.sDrvDates);
            Assert.Equal(new[] { "1.0.0.0" }, stVgaInfo.sDrvVersions);

            // The driver texts hold ten 32-char slots, so a sixth card still has its own.
            stVgaInfo.nNumCards = 6;
            "2026-06-06".CopyTo(0, stVgaInfo.szDrvDates, 5 * 32, 10);
            "6.0.0.0".CopyTo(0, stVgaInfo.szDrvVersions, 5 * 32, 7);
            // Slot 5 starts at 5 * 32 = 160, so writing at that offset and reading index 5 back
            // shows that the properties cut the buffers into 32-char slots.
            Assert.Equal("2026-06-06", stVgaInfo.sDrvDates[5]);
            Assert.Equal("6.0.0.0", stVgaInfo.sDrvVersions[5]);
        }

        [Fact]
        public void UpdateStepsSucceedAtTheDeviceAddressOnly()
        {
            Assert.True(I2CApi.I2CInitial(8192));
            Assert.True(I2CApi.I2CAPChangeToIAP(106));
            // Address 110 must fail while 108 succeeds; the later IAP steps also use 108, and the
            // AP-mode calls use 106.
            Assert.False(I2CApi.I2CIAPChangeToErase12ByteMode(110));
            Assert.True(I2CApi.I2CIAPChangeToErase12ByteMode(108));
            Assert.True(I2CApi.I2CIAPSetAPFlashTable(4096));
            Assert.True(I2CApi.I2CIAPSubmitCRCAP(108));
            Assert.True(I2CApi.I2CIAPFlashAP12ByteMode(108));
            Assert.True(I2CApi.I2CIAPChangeToAP(108));
            float fFWVersion = 0;
            Assert.True(I2CApi.I2CReadFWVersion(106, 12, 100, ref fFWVersion));
            // The version is written through ref, so a nonzero value shows that the read filled
            // it.
            Assert.NotEqual(0, fFWVersion);
        }

        [Fact]
        public void StringRulesOfTheTextGetters()
        {
            char[] szData = { 'a', 'b', '\0', 'c', 'd', 'e' };
            // The second argument is the slot width and the third the slot index: slot 0 of width
            // 3 is "ab\0", and the text stops at the null.
            Assert.Equal("ab", StringUtil.GetString(szData, 3, 0));
            Assert.Equal("de", StringUtil.GetString(szData, 2, 2));
            // With width 2, slot 2 covers chars 4 and 5 and gives "de"; slot 3 starts at 6, past
            // the end, and gives empty.
            Assert.Equal("", StringUtil.GetString(szData, 2, 3));
            // A count of -1 yields an empty array rather than throwing.
            Assert.Empty(StringUtil.GetStringArray(szData, 2, -1));
        }
    }
}
