/*
 * Static helpers for a desktop tool: turning byte arrays into three-digit decimal strings and
 * back, lenient parsing of numbers and dates, age and elapsed-time text, checking and widening 18-
 * and 15-character identity numbers, reading and writing settings under one fixed subkey of the
 * current user's registry hive, version comparison, MD5 hex strings, weekday names, and guessing a
 * text file's encoding from its leading bytes. The only shared state is the weekday name table,
 * which nothing writes. Most parsers swallow bad input and return a fallback such as 0, an empty
 * string or the current time rather than throwing. Several helpers rely on the ToInt32 overloads,
 * and the argument's static type picks the overload: object goes through a decimal parse, string
 * through a strict integer parse.
 */
using System;
using System.Web;
using System.Data;
using System.Text;
using System.IO;
using System.Windows.Forms;

namespace TSQL2PLSQL
{
    public class Tools
    {
        /// <summary>
        /// Indexed by (int)DayOfWeek, so the order must start with Sunday, which the enum numbers
        /// 0.
        /// </summary>
        private static string[] m_DayOfWeekDescript = { "星期日", "星期一", "星期二", "星期三", "星期四", "星期五", "星期六" };


        #region 字节数组与字符串转换
        //十进制字符串＝》字节数组
        public static Byte[] StringToBytes(string str)
        {
            // Each byte takes exactly three characters, so characters past the last full group are
            // ignored; "065066" yields {65, 66}.
            byte[] bs = new byte[str.Length / 3];
            for (int i = 0; i < bs.Length; i++)
            {
                bs[i] = (byte)int.Parse(str.Substring(i * 3, 3));
            }
            return bs;
        }
        //字节数组=》十进制字符串
        public static String BytesToString(byte[] bytes)
        {
            String str = string.Empty;
            for (int i = 0; i < bytes.Length; i++)
            {
                // The "d3" format pads each byte to three digits, which is what lets StringToBytes
                // cut the text back into fixed groups: {7, 255} becomes "007255".
                str = str + bytes[i].ToString("d3");
            }
            return str;
        }
        #endregion

        #region 数据转换

        public static bool IsNumeric(object sText)
        {
            try
            {
                // Only whether the conversion succeeds matters; the converted value is discarded.
                Convert.ToDecimal(sText);
                return true;
            }
            catch (System.Exception)
            {
                return false;
            }
        }

        public static bool IsDateTime(object sText)
        {
            try
            {
                // What counts as a date is whatever Convert.ToDateTime accepts under the current
                // culture.
                Convert.ToDateTime(sText);
                return true;
            }
            catch (System.Exception)
            {
                return false;
            }
        }

        public static string BirthdayToAge(string Birthday)
        {
            int iYear = 0;
            int iMonth = 0;
            int iDay = 0;

            // Birthdays that do not parse or are not in the past skip the calculation, leaving all
            // three counters at zero, so the method returns "D0".
            if (IsDateTime(Birthday) && DateTime.Parse(Birthday) < DateTime.Now)
            {
                iYear = DateTime.Now.Date.Year;
                iMonth = DateTime.Now.Date.Month;
                iDay = DateTime.Now.Date.Day;

                // Borrowing a month: when today's day of month is before the birthday's, one month
                // is taken from the current date and that month's length is added to the day
                // count, so the subtraction below does not go negative.
                if (iDay < DateTime.Parse(Birthday).Day)
                {
                    if ((iMonth - 1) > 0)
                    {
                        iMonth--;
                    }
                    else
                    {
                        iYear--;
                        iMonth = 12;
                    }

                    // Months are matched as two-digit text against the lists of 31-day and 30-day
                    // months; February gets 29 or 28 days depending on the year after any borrow.
                    if ("01,03,05,07,08,10,12".IndexOf(iMonth.ToString("00")) >= 0)
                    {
                        iDay += 31;
                    }
                    else if ("04,06,09,11".IndexOf(iMonth.ToString("00")) >= 0)
                    {
                        iDay += 30;
                    }
                    else if (DateTime.IsLeapYear(iYear))
                    {
                        iDay += 29;
                    }
                    else
                    {
                        iDay += 28;
                    }
                }
                iDay = iDay - DateTime.Parse(Birthday).Day;

                // A year is borrowed the same way. Trace: birthday on day 20 of month 5, today day
                // 10 of month 3 in a leap year. Day 10 < 20, so the month becomes 2 and the day
                // 10+29=39, then 39-20=19; month 2 < 5, so the year drops by one and the month
                // becomes 14, then 14-5=9; the reduced year difference is returned with "Y".
                if (iMonth < DateTime.Parse(Birthday).Month)
                {
                    iYear--;
                    iMonth += 12;
                }
                iMonth = iMonth - DateTime.Parse(Birthday).Month;
                iYear = iYear - DateTime.Parse(Birthday).Year;
            }

            // Only the largest nonzero unit is reported, prefixed with Y, M or D; under a year old
            // gives months, and under a month gives days.
            if (iYear > 0) return "Y" + iYear.ToString();
            if (iMonth > 0) return "M" + iMonth.ToString();
            if (iDay > 0) return "D" + iDay.ToString();
            return "D0";
        }

