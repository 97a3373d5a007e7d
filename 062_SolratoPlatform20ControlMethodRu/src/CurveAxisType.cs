/*
 * Holds an axis name and unit for a curve. They are parsed from a "Name|Unit" string and shown as
 * "Name (Unit)".
 */
using System;
using System.Linq;
using System.Text;
using Solrato.Platform20.Common;

namespace Solrato.Platform20.Control.MethodRun
{
    public class CurveAxisType
    {
        private static readonly char[] _unitSeparatorArray = "|".ToCharArray();       
        private readonly string _name;
        private readonly string _unit;

        public string Name => _name;
        public string Unit => _unit;

        public CurveAxisType(string theName, string theUnit)
        {
            _name = theName;
            _unit = theUnit;
        }

        /// <summary>
        /// Null or blank input succeeds with an empty name and unit. Otherwise the string must
        /// contain exactly one "|". "Time|s" gives Time and s, while "a|b|c" fails with a null
        /// axis. Neither part is trimmed.
        /// </summary>
        internal static bool TryParse(string axisTypeString, out CurveAxisType axis)
        {
            axis = null;
            if (string.IsNullOrWhiteSpace(axisTypeString))
            {
                axis = new CurveAxisType("", "");
                return true;
            }
            string[] parts = axisTypeString.Split(_unitSeparatorArray, StringSplitOptions.None);
            if (parts.Length != 2) { return false; }
            axis = new CurveAxisType(parts[0], parts[1]);
            return true;
        }

        /// <summary>
        /// "Time" and "s" give "Time (s)". An empty axis gives " ()".
        /// </summary>
        public override string ToString()
        {
            var result = new StringBuilder(_name);
            result.Append(" (");
            result.Append(_unit);
            result.Append(")");
            return result.ToString();
        }
    }
}
