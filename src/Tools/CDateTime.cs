using System;
using System.Globalization;

namespace jallaza.project.jyq.Tools
{
    public class CDateTime
    {
        /// <summary>
        /// 农历年份的显示文字
        /// </summary>
        public static string getChineseLunisolarYear(DateTime dt)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// 公历日期转为农历月日的显示文字
        /// </summary>
        public static string SolarToChineseLunisolarDate(DateTime dt)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// 农历日的显示文字
        /// </summary>
        public static string formatDay(int nDay)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// 农历月的显示文字
        /// </summary>
        public static string formatMonth(int nMonth)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// 日历格子里显示的农历月或日
        /// </summary>
        public static string getMonOrDay(DateTime dt)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// 同月中的第nDay日（超出当月天数时顺延到下月）
        /// </summary>
        public static DateTime getSpecificDay(DateTime dt, int nDay)
        {
            return dt.AddDays(nDay - dt.Day);
        }

        /// <summary>
        /// 同一农历月中的第nDay日
        /// </summary>
        public static DateTime lunisolarGetSpecificDay(DateTime dt, int nDay, ChineseLunisolarCalendar cal)
        {
            return dt.AddDays(nDay - cal.GetDayOfMonth(dt));
        }

        /// <summary>
        /// 按农历加月
        /// </summary>
        public static DateTime lunisolarAddMonths(DateTime dt, int nMonths, ChineseLunisolarCalendar cal)
        {
            return cal.AddMonths(dt, nMonths);
        }

        /// <summary>
        /// 按农历加年
        /// </summary>
        public static DateTime lunisolarAddYears(DateTime dt, int nYears, ChineseLunisolarCalendar cal, int nMonth)
        {
            throw new NotImplementedException();
        }
    }
}
