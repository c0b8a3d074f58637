/*
 * Parses compact timestamps in the yyyyMMddTHHmmssZ form into DateTime values by installing that
 * pattern as the culture's full date-time pattern.
 */
namespace Drarovex.MultiTerm.Client.Utility
{
    using System;
    
	/// <summary>
	/// Helper for parsing date and time values.
	/// </summary>
    internal class DateTimeHelper
    {
        // Methods
        public DateTimeHelper()
        {
        }

        public static DateTime GetDateTimeFromMtiXFormat(string dateTime)
        {
			System.Globalization.CultureInfo culture = new System.Globalization.CultureInfo("en-US");
			System.Globalization.DateTimeFormatInfo format = new System.Globalization.DateTimeFormatInfo();
			// T and Z are not format specifiers here, so they must appear literally in the input.
			format.FullDateTimePattern = "yyyyMMddTHHmmssZ";
			culture.DateTimeFormat = format;
			// The "F" specifier selects the pattern set above; non-matching input throws
			// FormatException.
			return DateTime.ParseExact(dateTime, "F", culture);
        }
    }

}
