using System;
using System.IO;

namespace Gv_lcd_fw_update.Common
{
    /// <summary>
    /// Appends one line per call to log.txt in the base directory. It is called from catch blocks,
    /// so it never throws.
    /// </summary>
    public class LogUtil
    {
        private static readonly object m_oLock = new object();

        /// <summary>
        /// Write an error line: time, source and message.
        /// </summary>
        public static void Error(string sSource, string sMessage)
        {
            try
            {
                string sLine = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + " [" + sSource + "] " + sMessage + Environment.NewLine;
                lock (m_oLock)
                {
                    File.AppendAllText(AppDomain.CurrentDomain.BaseDirectory + "log.txt", sLine);
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