        /// <summary>
        /// 从注册表读取设置
        /// </summary>
        /// <param name="sKeyName"></param>
        /// <returns></returns>
        public static string ReadRegistryValue(string sKeyName)
        {
            //打开CU\Software\BelveTec\的注册表
            string sValue = "";
            // Opened read-only; a missing subkey or value leaves the result as the empty string.
            Microsoft.Win32.RegistryKey rk = Microsoft.Win32.Registry.CurrentUser.OpenSubKey("Software\\BelveTec");
            if (rk != null)
            {
                object o;
                o = rk.GetValue(sKeyName);
                if (o != null)
                {
                    sValue = o.ToString();
                }

                // Closing releases the registry handle; the value was already turned into a
                // string.
                rk.Close();
            }
            return sValue;
        }

        /// <summary>
        /// 从注册表读取设置
        /// </summary>
        /// <param name="sKeyName"></param>
        /// <returns></returns>
        public static int ReadRegistryIntValue(string sKeyName)
        {
            //打开CU\Software\BelveTec\的注册表
            int iValue = 0;
            Microsoft.Win32.RegistryKey rk = Microsoft.Win32.Registry.CurrentUser.OpenSubKey("Software\\BelveTec");
            if (rk != null)
            {
                object o;
                o = rk.GetValue(sKeyName);
                if (o != null)
                {
                    // Goes through the object overload of ToInt32, so a stored string such as
                    // "12.9" reads as 12 and anything non-numeric reads as 0.
                    iValue = ToInt32(o);
                }

                rk.Close();
            }
            return iValue;
        }


        /// <summary>
        /// 写入注册表
        /// </summary>
        /// <param name="sKeyName"></param>
        /// <returns></returns>
        public static void WriteRegistryValue(string sKeyName, string sValue)
        {

            Microsoft.Win32.RegistryKey rkParent = Microsoft.Win32.Registry.CurrentUser;

            // Opened writable because of the second argument; if the subkey does not exist yet it
            // is created, so the first write on a machine still succeeds.
            Microsoft.Win32.RegistryKey rk = rkParent.OpenSubKey("Software\\BelveTec", true);

            if (rk == null)
            {
                rk = rkParent.CreateSubKey("Software\\BelveTec");
            }

            if (rk != null)
            {
                // A string passed without a value kind is stored as a registry string, while
                // WriteRegistryIntValue stores a DWord; ReadRegistryValue turns either into text
                // and ReadRegistryIntValue parses either.
                rk.SetValue(sKeyName, sValue);
                rk.Close();
            }
        }

        /// <summary>
        /// 写入注册表
        /// </summary>
        /// <param name="sKeyName"></param>
        /// <returns></returns>
        public static void WriteRegistryIntValue(string sKeyName, int iValue)
        {

            Microsoft.Win32.RegistryKey rkParent = Microsoft.Win32.Registry.CurrentUser;

            Microsoft.Win32.RegistryKey rk = rkParent.OpenSubKey("Software\\BelveTec", true);
            if (rk == null)
            {
                rk = rkParent.CreateSubKey("Software\\BelveTec");
            }

            if (rk != null)
            {
                // Stored explicitly as a DWord so ReadRegistryIntValue gets a 32-bit number back.
                rk.SetValue(sKeyName, iValue, Microsoft.Win32.RegistryValueKind.DWord);
                rk.Close();
            }
        }

