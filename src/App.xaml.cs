using System.Windows;

namespace Gv_lcd_fw_update
{
    public partial class App : Application
    {
    }
}
