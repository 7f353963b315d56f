using System.Runtime.InteropServices;

namespace Gv_lcd_fw_update.Models.GvDisplay
{
    #region IntStructV1

    /// <summary>
    /// The structure carries the information about the register address.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public struct GVDISP_I2C_REGADDR
    {
        /// <summary>
        /// The port ID of the internal I2C bus which the slave device is 
        /// attached to.
        /// </summary>
        public byte nSavePort;
        /// <summary>
        /// Fields marshal in declaration order, so reordering or retyping one shifts every later
        /// field. The bool bLargeMode marshals as a 4-byte Win32 BOOL by default.
        /// </summary>
        public int nRegAddrUsed;

        /// <summary>
        /// The register address(STM01=10bit, OTION=12bit) 
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
        public byte[] szRegAddr;

        /// <summary>
        /// The size in byte of the register. E.g., if the register address is
        /// 0x12, and the size will be 1; if it is 0x1234, the size will be 2.
        /// </summary>
        public int nDataSize;

        /// <summary>
        /// The initial I2C bus speed in KHz. This argument is used only if 
        /// the architecture is GEN_ARCH_W564_I2CSWC or 
        /// GEN_ARCH_W564_BOARD_DEBUG, otherwise it is most likely to be a 
        /// meaningless value.
        /// </summary>
        public int nI2cSpeed;

        /// <summary>
        /// If the VGA card is attached to a internal I2C bus (i.e., the default
        /// DDC1/2B port is ported internally on some ASICs) or directly attached to the extended 
        /// external I2C bus STM01=1, this value is set by IGVPU_TYPE_ACCESS_I2C, 
        /// otherwise by IGVPU_TYPE_ACCESS_EXTDDC. 
        /// </summary>
        public byte nDDCPort;

        /// <summary>
        /// If bLargeMode is set to true,then it supports larger I2C buffer data write,otherwise use normal mode.
        /// </summary>
        public bool bLargeMode;

        /// <summary>
        /// Alloc
        /// </summary>
        public void Alloc()
        {
            // Call before passing the struct to native code, so the array length matches SizeConst
            // = 256.
            szRegAddr = new byte[256];
        }
    }

    #endregion IntStructV1
}
