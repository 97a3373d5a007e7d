/*
 * Holds one variable's formatted text and font choice under a name its owning collection can
 * change; instances sort by name, ignoring case.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;

namespace Solrato.Platform20.Text.RTFReportGenerator
{
	[SuppressMessage("Microsoft.Design", "CA1036:OverrideMethodsOnComparableTypes")]
	public class VariableValue : IComparable
	{
		String _name;
		public String Name => _name;

		readonly string _value;
		public string Value => _value;

		readonly bool _useFixedFont;
		public bool UseFixedFont => _useFixedFont;

		public VariableValue(string name, string value, bool useFixedFont)
		{
			_name = name;
			_value = value;
			_useFixedFont = useFixedFont;
		}

		internal void Rename(string name)
		{
			_name = name;
		}

		[SuppressMessage("Microsoft.Globalization", "CA1309:UseOrdinalStringComparison", MessageId = "System.String.Compare(System.String,System.String,System.Boolean,System.Globalization.CultureInfo)")]
		public int CompareTo(object obj)
		{
			var that = (VariableValue)obj;
			// Case-insensitive invariant comparison matches the owning collection's
			// case-insensitive lookup; obj must be a VariableValue or the cast throws.
			return string.Compare(_name, that.Name, true, CultureInfo.InvariantCulture);
		}
	}
}