        public static int GetLeftIntValue(string sText, char c)
        {
            string[] sRtn = sText.Split(c);

            if (sRtn.Length < 0) return 0;

            // The text before the first separator goes through the string overload of ToInt32:
            // "15|abc" split on '|' gives 15, but "12.5,3" split on ',' gives 0 because the strict
            // integer parse rejects the decimal point.
            return ToInt32(sRtn[0]);
        }

        public static string GetLeftString(string sText, char c)
        {
            // Split returns at least one element, so text without the separator comes back whole.
            return sText.Split(c)[0];
        }

        /// <summary>
        /// 从10字符或8字符的日期字符串生产日期，如果字符串不是就返回当前时间
        /// </summary>
        public static DateTime GetDateTime(string sDateTime)
        {
            // The current date and time is the fallback for null input, for lengths other than 10
            // or 8, and for any parse or range failure.
            DateTime dt = DateTime.Now;

            if (sDateTime == null)
            {
                return dt;
            }

            try
            {
                if (sDateTime.Length == 10)
                {
                    // The ten-character form reads year, month and day from the fixed positions 0,
                    // 5 and 8, so the characters at positions 4 and 7 are never checked;
                    // yyyy-MM-dd and yyyy/MM/dd both work.
                    int iYear = Convert.ToInt32(sDateTime.Substring(0, 4));
                    int iMonth = Convert.ToInt32(sDateTime.Substring(5, 2));
                    int iDay = Convert.ToInt32(sDateTime.Substring(8, 2));
                    dt = new DateTime(iYear, iMonth, iDay);
                }
                else if (sDateTime.Length == 8)
                {
                    int iYear = Convert.ToInt32(sDateTime.Substring(0, 4));
                    int iMonth = Convert.ToInt32(sDateTime.Substring(4, 2));
                    // The eight-character form is the compact yyyyMMdd layout.
                    int iDay = Convert.ToInt32(sDateTime.Substring(6, 2));
                    dt = new DateTime(iYear, iMonth, iDay);
                }

                return dt;
            }
            catch (System.Exception e)
            {
                // A bad digit or an out-of-range month or day throws before dt is reassigned, so
                // the current time comes back.
                return dt;
            }
        }
        /// <summary>
        /// 从任意字符串转换为日期时间
        /// 字符串中所包含的年份前面的两位年不输入，默认是20,使用yy-mm-dd或mm-dd或dd的形式表达日期， 当输入yy-mm-dd时年的上两位数字20-表示2000年,当输入只有月日或者日时，
        /// 如果日期在当前系统日期之前，则年份设置为系统年份的下一年；如果日期在系统日期之后则使用系统的当前年份。
        /// </summary>
        public static DateTime ShortStringToDateTime(string sDateTime)
        {
            DateTime dt = DateTime.Now;

            if (String.IsNullOrEmpty(sDateTime))
            {
                return dt;
            }

            try
            {
                // A ten-character string goes to Convert.ToDateTime unchanged, so it must already
                // be a full date that the current culture parses.
                if (sDateTime.Length == 10)
                {
                    dt = Convert.ToDateTime(sDateTime);
                }
                else if (sDateTime.Length < 12)
                {
                    // yy-mm-dd gets the century "20". mm-dd gets the current year and dd the current
                    // year and month, and a date already past moves to the next year, e.g. "03-05"
                    // becomes "2024-03-05" on March 1, 2024 and "2025-03-05" on March 6, 2024.
                    int iParts = sDateTime.Split('-').Length;
                    if (iParts == 3)
                        dt = Convert.ToDateTime("20" + sDateTime);
                    else
                    {
                        dt = Convert.ToDateTime(DateTime.Now.ToString(iParts == 2 ? "yyyy-" : "yyyy-MM-") + sDateTime);
                        if (dt < DateTime.Today)
                            dt = dt.AddYears(1);
                    }
                }
                else if (sDateTime.Contains("h"))
                {
                    // Strings of 12 or more characters containing "h" are read as timestamps with
                    // a two-digit year: every "h" is removed and "20" is put in front before
                    // parsing.
                    sDateTime = "20" + sDateTime.Replace("h", "");
                    dt = Convert.ToDateTime(sDateTime);
                }
                else
                {
                    // Any other long string goes straight to the culture-dependent parser.
                    dt = Convert.ToDateTime(sDateTime);
                }

                return dt;
            }
            catch (System.Exception e)
            {
                // Convert.ToDateTime throws before dt is assigned, so a string that does not parse
                // yields the current time.
                return dt;
            }
        }


