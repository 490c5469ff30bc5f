/*
 * Pins down the behaviour of the Tools helpers by example: number parsing, decimal byte strings,
 * date parsing and age text, ID number checks, registry round trips, MD5, version comparison and
 * encoding detection from a file's leading bytes. Several cases cover the fallbacks on bad input,
 * such as 0, the current time or D0.
 */
using System;
using System.IO;
using System.Text;
using Xunit;

namespace TSQL2PLSQL.Tests
{
    public class ToolsTests
    {
        [Fact]
        public void ValueConversions()
        {
            // An object argument is read as a number and truncated, so 3.9 gives 3; text that is
            // not a number gives 0.
            Assert.Equal(3, Tools.ToInt32((object)"3.9"));
            Assert.Equal(0, Tools.ToInt32((object)"x"));
            // A string argument must be a whole number: 3.9 gives 0, but leading spaces are
            // allowed.
            Assert.Equal(0, Tools.ToInt32("3.9"));
            Assert.Equal(42, Tools.ToInt32(" 42"));
            // The second argument is returned when the text is not a whole number.
            Assert.Equal(7, Tools.ToInt32("3.5", 7));
            Assert.Equal(12, Tools.ToInt32("12", 7));
            Assert.Equal(0, Tools.ToInt32("x", 0));

            // Each byte becomes three decimal digits: 7 gives 007 and 200 gives 200.
            Assert.Equal("007200", Tools.BytesToString(new byte[] { 7, 200 }));
            // Read back three digits at a time; the trailing 9 is too short for a group and is
            // dropped.
            Assert.Equal(new byte[] { 7, 200 }, Tools.StringToBytes("0072009"));
        }

        [Fact]
        public void Dates()
        {
            // Both the slash-separated form and the eight-digit form parse.
            Assert.Equal(new DateTime(2024, 3, 5), Tools.GetDateTime("2024/03/05"));
            Assert.Equal(new DateTime(2024, 3, 5), Tools.GetDateTime("20240305"));
            // An impossible month falls back to the current time.
            Assert.True((DateTime.Now - Tools.GetDateTime("2024-13-05")).TotalMinutes < 1);
            // The two-digit year 24 reads as 2024.
            Assert.Equal(new DateTime(2024, 3, 5), Tools.ShortStringToDateTime("24-03-05"));
            // A month and day alone that fall before today come back later than today, not in the
            // current year's past.
            Assert.True(Tools.ShortStringToDateTime(DateTime.Today.AddDays(-1).ToString("MM-dd")) > DateTime.Today);

            DateTime today = DateTime.Today;
            // The result is Y with whole years, M with whole months under a year, or D with days
            // under a month: two months less a day gives M1, and one year less a day gives M11.
            Assert.Equal("Y5", Tools.BirthdayToAge(today.AddYears(-5).ToString("yyyy-MM-dd")));
            Assert.Equal("M1", Tools.BirthdayToAge(today.AddMonths(-2).AddDays(1).ToString("yyyy-MM-dd")));
            Assert.Equal("M11", Tools.BirthdayToAge(today.AddYears(-1).AddDays(1).ToString("yyyy-MM-dd")));
            Assert.Equal("D3", Tools.BirthdayToAge(today.AddDays(-3).ToString("yyyy-MM-dd")));
            // A future date and text that is not a date both give D0.
            Assert.Equal("D0", Tools.BirthdayToAge(today.AddDays(3).ToString("yyyy-MM-dd")));
            Assert.Equal("D0", Tools.BirthdayToAge("not a date"));
        }

        [Fact]
        public void IdNumbers()
        {
            // The last character is a check character: changing it from 9 to 8 fails the check,
            // and a lowercase x is accepted.
            Assert.True(Tools.CheckIDCard("440304198001011239"));
            Assert.False(Tools.CheckIDCard("440304198001011238"));
            Assert.True(Tools.CheckIDCard("11010519491231002x"));
            Assert.True(Tools.CheckIDCard("44030419800101123H"));
            Assert.False(Tools.CheckIDCard("44030419800101123"));
            Assert.True(Tools.CheckIDCard(""));

            // For a 15-digit number, 19 is inserted after the sixth digit and a computed check
            // character is appended, here an uppercase X.
            Assert.Equal("11010519491231002X", Tools.ConvertIDCodeTo18("110105491231002"));
            Assert.True(Tools.CheckIDCard(Tools.ConvertIDCodeTo18("110105491231001")));
            // A 13-digit input gives an empty string.
            Assert.Equal("", Tools.ConvertIDCodeTo18("1101054912310"));
        }

        [Fact]
        public void RegistrySettingsReadBackWhatWasWritten()
        {
            // A GUID-based name keeps each run's values apart.
            string key = "Test" + Guid.NewGuid().ToString("N");
            Tools.WriteRegistryIntValue(key + "Int", 5);
            Assert.Equal(5, Tools.ReadRegistryIntValue(key + "Int"));
            Tools.WriteRegistryValue(key + "Str", "值abc");
            Assert.Equal("值abc", Tools.ReadRegistryValue(key + "Str"));
            // A missing value reads as 0.
            Assert.Equal(0, Tools.ReadRegistryIntValue(key + "Missing"));
        }

        [Fact]
        public void HashVersionsAndFileEncodings()
        {
            // The MD5 digest comes back as uppercase hex.
            Assert.Equal("900150983CD24FB0D6963F7D28E17F72", Tools.GetMD5HashValue(Encoding.ASCII.GetBytes("abc")));

            // Parts compare as numbers, so 10 is greater than 3, and commas work as dots.
            Assert.True(Tools.CompareFileVersion("1.2.3", "1.2.10") < 0);
            Assert.Equal(0, Tools.CompareFileVersion("1,2,3", "1.2.3"));
            // The first differing part decides, whatever the number of parts.
            Assert.True(Tools.CompareFileVersion("1.0", "0.0.1") > 0);

            string file = Path.GetTempFileName();
            File.WriteAllText(file, "select 1", new UTF8Encoding(true));
            // Each byte order mark maps to its encoding; without one the result is
            // Encoding.Default.
            Assert.Equal(Encoding.UTF8, Tools.DetectFileEncoding(file));
            File.WriteAllText(file, "select 1", Encoding.Unicode);
            Assert.Equal(Encoding.Unicode, Tools.DetectFileEncoding(file));
            File.WriteAllText(file, "select 1", Encoding.BigEndianUnicode);
            Assert.Equal(Encoding.BigEndianUnicode, Tools.DetectFileEncoding(file));
            File.WriteAllText(file, "select 1", new UTF8Encoding(false));
            Assert.Equal(Encoding.Default, Tools.DetectFileEncoding(file));
            File.Delete(file);
        }
    }
}
