/*
 * P/Invoke declarations for the cdecl exports of GvDisplayA.dll, bound by exact name. MainWindow
 * fills a GVDISP_VGA_INFO with Alloc, passes it by ref to GvGetVgaInfo and treats any nonzero
 * return as failure.
 */
using Gv_lcd_fw_update.Models.GvDisplay;
using System;
using System.Runtime.InteropServices;

namespace Gv_lcd_fw_update.Invoke
{
    public class GvDisplayDll
    {
        private const string ModuleName = "GvDisplayA.dll";

        [DllImport(ModuleName, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
        public static extern UInt32 GvInitDispLib();

        [DllImport(ModuleName, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
        public static extern UInt32 GvFreeDispLib();

        [DllImport(ModuleName, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
        public static extern UInt32 GvGetVgaInfo(ref GVDISP_VGA_INFO vgaInfo);
    }
}
