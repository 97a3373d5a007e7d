using System.Globalization;

namespace Solrato.Platform20.Control.InstrumentManagement.Handlers
{
	/// <summary>
	/// string.Format and ToString in extension form, with the current or the invariant culture.
	/// </summary>
	internal static class StringFormatExtensions
	{
		public static string FormatUsing(this string format, params object[] args)
		{
			return string.Format(CultureInfo.CurrentCulture, format, args);
		}

		public static string FormatUsingInvariant(this string format, params object[] args)
		{
			return string.Format(CultureInfo.InvariantCulture, format, args);
		}

		public static string ToStringInvariant(this int value)
		{
			return value.ToString(CultureInfo.InvariantCulture);
		}
	}
}
