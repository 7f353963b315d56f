/*
 * Wraps native display and I2C firmware-update routines as static methods that turn a zero return
 * code into true. Each wrapper catches exceptions from its native call, logs a message under a
 * fixed source tag, and returns false instead of rethrowing. GvDisplayApi pairs library setup in
 * Init with teardown in Free, and both log on a nonzero code. I2CApi passes addresses, sizes and
 * speeds straight through to the native firmware-update routines. Its methods share no state here,
 * so any call order comes from the caller.
 */
using System;
using System.Runtime.ExceptionServices;
using Gv_lcd_fw_update.Models.GvDisplay;
using Gv_lcd_fw_update.Common;
using Gv_lcd_fw_update.Invoke;
using Gv_lcd_fw_update.Models;

namespace Gv_lcd_fw_update.Api
{
    public class GvDisplayApi
    {
        /// <summary>
        /// On .NET Framework this attribute lets the catch below also receive process-corrupting
        /// exceptions, such as an access violation raised inside the native call.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        public static bool Init()
        {
            try
            {
                // The native call signals success with 0, so any other code, for example 1 or -1,
                // is logged and reported as false.
                if (0 != GvDisplayDll.GvInitDispLib())
                {
                    LogUtil.Error("ucVga.GvDisplayApi", "Init fail");
                    return false;
                }
            }
            catch (Exception ex)
            {
                // An exception from the native call is logged with its message and converted to
                // false rather than rethrown to the caller.
                LogUtil.Error("ucVga.GvDisplayApi", "Init fail:" + ex.Message);
                return false;
            }
            return true;
        }

        [HandleProcessCorruptedStateExceptions]
        public static bool Free()
        {
            try
            {
                // This follows the same convention as Init: 0 means the library was freed, and any
                // other code is logged and returned as false.
                if (0 != GvDisplayDll.GvFreeDispLib())
                {
                    LogUtil.Error("ucVga.GvDisplayApi", "Free fail");
                    return false;
                }
            }
            catch (Exception ex)
            {
                LogUtil.Error("ucVga.GvDisplayApi", "Free fail:" + ex.Message);
                return false;
            }
            return true;
        }
    }

    class I2CApi
    {
        // I2C Initial
        public static bool I2CInitial(int nIAPCodeSize)
        {
            try
            {
                // Unlike GvDisplayApi, a nonzero result here returns false without writing a log
                // entry, and only exceptions are logged.
                return GvLcdFwUpdateDll.I2CInitial(nIAPCodeSize) == 0;
            }
            catch (Exception ex)
            {
                LogUtil.Error("Gv_lcd_fw_update.Api.I2CApi", "I2CInitial fail:" + ex.Message);
                return false;
            }
        }

        // Read back the FW version
        public static bool I2CReadFWVersion(int nAPAddress, int nAPDataSize, int nI2C_Speed, ref float fFWVersion)
        {
            try
            {
                // The native call writes the version through the ref argument, and the returned
                // bool only reports whether its code was 0, so a false result says nothing about
                // whether fFWVersion changed.
                return GvLcdFwUpdateDll.I2CReadFWVersion(nAPAddress, nAPDataSize, nI2C_Speed, ref fFWVersion) == 0;
            }
            catch (Exception ex)
            {
                LogUtil.Error("Gv_lcd_fw_update.Api.I2CApi", "I2CReadFWVersion fail:" + ex.Message);
                return false;
            }
        }

        // change to IAP
        public static bool I2CAPChangeToIAP(int nAPAddress)
        {
            try
            {
                return GvLcdFwUpdateDll.I2CAPChangeToIAP(nAPAddress) == 0;
            }
            catch (Exception ex)
            {
                LogUtil.Error("Gv_lcd_fw_update.Api.I2CApi", "I2CAPChangeToIAP fail:" + ex.Message);
                return false;
            }
        }

        public static bool I2CIAPChangeToErase12ByteMode(int nIAPAddress)
        {
            try
            {
                return GvLcdFwUpdateDll.I2CIAPChangeToErase12ByteMode(nIAPAddress) == 0;
            }
            catch (Exception ex)
            {
                LogUtil.Error("Gv_lcd_fw_update.Api.I2CApi", "I2CIAPChangeToErase12ByteMode fail:" + ex.Message);
                return false;
            }
        }

        // Send total ap file size
        public static bool I2CIAPSetAPFlashTable(int nAPFileSize)
        {
            try
            {
                return GvLcdFwUpdateDll.I2CIAPSetAPFlashTable(nAPFileSize) == 0;
            }
            catch (Exception ex)
            {
                LogUtil.Error("Gv_lcd_fw_update.Api.I2CApi", "I2CIAPSetAPFlashTable fail:" + ex.Message);
                return false;
            }
        }

        public static bool I2CIAPSubmitCRCAP(int nIAPAddress)
        {
            try
            {
                return GvLcdFwUpdateDll.I2CIAPSubmitCRCAP(nIAPAddress) == 0;
            }
            catch (Exception ex)
            {
                // The log text names the operation without its I2C prefix, so searching the log
                // for the method name will miss these entries.
                LogUtil.Error("Gv_lcd_fw_update.Api.I2CApi", "IAPSubmitCRCAP fail:" + ex.Message);
                return false;
            }
        }

        public static bool I2CIAPFlashAP12ByteMode(int nIAPAddress)
        {
            try
            {
                return GvLcdFwUpdateDll.I2CIAPFlashAP12ByteMode(nIAPAddress) == 0;
            }
            catch (Exception ex)
            {
                LogUtil.Error("Gv_lcd_fw_update.Api.I2CApi", "IAPFlashAP12ByteMode fail:" + ex.Message);
                return false;
            }
        }

        // change to AP
        public static bool I2CIAPChangeToAP(int nIAPAddress)
        {
            try
            {
                return GvLcdFwUpdateDll.I2CIAPChangeToAP(nIAPAddress) == 0;
            }
            catch (Exception ex)
            {
                LogUtil.Error("Gv_lcd_fw_update.Api.I2CApi", "I2CIAPChangeToAP fail:" + ex.Message);
                return false;
            }
        }
    }
}
