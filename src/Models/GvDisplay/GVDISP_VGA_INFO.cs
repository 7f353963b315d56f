using Gv_lcd_fw_update.CommonUtil;
using System.Runtime.InteropServices;

namespace Gv_lcd_fw_update.Models.GvDisplay
{
    #region ExtStructure

    /// <summary>
    /// The structure holds the basic information of a VGA card.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public struct GVDISP_VGA_INFO
    {
        /// <summary>
        /// The number of VGA cards in system.
        /// </summary>
        public int nNumCards;

        /// <summary>
        /// The type of each VGA card.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = Default.GVDISP_CARD_MAXNUM)]
        public VGA_TYPE[] nCardTypes;

        /// <summary>
        /// The size in MB bytes of the local memory of each VGA card.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = Default.GVDISP_CARD_MAXNUM)]
        public int[] nMemorySizes;

        /// <summary>
        /// The VID of each VGA card.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = Default.GVDISP_CARD_MAXNUM)]
        public ushort[] wVIDs;

        /// <summary>
        /// The DID of each VGA card.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = Default.GVDISP_CARD_MAXNUM)]
        public ushort[] wDIDs;

        /// <summary>
        /// The SSID of each VGA card.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = Default.GVDISP_CARD_MAXNUM)]
        public ushort[] wSSIDs;

        /// <summary>
        /// The SVID of each VGA card.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = Default.GVDISP_CARD_MAXNUM)]
        public ushort[] wSVIDs;

        /// <summary>
        /// The instance path of each VGA card in system.
        /// A string consists of the registry path and detail desc.
        /// Get Device Instance path via setupapi functions, SetupDiGetDeviceInstanceId
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 1000)]
        public char[] szDevInsPath;

        /// <summary>
        /// The device description of each VGA card in system.
        /// A string consists of the registry path and detail desc.
        /// Get Device Description path via setupapi functions, SPDRP_DEVICEDESC
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 640)]
        public char[] szDevDescs;

        /// <summary>
        /// The driver date of each VGA card in system.
        /// Get Driver Date via setupapi functions, HKEY_LOCAL_MACHINE，Version of SYSTEM\CurrentControlSet\Control\Class+{driver path}
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 320)]
        public char[] szDrvDates;

        /// <summary>
        /// The driver version of each VGA card in system.
        /// A string consists of the registry path and detail desc.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 320)]
        public char[] szDrvVersions;

        /// <summary>
        /// His PCIe Bus/Device/Function NO.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = Default.GVDISP_CARD_MAXNUM)]
        public GVDISP_VGA_LOC[] stLocs;

        /// <summary>
        /// Alloc
        /// </summary>
        public void Alloc()
        {
            // Each ByValArray must be allocated at exactly its SizeConst length before this struct
            // is passed by ref. nNumCards is reset so stale counts are never read.
            nNumCards = 0;
            nCardTypes = new VGA_TYPE[Default.GVDISP_CARD_MAXNUM];
            nMemorySizes = new int[Default.GVDISP_CARD_MAXNUM];
            wVIDs = new ushort[Default.GVDISP_CARD_MAXNUM];
            wDIDs = new ushort[Default.GVDISP_CARD_MAXNUM];
            wSSIDs = new ushort[Default.GVDISP_CARD_MAXNUM];
            wSVIDs = new ushort[Default.GVDISP_CARD_MAXNUM];
            // Under CharSet.Ansi each char marshals as one byte. The text buffers are fixed slots
            // for up to 10 cards: 1000 = 10 × 100 for device paths, 640 = 10 × 64 for descriptions,
            // and 320 = 10 × 32 for driver dates and versions.
            szDevInsPath = new char[1000];
            szDevDescs = new char[640];
            szDrvDates = new char[320];
            szDrvVersions = new char[320];
            stLocs = new GVDISP_VGA_LOC[Default.GVDISP_CARD_MAXNUM];
        }

        /// <summary>
        /// The device path of each VGA card in system.
        /// </summary>
        public string[] sDevInsPath
        {
            get
            {
                // Splits into nNumCards strings of at most 100 chars. Example: card 2's path is
                // taken from chars 200 to 299. An entry whose slot lies past the buffer comes back
                // as "".
                return StringUtil.GetStringArray(szDevInsPath, 100, nNumCards);
            }
        }

        /// <summary>
        /// The device Description of each VGA card in system.
        /// </summary>
        public string[] sDevDescs
        {
            get
            {
                // 64-char slots: 640 / 64 = 10 cards.
                return StringUtil.GetStringArray(szDevDescs, 64, nNumCards);
            }
        }
    
        /// <summary>
        /// The driver date of each VGA card in system.
        /// </summary>
        public string[] sDrvDates
        {
            get
            {
                // 32-char slots: 320 / 32 = 10 cards.
                return StringUtil.GetStringArray(szDrvDates, 32, nNumCards);
            }
        }

        /// <summary>
        /// The driver version of each VGA card in system.
        /// </summary>
        public string[] sDrvVersions
        {
            get
            {
                // 32-char slots: 320 / 32 = 10 cards.
                return StringUtil.GetStringArray(szDrvVersions, 32, nNumCards);
            }
        }
    }

    #endregion ExtStructV1

    #region IntStructure

    /// <summary>
    /// The class holds the basic information of a VGA card.
    /// </summary>
    public class VgaInfo
    {
        /// <summary>
        /// The unique card ID selected by user for advanced operations.
        /// Use CardIndex when calling GvGetVgaInfo and get matching Card for the required operations.
        /// </summary>
        public int CardIndex { get; set; }

        /// <summary>
        /// The type of each VGA card.
        /// </summary>
        public int CardType { get; set; }

        /// <summary>
        /// The Model of each VGA card.
        /// </summary>
        public string Modelname { get; set; }

        /// <summary>
        /// The Version of each VGA card.
        /// </summary>
        public string ModelVersion { get; set; }

        /// <summary>
        /// The version of each VGA card bios.
        /// </summary>
        public string BiosVersion { get; set; }

        /// <summary>
        /// The product ID of each VGA card.
        /// </summary>
        public string PID { get; set; }

        /// <summary>
        /// The size in MB bytes of the local memory of each VGA card.
        /// </summary>
        public int MemorySize { get; set; }

        /// <summary>
        /// The VID of each VGA card.
        /// </summary>
        public ushort VID { get; set; }

        /// <summary>
        /// The DID of each VGA card.
        /// </summary>
        public ushort DID { get; set; }

        /// <summary>
        /// The SSID of each VGA card.
        /// </summary>
        public ushort SSID { get; set; }

        /// <summary>
        /// The SVID of each VGA card.
        /// </summary>
        public ushort SVID { get; set; }

        /// <summary>
        /// The instance path of each VGA card in system.
        /// A string consists of the registry path and detail desc.
        /// </summary>
        public string DevInsPath { get; set; }

        /// <summary>
        /// The device description path of each VGA card in system.
        /// </summary>
        public string DevDesc { get; set; }

        /// <summary>
        /// The driver date of each VGA card in system.
        /// </summary>
        public string DrvDate { get; set; }

        /// <summary>
        /// The driver version of each VGA card in system.
        /// A string consists of the registry path and detail desc.
        /// </summary>
        public string DrvVersion { get; set; }

        /// <summary>
        /// The firmware version of each VGA card in system.
        /// A string consists of the registry path and detail desc.
        /// </summary>
        public string FwVersion { get; set; }

        /// <summary>
        /// The PCIe Bus/Device/Function NO. of each VGA card in system.
        /// </summary>
        public VgaLocation Loc { get; set; }

        public uint Feature { get; set; }

    }

    #endregion IntStructure

    #region IntStructV1

    /// <summary>
    /// The class holds the basic information of a VGA card.
    /// </summary>
    public class VgaLocation
    {

        /// <summary>
        /// His PCIe Bus NO.
        /// </summary>
        public byte Bus { get; set; }

        /// <summary>
        /// His PCIe Device NO.
        /// </summary>
        public byte Device { get; set; }

        /// <summary>
        /// His PCIe Function NO.
        /// </summary>
        public byte Function { get; set; }
    }

    #endregion IntStructV1
}
