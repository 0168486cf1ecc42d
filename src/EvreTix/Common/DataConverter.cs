/*
 * Converts loosely typed values to int or DateTime without throwing, and substitutes a fallback
 * when parsing fails.
 */
using System;

namespace EvreTix.Common
{
    /// <summary>
    /// 数据转换：无法转换时取默认值
    /// </summary>
    public static class DataConverter
    {
        public static int CLng(object input)
        {
            int value;
            // The input is trimmed before parsing: " 42 " gives 42, while "4.2", null or
            // "3000000000" (outside int range) give 0.
            if (input == null || !int.TryParse(input.ToString().Trim(), out value))
            {
                return 0;
            }
            return value;
        }

        public static DateTime CDate(object input)
        {
            DateTime value;
            if (input == null || !DateTime.TryParse(input.ToString(), out value))
            {
                return DateTime.Now;
            }
            return value;
        }
    }
}
