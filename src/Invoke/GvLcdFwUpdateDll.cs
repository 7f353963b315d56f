/*
 * P/Invoke declarations for the cdecl exports of GvLcdFwUpdate.dll, bound by exact name, each
 * returning a UInt32. MainWindow runs its update through I2CApi steps that bear these same names,
 * in this order: I2CInitial, I2CAPChangeToIAP, I2CIAPChangeToErase12ByteMode,
 * I2CIAPSetAPFlashTable, I2CIAPSubmitCRCAP, I2CIAPFlashAP12ByteMode and I2CIAPChangeToAP.
 */
using System;
using System.Runtime.InteropServices;

namespace Gv_lcd_fw_update.Invoke
{
    public class GvLcdFwUpdateDll
    {
        private const string ModuleName = "GvLcdFwUpdate.dll";

        [DllImport(ModuleName, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
        public static extern UInt32 I2CInitial(int nIAPCodeSize);

        /// <summary>
        /// Unlike the other entry points, this one hands back a value through its ref float in
        /// addition to the UInt32 status.
        /// </summary>
        [DllImport(ModuleName, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
        public static extern UInt32 I2CReadFWVersion(int nAPAddress,int nAPDataSize,int nI2CSpeed,ref float fFWVersion);

        [DllImport(ModuleName, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
        public static extern UInt32 I2CAPChangeToIAP(int nAPAddress);

        [DllImport(ModuleName, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
        public static extern UInt32 I2CIAPChangeToErase12ByteMode(int nIAPAddress);

        [DllImport(ModuleName, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
        public static extern UInt32 I2CIAPSubmitCRCAP(int nIAPAddress);

        /// <summary>
        /// Takes the AP file size as an int; MainWindow casts its long size down before calling the
        /// I2CApi step of this name.
        /// </summary>
        [DllImport(ModuleName, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
        public static extern UInt32 I2CIAPSetAPFlashTable(int nAPFileSize);

        [DllImport(ModuleName, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
        public static extern UInt32 I2CIAPFlashAP12ByteMode(int nIAPAddress);

        [DllImport(ModuleName, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
        public static extern UInt32 I2CIAPChangeToAP(int nIAPAddress);
    }
}
