using System;

namespace HandyModule
{
    /// <summary>
    /// Conversions used by the result classes.
    /// </summary>
    public static class ConvertExtensions
    {
        /// <summary>
        /// Converts a value to T, rounding to the nearest whole number for integer types; a value
        /// that doesn't fit gives defaultValue.
        /// </summary>
        public static T CastTo<T>(this IConvertible value, T defaultValue)
        {
            try
            {
                return (T)Convert.ChangeType(value, typeof(T));
            }
            catch
            {
                return defaultValue;
            }
        }
    }
}
