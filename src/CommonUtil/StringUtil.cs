/*
 * Turns fixed-size char buffers filled by native code into strings: a whole buffer, one slot of a
 * buffer split into equal-width slots, or every slot as an array. Reading stops at the first NUL
 * char of a slot, and any exception is logged and gives an empty string or an empty array.
 */
using Gv_lcd_fw_update.Common;
using System;

namespace Gv_lcd_fw_update.CommonUtil
{
    public class StringUtil
    {
        /// <summary>
        /// Get String from char array. 
        /// </summary>
        public static string GetString(char[] szData , int nLength)
        {
            try
            {
                if (szData == null)
                {
                    return "";
                }

                string tmp = "";
                // An nLength larger than the array throws IndexOutOfRangeException, caught below,
                // so the whole result becomes "" rather than a partial string.
                for (int i = 0; i < nLength; i++)
                {
                    if (szData[i] == 0)
                    {
                        break;
                    }
                    tmp += szData[i].ToString();
                }
                return tmp.Replace("\0", "");
            }
            catch (Exception ea)
            {
                LogUtil.Error("StringUtil", "GetString fail:" + ea.Message);
                return "";
            }
        }

        /// <summary>
        /// Get String from char array. 
        /// </summary>
        public static string GetString(char[] szData, int nLength , int nIndex)
        {
            try
            {
                string tmp = "";
                for (int i = 0; i < nLength; i++)
                {
                    // Slot nIndex starts at nIndex * nLength: with nLength 32 and nIndex 2, chars
                    // 64 to 95 are read.
                    if (szData[(nIndex * nLength) + i] == 0)
                    {
                        break;
                    }
                    tmp += szData[(nIndex * nLength) + i].ToString();
                }
                return tmp.Replace("\0", "");
            }
            catch (Exception ea)
            {
                LogUtil.Error("StringUtil", "GetString fail:" + ea.Message);
                return "";
            }
        }

        /// <summary>
        /// Get String from char array. 
        /// </summary>
        public static string[] GetStringArray(char[] szData, int nLength, int nCount)
        {
            try
            {
                string[] str = new string[nCount];
                for (int i = 0; i < nCount; i++)
                {
                    // Each slot catches its own errors, so a bad slot yields "" in that position
                    // while the array still has nCount entries; a negative nCount throws on
                    // allocation and returns an empty array.
                    str[i] = GetString(szData, nLength, i);
                }
                return str;
            }
            catch (Exception ea)
            {
                LogUtil.Error("StringUtil", "GetStringArray fail:" + ea.Message);
                return new string[0];
            }
        }
    }
}
