/*
 * Turns Gregorian dates into Chinese lunisolar display text and does date arithmetic in that
 * calendar, using one shared ChineseLunisolarCalendar. Its month index counts a leap month as a
 * month of its own, so a leap year has 13 indices. getRealMonth maps an index back to a month
 * number from 1 to 12, and lunisolarAddYears maps a month number forward into the target year's
 * indices. The string tables start at zero, so calendar values that start at 1 are shifted down by
 * one.
 */
using System;
using System.Globalization;

namespace jallaza.project.jyq.Tools
{
    public class CDateTime
    {
        static ChineseLunisolarCalendar s_cal = new ChineseLunisolarCalendar();

        static string[] s_arrStem = { "甲", "乙", "丙", "丁", "戊", "己", "庚", "辛", "壬", "癸" };
        static string[] s_arrBranch = { "子", "丑", "寅", "卯", "辰", "巳", "午", "未", "申", "酉", "戌", "亥" };
        static string[] s_arrMonth = { "正", "二", "三", "四", "五", "六", "七", "八", "九", "十", "冬", "腊" };
        static string[] s_arrDayTen = { "初", "十", "廿", "三" };
        static string[] s_arrDayOne = { "一", "二", "三", "四", "五", "六", "七", "八", "九", "十" };

        /// <summary>
        /// 农历年份的显示文字（干支纪年），如"癸卯年"
        /// </summary>
        public static string getChineseLunisolarYear(DateTime dt)
        {
            int nSexagenary = s_cal.GetSexagenaryYear(dt);
            // GetCelestialStem returns 1 to 10 and GetTerrestrialBranch returns 1 to 12, hence the
            // minus one when indexing the two tables.
            return s_arrStem[s_cal.GetCelestialStem(nSexagenary) - 1] + s_arrBranch[s_cal.GetTerrestrialBranch(nSexagenary) - 1] + "年";
        }

        /// <summary>
        /// 公历日期转为农历月日的显示文字，如"闰二月初一"
        /// </summary>
        public static string SolarToChineseLunisolarDate(DateTime dt)
        {
            return getLunisolarMonth(dt) + formatDay(s_cal.GetDayOfMonth(dt));
        }

        /// <summary>
        /// 农历日的显示文字，如"初一"、"十五"、"廿一"、"三十"
        /// </summary>
        public static string formatDay(int nDay)
        {
            switch (nDay)
            {
                case 10:
                    return "初十";
                case 20:
                    return "二十";
                case 30:
                    return "三十";
            }
            // The tens digit picks the prefix and the units digit picks the numeral: 15 uses
            // indices 1 and 4, and 21 uses indices 2 and 0. Multiples of ten are handled above
            // because a units digit of 0 would index -1.
            return s_arrDayTen[nDay / 10] + s_arrDayOne[nDay % 10 - 1];
        }

        /// <summary>
        /// 农历月的显示文字（不含闰月的第几个月，1到12），如"正月"、"腊月"
        /// </summary>
        public static string formatMonth(int nMonth)
        {
            return s_arrMonth[nMonth - 1] + "月";
        }

        /// <summary>
        /// 日历格子里显示的农历月或日：初一显示月份，其他显示日
        /// </summary>
        public static string getMonOrDay(DateTime dt)
        {
            int nDay = s_cal.GetDayOfMonth(dt);
            return nDay == 1 ? getLunisolarMonth(dt) : formatDay(nDay);
        }

        /// <summary>
        /// 农历月份的文字，闰月前加"闰"
        /// </summary>
        static string getLunisolarMonth(DateTime dt)
        {
            int nMonth = s_cal.GetMonth(dt);
            // GetLeapMonth returns the index of that year's leap month, or 0 if there is none; for
            // example, 3 means the third index is the leap month that follows month 2.
            int nLeap = s_cal.GetLeapMonth(s_cal.GetYear(dt));
            return (nMonth == nLeap ? "闰" : "") + formatMonth(getRealMonth(nMonth, nLeap));
        }

        /// <summary>
        /// 日历中的月序号（闰年有13个月）转为月份1到12。nLeap为闰月的序号，0为无闰月
        /// </summary>
        static int getRealMonth(int nMonth, int nLeap)
        {
            // With nLeap 3, index 2 stays 2, index 3 (the leap month) becomes 2 and index 4
            // becomes 3. Callers add the leap prefix themselves.
            return (nLeap > 0 && nMonth >= nLeap) ? nMonth - 1 : nMonth;
        }

        /// <summary>
        /// 同月中的第nDay日（超出当月天数时顺延到下月）
        /// </summary>
        public static DateTime getSpecificDay(DateTime dt, int nDay)
        {
            // The date is shifted by a day count instead of being built, so Feb 10 with nDay 31 in
            // a 28-day February gives Mar 3.
            return dt.AddDays(nDay - dt.Day);
        }

        /// <summary>
        /// 同一农历月中的第nDay日（超出当月天数时顺延到下月）
        /// </summary>
        public static DateTime lunisolarGetSpecificDay(DateTime dt, int nDay, ChineseLunisolarCalendar cal)
        {
            return dt.AddDays(nDay - cal.GetDayOfMonth(dt));
        }

        /// <summary>
        /// 按农历加月，闰月也算一个月；目标月天数不够时取该月最后一天
        /// </summary>
        public static DateTime lunisolarAddMonths(DateTime dt, int nMonths, ChineseLunisolarCalendar cal)
        {
            return cal.AddMonths(dt, nMonths);
        }

        /// <summary>
        /// 按农历加年，nMonth为目标月份（1到12），-1为原来的月份（闰月按其本月）。
        /// 目标年有闰月时换算成该年的月序号；目标月天数不够时取该月最后一天。时刻不变
        /// </summary>
        public static DateTime lunisolarAddYears(DateTime dt, int nYears, ChineseLunisolarCalendar cal, int nMonth)
        {
            int nYear = cal.GetYear(dt);
            int nMonthReal = nMonth > 0 ? nMonth : getRealMonth(cal.GetMonth(dt), cal.GetLeapMonth(nYear));

            int nYearNew = nYear + nYears;
            int nLeapNew = cal.GetLeapMonth(nYearNew);
            // The month number is converted into the target year's indices: with a leap month at
            // index 3, real month 5 becomes index 6. Real month 2 stays at index 2, which is the
            // ordinary month and not its leap twin.
            int nMonthNew = (nLeapNew > 0 && nMonthReal >= nLeapNew) ? nMonthReal + 1 : nMonthReal;
            // The day is clamped to the target month, so day 30 going into a 29-day month gives
            // day 29.
            int nDay = Math.Min(cal.GetDayOfMonth(dt), cal.GetDaysInMonth(nYearNew, nMonthNew));

            return cal.ToDateTime(nYearNew, nMonthNew, nDay, dt.Hour, dt.Minute, dt.Second, dt.Millisecond);
        }
    }
}
