/*
 * Declares a vendor enumeration starting at 1 and a location made of bus, device and function
 * bytes.
 */
namespace Gv_lcd_fw_update.Models.GvDisplay
{
    public enum VGA_TYPE
    {
        ATI = 1,
        NVIDIA,
        INTEL
    };

    public struct GVDISP_VGA_LOC
    {
        public byte acBus;
        public byte acDevice; 
        public byte acFunction;	
    };
}
