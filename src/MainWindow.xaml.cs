/*
 * A WPF window that updates LCD firmware over I2C and reports the outcome in two text blocks. The
 * constructor refuses to run beside a second copy of itself or any copy of Gv_led_fw_update, then
 * writes embedded resources (config.db, native libraries, firmware images) into the program
 * folder, reads the -s switch for silent mode, and starts Flashing. Flashing reads a JSON config
 * from config.db, checks the display library and the first card's SSID, then moves the device from
 * AP into IAP mode, erases, checks the file size, submits CRC, flashes and returns it to AP. Every
 * outcome shows a message and the close button, and in silent mode also ends the process.
 */
using Gv_lcd_fw_update.Api;
using Gv_lcd_fw_update.CommonUtil;
using Gv_lcd_fw_update.Common;
using Gv_lcd_fw_update.Models.GvDisplay;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Windows;

namespace Gv_lcd_fw_update
{
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Static and set by the constructor before Flashing starts its thread, which reads it at
        /// every exit point; true only when the first argument is exactly "-s".
        /// </summary>
        private static bool _IsSilentInstall = false;

        public MainWindow()
        {
            WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen;
            ResizeMode = System.Windows.ResizeMode.NoResize;
            InitializeComponent();

            #region preventRe-OpenExe
            //PROCESS
            if (System.Diagnostics.Process.GetProcessesByName("Gv_lcd_fw_update").Length > 1)
            {
                // Reached when the process list, which includes this process, has more than one
                // entry, meaning another copy is running.
                tb_FWVersion.Text = "Firmware Version:N/A";
                tb_Content.Text = "Please wait another lcd fw update program finish!";
                // The window stays up showing the message for three seconds, then the process
                // exits; returning here skips resource extraction and flashing entirely.
                new Thread(() =>
                {
                    Thread.Sleep(3000);
                    System.Environment.Exit(0);
                }).Start();
                return;
            }
            // A process of another name is checked with != 0, because any running instance of it
            // blocks the update.
            if (System.Diagnostics.Process.GetProcessesByName("Gv_led_fw_update").Length != 0)
            {
                tb_FWVersion.Text = "Firmware Version:N/A";
                tb_Content.Text = "Please wait another led fw update program finish!";
                new Thread(() =>
                {
                    Thread.Sleep(3000);
                    System.Environment.Exit(0);
                }).Start();
                return;
            }
            #endregion

            // Must run before Flashing: config.db, the firmware files and the native libraries
            // that Flashing and the P/Invoke classes use are read from the program folder this
            // step writes to.
            DisposeResource();
            string[] astrCmd = Environment.GetCommandLineArgs();
            // Only the first argument is examined; anything other than "-s" runs with the window
            // shown.
            if (astrCmd.Length > 1)
            {
                if(astrCmd[1] == "-s")
                {
                    // Silent mode hides the window and its taskbar entry; results still go to the
                    // controls and the log, and every outcome then ends the process.
                    ShowInTaskbar = false;
                    Visibility = Visibility.Hidden;

                    _IsSilentInstall = true;
                }
            }

            Flashing();
        }

        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            // Closing is cancelled unconditionally and the window is minimized instead, so the
            // window cannot be closed through the normal close path.
            WindowState = WindowState.Minimized;
            e.Cancel = true;
        }

        private void OnClick_Close(object sender, RoutedEventArgs e)
        {
            // Environment.Exit ends the process without going through the close path that
            // OnClosing cancels; Flashing makes this button visible at each outcome.
            System.Environment.Exit(0);
        }

        /// <summary>
        /// All device and file work runs on a new thread. UI changes go through Dispatcher.Invoke
        /// because the worker thread cannot touch WPF controls directly. The try sits inside the
        /// thread, so an exception there (a config that fails to parse, for one) ends as a failure.
        /// </summary>
        private void Flashing()
        {
            new Thread(() =>
            {
                try
                {
                    #region ReadConfig
                    // BaseDirectory + "config" becomes the config.db written by DisposeResource,
                    // since ConnectToDatabase appends ".db".
                    if(!SqliteUtil.ConnectToDatabase(System.AppDomain.CurrentDomain.BaseDirectory + "config" , out var m_dbConn))
                    {
                        LogUtil.Error("Gv_lcd_fw_update.MainWindow", "Flashing ConnectToDatabase fail");
                        Dispatcher.Invoke(new Action(() =>
                        {
                            tb_Content.Text = "Flash fail,Connect Database fail!";
                            btn_Close.Visibility = System.Windows.Visibility.Visible;
                        }));

                        // This pattern repeats at every failure below: log, show a message with
                        // the close button, exit if silent, otherwise return and leave the window
                        // open.
                        if(_IsSilentInstall)
                        {
                            System.Environment.Exit(0);
                        }
                        return;
                    }

                    // Reads the info column of the last row in table config; the connection is
                    // closed before parsing, so a parse failure leaves no open connection. An
                    // empty result makes JObject.Parse throw, which the outer catch reports.
                    string strJObject = SqliteUtil.ReadInfo(m_dbConn, "config", "info");
                    SqliteUtil.CloseDatabase(m_dbConn); //CloseDatabase

                    JObject jo = JObject.Parse(strJObject);
                    if (jo.Property("Info") == null || jo.Property("Info").ToString() == "")
                    {
                        LogUtil.Error("Gv_lcd_fw_update.MainWindow", "Flashing JObject.Parse fail");
                        Dispatcher.Invoke(new Action(() =>
                        {
                            tb_Content.Text = "Flash fail,JObject Parse fail!";
                            btn_Close.Visibility = System.Windows.Visibility.Visible;
                        }));

                        if (_IsSilentInstall)
                        {
                            System.Environment.Exit(0);
                        }
                        return;
                    }
                    // Info is turned into text and parsed again: an object value gives its JSON
                    // text, and a string value holding JSON gives that string, so both forms yield
                    // a JObject.
                    JObject joInfo = JObject.Parse(jo["Info"].ToString());
                    // A missing key gives null and a NullReferenceException on ToString, and
                    // non-numeric text makes Parse throw FormatException; both end in the outer
                    // catch with the exception message shown.
                    string sCfgFWVersion = joInfo["FW_Ver"].ToString();
                    string sFwFile = joInfo["FW_File"].ToString();
                    string sFwFile1 = joInfo["FW_File1"].ToString();
                    // Uppercased so that it compares with the card's SSID, which is also
                    // uppercased below.
                    string sSSID = joInfo["Model_SSID"].ToString().ToUpper();
                    long nAPFileSize = Int64.Parse(joInfo["FW_FileSize"].ToString());
                    long nAPFileSize1 = Int64.Parse(joInfo["FW_FileSize1"].ToString());
                    int nIAPCodeSize = Int32.Parse(joInfo["IAP_CODE_SIZE"].ToString());
                    int nIAPAddress = Int32.Parse(joInfo["IAP_ADDRESS"].ToString());
                    int nIAPAddress1 = Int32.Parse(joInfo["IAP_ADDRESS1"].ToString());
                    int nAPAddress = Int32.Parse(joInfo["AP_ADDRESS"].ToString());
                    int nAPDataSize = Int32.Parse(joInfo["AP_DataSize"].ToString());
                    int nI2CSpeed = Int32.Parse(joInfo["I2C_Speed"].ToString());
                    #endregion ReadConfig

                    #region GvCheck
                    // Free is called before Init. A failure of either, or of the card query,
                    // ends the update like the other failures below.
                    if (GvDisplayApi.Free()==false)
                    {
                        LogUtil.Error("MainWindow", "GvDisplayApi Free fail");
                        Dispatcher.Invoke(new Action(() =>
                        {
                            tb_Content.Text = "Flash fail,display library free fail!";
                            btn_Close.Visibility = System.Windows.Visibility.Visible;
                        }));

                        if (_IsSilentInstall)
                        {
                            System.Environment.Exit(0);
                        }
                        return;
                    }
                    if (GvDisplayApi.Init() == false)
                    {
                        LogUtil.Error("MainWindow", "GvDisplayApi Init fail");
                        Dispatcher.Invoke(new Action(() =>
                        {
                            tb_Content.Text = "Flash fail,display library init fail!";
                            btn_Close.Visibility = System.Windows.Visibility.Visible;
                        }));

                        if (_IsSilentInstall)
                        {
                            System.Environment.Exit(0);
                        }
                        return;
                    }
                    // Alloc sizes every array to the length declared in its MarshalAs attribute
                    // before the by-ref call; only a return of 0 counts as success here.
                    GVDISP_VGA_INFO stVgaInfo = new GVDISP_VGA_INFO();
                    stVgaInfo.Alloc();
                    if (Invoke.GvDisplayDll.GvGetVgaInfo(ref stVgaInfo) != 0)
                    {
                        Dispatcher.Invoke(new Action(() =>
                        {
                            tb_Content.Text = "Flash fail,get vga info fail!";
                            btn_Close.Visibility = System.Windows.Visibility.Visible;
                        }));

                        if (_IsSilentInstall)
                        {
                            System.Environment.Exit(0);
                        }
                        return;
                    }
                    // With no cards reported, the SSID check is skipped and the update continues;
                    // otherwise only the first card is compared.
                    if(stVgaInfo.nNumCards>0)
                    {
                        // Formats as four uppercase hex digits: SSID 0x0A1B gives "a1b", padded to
                        // "0a1b", then "0A1B".
                        string sCardSSID = stVgaInfo.wSSIDs[0].ToString("x").PadLeft(4, '0').ToUpper();
                        if(!sSSID.Equals(sCardSSID))
                        {
                            LogUtil.Error("Gv_lcd_fw_update.MainWindow", "Flash fail,card SSID not match!");
                            Dispatcher.Invoke(new Action(() =>
                            {
                                tb_Content.Text = "Flash fail,card SSID not match!";
                                btn_Close.Visibility = System.Windows.Visibility.Visible;
                            }));

                            if (_IsSilentInstall)
                            {
                                System.Environment.Exit(0);
                            }
                            return;
                        }
                    }

                    // Path of the primary firmware file in the program folder; if the second IAP
                    // address is used later, this same path is overwritten with the alternate
                    // file.
                    string Firmware = System.AppDomain.CurrentDomain.BaseDirectory + sFwFile;
                    if (I2CApi.I2CInitial(nIAPCodeSize) == false)
                    {
                        LogUtil.Error("Gv_lcd_fw_update.MainWindow", "Flash fail,I2CInitial fail!");
                        Dispatcher.Invoke(new Action(() =>
                        {
                            tb_Content.Text = "Flash fail,i2c initial fail!";
                            btn_Close.Visibility = System.Windows.Visibility.Visible;
                        }));

                        if (_IsSilentInstall)
                        {
                            System.Environment.Exit(0);
                        }
                        return;
                    }
                    Thread.Sleep(200);
                    #endregion GvCheck

                    Dispatcher.Invoke(new Action(() =>
                    {
                        // The version shown comes from the config and is shown before flashing
                        // starts, not read from the device.
                        tb_FWVersion.Text = "Firmware Version:F" + sCfgFWVersion;
                    }));

                    #region Exit AP
                    // A failure here is only logged; the update goes on, and the erase step that
                    // follows decides whether the device answers in IAP mode.
                    if (I2CApi.I2CAPChangeToIAP(nAPAddress) == false)
                    {
                        LogUtil.Error("Gv_lcd_fw_update.MainWindow", "Flash fail,I2CAPChangeToIAP fail!");
                    } 
                    Thread.Sleep(500);
                    /* GO TO IAP-1 MODE STEP3: Change to Erase Flash Mode */
                    if (I2CApi.I2CIAPChangeToErase12ByteMode(nIAPAddress) == false)
                    {
                        // When the primary IAP address refuses erase mode, the second address is
                        // tried; if it accepts, every later step uses that address, the alternate
                        // firmware file replaces the primary one on disk under the primary name,
                        // and the size check uses FW_FileSize1.
                        if(I2CApi.I2CIAPChangeToErase12ByteMode(nIAPAddress1))
                        {
                            nIAPAddress = nIAPAddress1; //LCD Fw update use diff address
                            string Firmware1 = System.AppDomain.CurrentDomain.BaseDirectory + sFwFile1;
                            File.Delete(Firmware);
                            // File.Delete does not throw when the file is absent; if Copy fails,
                            // its exception goes straight to the outer catch.
                            File.Copy(Firmware1 , Firmware, true);
                            nAPFileSize = nAPFileSize1;
                        }
                        else
                        {
                            LogUtil.Error("Gv_lcd_fw_update.MainWindow", "Flash fail,I2CIAPChangeToErase12ByteMode fail!");
                            Dispatcher.Invoke(new Action(() =>
                            {
                                tb_Content.Text = "Flash fail,firmware flash ap fail!";
                                btn_Close.Visibility = System.Windows.Visibility.Visible;
                            }));

                            if (_IsSilentInstall)
                            {
                                System.Environment.Exit(0);
                            }
                            return;
                        }
                    }
                    Thread.Sleep(200);
                    /* GO TO IAP-1 MODE STEP4: Check Firmware File*/
                    FileInfo fileInfo = new FileInfo(Firmware);
                    // Compares the byte length on disk with FW_FileSize, or FW_FileSize1 after the
                    // switch; a missing file throws here instead and is reported by the outer
                    // catch.
                    if (fileInfo.Length != nAPFileSize)
                    {
                        LogUtil.Error("Gv_lcd_fw_update.MainWindow", "Flash fail,firmware size not match!");
                        Dispatcher.Invoke(new Action(() =>
                        {
                            tb_Content.Text = "Flash fail,firmware size not match!";
                            btn_Close.Visibility = System.Windows.Visibility.Visible;
                        }));

                        if (_IsSilentInstall)
                        {
                            System.Environment.Exit(0);
                        }
                        return;
                    }
                    // The return value is not examined, so a failure here shows up only through
                    // the later steps.
                    I2CApi.I2CIAPSetAPFlashTable((int)nAPFileSize);
                    Thread.Sleep(200);
                    /* GO TO IAP-2 MODE STEP5: Update Sector CRC to SE */
                    if (I2CApi.I2CIAPSubmitCRCAP(nIAPAddress) == false)
                    {
                        LogUtil.Error("Gv_lcd_fw_update.MainWindow", "Flash fail,I2CIAPSubmitCRCAP fail!");
                        Dispatcher.Invoke(new Action(() =>
                        {
                            tb_Content.Text = "Flash fail,firmware flash ap fail!";
                            btn_Close.Visibility = System.Windows.Visibility.Visible;
                        }));

                        if (_IsSilentInstall)
                        {
                            System.Environment.Exit(0);
                        }
                        return;
                    }
                    Thread.Sleep(200);
                    /* GO TO IAP-2 MODE STEP6: Update AP*/
                    if (I2CApi.I2CIAPFlashAP12ByteMode(nIAPAddress) == false)
                    {
                        LogUtil.Error("Gv_led_fw_update.MainWindow", "Flash fail,I2CIAPFlashAP12ByteMode fail");
                        Dispatcher.Invoke(new Action(() =>
                        {
                            tb_Content.Text = "Flash fail,firmware flash ap fail!";
                            btn_Close.Visibility = System.Windows.Visibility.Visible;
                        }));

                        if (_IsSilentInstall)
                        {
                            System.Environment.Exit(0);
                        }
                        return;
                    }
                    Thread.Sleep(200);
                    /* IAP-2 MODE STEP7: Exit IAP */
                    if (I2CApi.I2CIAPChangeToAP(nIAPAddress) == false)
                    {
                        LogUtil.Error("Gv_lcd_fw_update.MainWindow", "Flash fail,I2CIAPChangeToAP fail");
                        Dispatcher.Invoke(new Action(() =>
                        {
                            tb_Content.Text = "Flash fail,firmware flash ap fail!";
                            btn_Close.Visibility = System.Windows.Visibility.Visible;
                        }));

                        if (_IsSilentInstall)
                        {
                            System.Environment.Exit(0);
                        }
                        return;
                    }
                    #endregion Exit AP

                    // Reached only when every step whose result is checked returned true.
                    Dispatcher.Invoke(new Action(() =>
                    {
                        tb_Content.Text = "Update Finish!";
                        btn_Close.Visibility = System.Windows.Visibility.Visible;
                    }));

                    if (_IsSilentInstall)
                    {
                        System.Environment.Exit(0);
                    }
                    return;
                }
                catch(Exception ea)
                {
                    // The exception message itself goes to the user, prefixed with "Flash fail,".
                    LogUtil.Error("Gv_lcd_fw_update.MainWindow", "Flashing fail:" + ea.Message);
                    Dispatcher.Invoke(new Action(() =>
                    {
                        tb_Content.Text = "Flash fail," + ea.Message;
                        btn_Close.Visibility = System.Windows.Visibility.Visible;
                    }));

                    if (_IsSilentInstall)
                    {
                        System.Environment.Exit(0);
                    }
                }
            }).Start();
        }

        /// <summary>
        /// Writes each listed embedded resource into the program folder with File.Create, replacing
        /// any existing file of that name. A null stream skips that name; an exception stops the
        /// loop, so later names are not written, and is only logged, leaving Flashing to fail on
        /// whatever is missing.
        /// </summary>
        private void DisposeResource()
        {
            try
            {
                List<string> listFile = new List<string>();
                listFile.Add("AP");
                listFile.Add("AP1");
                listFile.Add("config.db");

                listFile.Add("GvDisplayA.dll");
                listFile.Add("GvDisplay.dll");
                listFile.Add("GvIntelI2C.dll");

                listFile.Add("GvLcdFwUpdate.dll");
                listFile.Add("Newtonsoft.Json.dll");
                listFile.Add("SQLite.Interop.dll");
                listFile.Add("System.Data.SQLite.dll");
                listFile.Add("msvcp140.dll");

                listFile.Add("vcruntime140_1.dll");
                listFile.Add("vcruntime140.dll");

                for (int i = 0; i < listFile.Count; i++) 
                {
                    // The pack URI names the resource folder inside this assembly, e.g.
                    // "config.db" resolves to component/resource/config.db.
                    var fileStream = System.Windows.Application.GetResourceStream(new Uri("pack://application:,,,/Gv_lcd_fw_update;component/resource/" + listFile[i]));
                    if (fileStream != null)
                    {
                        // Both streams are disposed after each copy, so the written file is closed
                        // before the next resource is written or Flashing opens it.
                        using (var fileBytes = fileStream.Stream)
                        using (FileStream fs = File.Create(System.AppDomain.CurrentDomain.BaseDirectory + listFile[i]))
                        {
                            fileBytes.CopyTo(fs);
                        }
                    }
                }
            }
            catch (Exception ea) 
            {
                LogUtil.Error("Gv_lcd_fw_update.MainWindow", "DisposeResource fail:" + ea.Message);
            }

        }
    }
}