        /// <summary>
        /// 检查18位的身份证号是否合法，包括长度和校验码
        /// </summary>
        /// <param name="sIDCard">需要校验的身份证号码，需进行trim处理</param>
        /// <returns></returns>
        public static bool CheckIDCard(string sIDCard)
        {
            // An empty string counts as valid, so a blank field passes.
            if (sIDCard.Length == 0) return true;

            if (sIDCard.Length == 18)//检查长度及校验码
            {
                // An 18-character value ending in "H" is accepted without a checksum.
                if (sIDCard.Substring(17) == "H") return true;//港澳台回乡证是18位的，最后位不是校验位

                byte[] iWeight = { 7, 9, 10, 5, 8, 4, 2, 1, 6, 3, 7, 9, 10, 5, 8, 4, 2 };
                byte[] iV = { 1, 0, 88, 9, 8, 7, 6, 5, 4, 3, 2 };

                // Upper-casing lets a lowercase final "x" match; ASCII digits encode to one byte
                // each, so byte i is character i.
                byte[] bytes = Encoding.Default.GetBytes(sIDCard.ToUpper());
                int iSum = 0;

                for (int i = 0; i < 17; i++)
                {
                    // Subtracting 48 turns an ASCII digit into its value; each of the first 17
                    // digits is multiplied by its weight and added to the sum.
                    iSum += (bytes[i] - 48) * iWeight[i];
                }

                // The remainder, 0 to 10, selects the expected check value from iV.
                int iM = iSum % 11;

                if (iM < 0 || iM > 11)
                {
                    return false;
                }

                // The table entry 88 matches only a final byte of 88, which after upper-casing is
                // "X"; every other entry is compared with the numeric value of the final digit.
                if (bytes[17] == 88 && iV[iM] == 88) return true;

                if (iV[iM] == (bytes[17] - 48)) return true;

                return false;
            }
            else
            {
                // Any length other than 0 or 18 fails.
                return false;
            }
        }

        /// <summary>
        /// 根据省份证15位号码生成18位的省份证号码
        /// </summary>
        /// <param name="sIDCard"></param>
        /// <returns></returns>
        public static string ConvertIDCodeTo18(string sIDCard)
        {
            if (sIDCard.Length == 15)//检查长度及校验码
            {
                byte[] iWeight = { 7, 9, 10, 5, 8, 4, 2, 1, 6, 3, 7, 9, 10, 5, 8, 4, 2 };
                byte[] iV = { 1, 0, 88, 9, 8, 7, 6, 5, 4, 3, 2 };

                // Inserting "19" after the first six characters gives the 17 characters that the
                // checksum covers; the check character is then computed with the same weights and
                // lookup table as CheckIDCard.
                string sTemp = sIDCard.Substring(0, 6) + "19" + sIDCard.Substring(6);
                byte[] bytes = Encoding.Default.GetBytes(sTemp);
                int iSum = 0;
                for (int i = 0; i < 17; i++)
                {
                    iSum += (bytes[i] - 48) * iWeight[i];
                }

                int iM = iSum % 11;

                // The entry 88 is written out as the letter "X"; every other entry is a single
                // digit appended as text.
                if (iV[iM] == 88)
                {
                    sTemp = sTemp + "X";
                }
                else
                {
                    sTemp = sTemp + Convert.ToString(iV[iM]);
                }

                return sTemp;
            }
            else
            {
                // Any other length yields an empty string rather than an error.
                return "";
            }
        }

