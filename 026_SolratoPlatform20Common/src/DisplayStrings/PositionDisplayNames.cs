/*
 * Maps a position code to its display name, ignoring case, so "s1" matches "S1"; a null, empty or
 * unknown code gives null.
 */
using System;
using System.Collections.Generic;

namespace Solrato.Platform20.Common.DisplayStrings
{
	public static class PositionDisplayNames
	{
		#region Methods

		private static readonly Dictionary<string, string> NameMapping = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
		{
			{"S1", "Reagent bottle" }
		};

		public static string ToDisplayName(string position)
		{
			string result;
			if (String.IsNullOrEmpty(position))
				return null;

			return NameMapping.TryGetValue(position, out result) ? result : null;
		}
		#endregion
	}
}
