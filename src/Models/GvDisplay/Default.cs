/*
 * Holds fixed upper bounds for display-library counts as compile-time constants in a struct that
 * carries no instance data.
 */
namespace Gv_lcd_fw_update.Models.GvDisplay
{
    public struct Default
    {
        public const int   GVDISP_CARD_MAXNUM = 10;  
	    public const int   GVDISP_PLEVEL_MAXNUM = 15;
	    public const int   GVDISP_FANCURVE_MAXNUM = 15;
	    public const int   GVDISP_VFPT_MAXNUM = 255;
	    public const int   GVDISP_TFPT_MAXNUM = 3;  
    };
}