        #region 数据类型转换函数
        /// <summary>
        /// 各种数据类型转换为字符串
        /// </summary>
        /// <param name="Value"></param>
        /// <returns></returns>
        public static String ToString(object Value)
        {
            // Null maps to the empty string; everything else goes through Convert.ToString.
            if (Value == null)
            {
                return "";
            }
            return Convert.ToString(Value);
        }

        public static String ToString(object Value, string sFormat)
        {
            if (Value == null)
            {
                return "";
            }

            // The value becomes a decimal first so that numeric format strings such as "0.00"
            // apply; a value Convert.ToDecimal cannot convert throws.
            return Convert.ToDecimal(Value).ToString(sFormat);
        }

        /// <summary>
        /// 转换为32位整数
        /// </summary>
        /// <param name="Value"></param>
        /// <returns></returns>
        public static Int32 ToInt32(object Value)
        {
            if (Value == null)
            {
                return 0;
            }
            string readData = Value.ToString();
            decimal d;
            // Parsing as decimal accepts fractions, and the cast truncates toward zero: "3.7"
            // gives 3 and "-3.7" gives -3. Unparseable text gives 0.
            if (decimal.TryParse(readData, out d))
            {
                return (Int32)d;
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// 转换为无符号32位整数。
        /// </summary>
        /// <param name="Value"></param>
        /// <returns></returns>
        public static uint ToUInt32(object Value)
        {
            if (Value == null)
            {
                return 0;
            }
            // Only the low 32 bits are kept, so -1 becomes 4294967295 and 4294967296 becomes 0.
            Int64 temp = Convert.ToInt64(Value);
            return (uint)(temp & 0x00000000ffffffff);
        }

        /// <summary>
        /// 转换为64位整数
        /// </summary>
        /// <param name="Value"></param>
        /// <returns></returns>
        public static Int64 ToInt64(object Value)
        {
            if (Value == null)
            {
                return 0;
            }
            string readData = Value.ToString();
            decimal d;
            if (decimal.TryParse(readData, out d))
            {
                // Same decimal-then-truncate path as ToInt32, but with the 64-bit range.
                return (Int64)d;
            }
            else
            {
                return 0;
            }
        }

        public static Decimal ToDecimal(object Value)
        {
            if (Value == null)
            {
                return Decimal.Zero;
            }
            // Goes through the value's text form, so any object whose ToString gives a number
            // converts, and anything else gives zero.
            string readData = Value.ToString();
            decimal d;
            if (decimal.TryParse(readData, out d))
            {
                return d;
            }
            else
            {
                return Decimal.Zero;
            }
        }

        public static float ToFloat(object Value)
        {
            if (Value == null)
            {
                return 0;
            }
            // Parsed as single precision; text that is not a number gives 0.
            string readData = Value.ToString();
            float f = 0;
            if (float.TryParse(readData, out f))
            {
                return f;
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// 转换为32位整数
        /// </summary>
        /// <param name="Value"></param>
        /// <param name="DefaultValue"></param>
        /// <returns></returns>
        public static Int32 ToInt32(object Value, int DefaultValue)
        {
            String sValue = Convert.ToString(Value);
            Int32 iValue = 0;

            // Unlike the one-argument object overload, this one uses Int32.TryParse, so "3.5"
            // fails and falls through to DefaultValue.
            if (Int32.TryParse(sValue, out iValue))
            {
                return iValue;
            }
            else
            {
                // TryParse leaves iValue at 0 on failure, so a DefaultValue of 0 returns 0 either
                // way.
                if (DefaultValue == 0)
                    return iValue;
                else
                    return DefaultValue;
            }
        }

        /// <summary>
        /// 转换为带默认字符串的具有转义功能的字符串
        /// </summary>
        /// <param name="Value"></param>
        /// <param name="Translation"></param>
        /// <param name="DefaultValue"></param>
        /// <returns></returns>
        public static String ToString(object Value, bool Translation, string DefaultValue)
        {
            string sValue = "";
            sValue = Convert.ToString(Value);
            // An empty result, including one produced from null by Convert.ToString, is replaced
            // by DefaultValue only when Translation is set.
            if (Translation && sValue == "")
            {
                return DefaultValue;
            }
            else
            {
                return sValue;
            }
        }

        /// <summary>
        /// 字符串类型转换为int
        /// </summary>
        /// <param name="Value"></param>
        /// <returns></returns>
        public static int ToInt32(string Value)
        {
            // This overload is chosen whenever the argument's static type is string, as in
            // GetLeftIntValue and CompareFileVersion; it accepts only whole numbers.
            if (Value == null || Value == "")
            {
                return 0;
            }
            int i = 0;
            if (Int32.TryParse(Value, out i))
            {
                return i;
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// 将object转换为单个字符
        /// </summary>
        /// <param name="Value"></param>
        /// <returns></returns>
        public static char ToChar(object Value)
        {
            if (Value == null)
            {
                return (char)0;
            }
            else if (Convert.ToString(Value).Length > 0)
            {
                // Returns the first character of the text form; null and empty text give '\0'.
                return Convert.ToString(Value)[0];
            }
            else
            {
                return (char)0;
            }
        }
        #endregion

        #endregion

        #region 计算日期之间的相对时间
        public static string GetDateToNowTimes(DateTime dtFrom)
        {
            // Whole days decide the wording. The span runs from dtFrom to now, so a dtFrom in the
            // future gives negative fields and lands in the minutes branch.
            TimeSpan ts = DateTime.Now - dtFrom;

            string sDiff = "";
            // Years count as 365 days and months as 30.5 days. For example, 400 days passes the
            // second test because 400 % 365 = 35 > 30, and reads "1年1个月以前"; 370 days has a
            // remainder of 5 and reads "1年5天以前".
            if (ts.Days > 5 * 365)
            {
                sDiff = string.Format("{0}年{1}个月以前", ts.Days / 365, (int)(ts.Days % 365 / 30.5F));
            }
            else if (ts.Days > 365 && (ts.Days % 365) > 30)
            {
                sDiff = string.Format("{0}年{1}个月以前", ts.Days / 365, (int)(ts.Days % 365 / 30.5F));
            }
            else if (ts.Days > 365)
            {
                sDiff = string.Format("{0}年{1}天以前", ts.Days / 365, ts.Days % 365);
            }
            else if (ts.Days > 61)
            {
                // From 62 to 365 days, months count as 30 days: 100 days reads "3个月10天以前".
                sDiff = string.Format("{0}个月{1}天以前", ts.Days / 30, ts.Days % 30);
            }
            else if (ts.Days > 2)
            {
                sDiff = string.Format("{0}天以前", ts.Days);
            }
            else if (ts.Days > 0)
            {
                // Under three days the hours are added; under one day, hours and minutes are
                // shown; under an hour, only minutes.
                sDiff = string.Format("{0}天{1}小时以前", ts.Days, ts.Hours);
            }
            else if (ts.Hours > 0)
            {
                sDiff = string.Format("{0}小时{1}分钟以前", ts.Hours, ts.Minutes);
            }
            else
            {
                sDiff = string.Format("{0}分钟以前", ts.Minutes);
            }

            return sDiff;
        }
        #endregion

        #region 文件版本比较
        public static int CompareFileVersion(string sFileVer1, string sFileVer2)
        {
            // Commas count as separators too, so "1,2,3" and "1.2.3" compare equal.
            string[] sRtn1 = sFileVer1.Replace(",", ".").Split('.');
            string[] sRtn2 = sFileVer2.Replace(",", ".").Split('.');

            if (sRtn1.Length == sRtn2.Length)
            {
                for (int i = 0; i < sRtn1.Length; i++)
                {
                    // Each part goes through the string overload of ToInt32, so non-numeric parts
                    // count as 0.
                    int x = Tools.ToInt32(sRtn1[i]);
                    int y = Tools.ToInt32(sRtn2[i]);
                    if (x == y)
                    {
                        continue;
                    }
                    else
                    {
                        // The result is the difference between the first unequal parts, so callers
                        // should read its sign: "1.2.3" against "1.2.5" gives -2.
                        return x - y;
                    }
                }
                return 0;
            }
            else
            {
                // The shorter version gets ".0" parts until the counts match, so "1.0" is greater
                // than "0.0.1"; parts compare one by one with non-numeric parts as 0.
                if (sRtn1.Length < sRtn2.Length)
                    return CompareFileVersion(sFileVer1 + ".0", sFileVer2);
                return CompareFileVersion(sFileVer1, sFileVer2 + ".0");
            }
        }
        #endregion

        #region 数据加解密功能

        /// <summary>
        /// 获取md5值
        /// </summary>
        /// <param name="uData"></param>
        /// <returns></returns>
        public static string GetMD5HashValue(Byte[] uData)
        {
            System.Security.Cryptography.MD5CryptoServiceProvider MD5CSP = new System.Security.Cryptography.MD5CryptoServiceProvider();

            Byte[] MD5Data = MD5CSP.ComputeHash(uData);

            string sMD5 = "";
            for (int i = 0; i < MD5Data.Length; i++)
            {
                // Each byte becomes uppercase hex padded to two characters, giving 32 characters
                // for the 16-byte hash.
                sMD5 += MD5Data[i].ToString("X").PadLeft(2, '0');
            }

            return sMD5;
        }

        #endregion

        #region 时间串辅助函数集合

        public static DateTime GetEndTime(DateTime dt)
        {
            // The date is re-parsed with 23:59:59 appended, so the result has that time and no
            // fractional second.
            return DateTime.Parse(dt.ToString("yyyy-MM-dd") + " 23:59:59");
        }

        /// <summary>
        /// 获取指定日期的所在周是星期X的日期
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        public static string GetWeekDescript(DateTime dt)
        {
            return m_DayOfWeekDescript[(int)dt.DayOfWeek];
        }

        public static string GetWeekDescript(string sDate)
        {
            try
            {
                System.Globalization.DateTimeFormatInfo dtFormat = new System.Globalization.DateTimeFormatInfo();

                // Sets the short-date pattern that Convert.ToDateTime uses to read sDate; any
                // failure returns the fixed error text instead of throwing.
                dtFormat.ShortDatePattern = "yyyy-MM-dd";
                DateTime curTime = Convert.ToDateTime(sDate, dtFormat);
                return m_DayOfWeekDescript[(int)curTime.DayOfWeek];
            }
            catch (System.Exception e)
            {
                return "日期错误";
            }
        }

        #endregion

        /// <summary>
        /// 检测文件的编码格式
        /// </summary>
        /// <param name="filePath"></param>
        /// <returns></returns>
        public static Encoding DetectFileEncoding(string filePath)
        {
            // 打开文件并检测BOM
            byte[] bom = new byte[4];

            // Reads at most four bytes; in a shorter file, the entries of bom that were not read
            // stay zero.
            using (FileStream stream = new FileStream(filePath, FileMode.Open, FileAccess.Read))
            {
                stream.Read(bom, 0, bom.Length);
            }

            // UTF-8
            if (bom[0] == 0xEF && bom[1] == 0xBB && bom[2] == 0xBF)
            {
                return Encoding.UTF8;
            }

            // UTF-16 LE, or UTF-32 LE when two zero bytes follow the mark
            if (bom[0] == 0xFF && bom[1] == 0xFE)
            {
                // Checked inside the FF FE test because the UTF-32 little-endian mark starts with
                // the same two bytes; a following 00 00 selects UTF-32.
                return bom[2] == 0x00 && bom[3] == 0x00 ? Encoding.UTF32 : Encoding.Unicode;
            }

            // UTF-16 BE
            if (bom[0] == 0xFE && bom[1] == 0xFF)
            {
                return Encoding.BigEndianUnicode;
            }

            // UTF-32 BE
            if (bom[0] == 0x00 && bom[1] == 0x00 && bom[2] == 0xFE && bom[3] == 0xFF)
            {
                // A big-endian UTF-32 encoding that emits a byte order mark.
                return new UTF32Encoding(true, true);
            }

            // 默认返回系统默认编码
            return Encoding.Default;
        }
    }
}
