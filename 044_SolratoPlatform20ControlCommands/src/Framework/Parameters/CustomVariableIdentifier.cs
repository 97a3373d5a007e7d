/*
 * Identifies a custom variable by numeric id and name, and maps it to and from a parameter id
 * string of the form prefix@id@name, where the prefix is ParameterIds.CustomVariable. One
 * constructor builds that string from the parts, and the other parses the parts back out of a
 * string. Equality and hashing use only the id and the name, so instances built either way compare
 * equal when their parts agree.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters
{
	public readonly struct CustomVariableIdentifier : IEquatable<CustomVariableIdentifier>
	{
		public int VariableId { get; }
		public string VariableName { get; }

		public string ParameterId { get; }

		private const string Separator = "@";

		public CustomVariableIdentifier(int variableId, string variableName)
		{
			VariableId = variableId;
			VariableName = variableName ?? throw new ArgumentNullException(nameof(variableName));
			ParameterId = CreateParameterId(variableId, variableName);
		}

		public CustomVariableIdentifier(string parameterId)
		{
			if (parameterId == null)
			{
				throw new ArgumentNullException(nameof(parameterId));
			}

			(VariableId, VariableName) = ParseParameterId(parameterId);
			// The given string is kept as it is, not rebuilt. For example, "X@042@Speed" keeps
			// that text while VariableId is 42, and the instance still equals one built from (42,
			// "Speed").
			ParameterId = parameterId;
		}

		private static string CreateParameterId(int variableId, string variableName) =>
			ParameterIds.CustomVariable + Separator
			                            + variableId.ToString(CultureInfo.InvariantCulture) + Separator
			                            + variableName;

		private static (int VariableId, string VariableName) ParseParameterId(string parameterId)
		{
			// Parsing takes the first '@' as the end of the prefix, the next '@' as the end of the
			// id, and everything after it as the name, so a name may itself contain '@'. Trace for
			// "X@42@Speed": first is 2, second is 5, idLength is 2, the id text is "42", and the
			// name is "Speed".
			var firstSplitIndex = 1 + parameterId.IndexOf(Separator, StringComparison.Ordinal);
			var secondSplitIndex = 1 + parameterId.IndexOf(Separator, firstSplitIndex, StringComparison.Ordinal);
			var idLength = secondSplitIndex - firstSplitIndex - 1;
			var variableId = int.Parse(parameterId.Substring(firstSplitIndex, idLength), NumberStyles.Integer,
				CultureInfo.InvariantCulture);
			var variableName = parameterId.Substring(secondSplitIndex);
			return (variableId, variableName);
		}

		public override bool Equals(object obj) =>
			obj is CustomVariableIdentifier identifier && Equals(identifier);

		public bool Equals(CustomVariableIdentifier other) =>
			VariableId == other.VariableId && VariableName == other.VariableName;

		/// <summary>
		/// Hashes only VariableId and VariableName, which matches Equals, so ParameterId text plays
		/// no part in dictionary lookups.
		/// </summary>
		public override int GetHashCode()
		{
			unchecked
			{
				var hashCode = 1695103558;
				hashCode = hashCode * -1521134295 + VariableId.GetHashCode();
				hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(VariableName);
				return hashCode;
			}
		}

		public static bool operator ==(CustomVariableIdentifier left, CustomVariableIdentifier right) =>
			left.Equals(right);

		public static bool operator !=(CustomVariableIdentifier left, CustomVariableIdentifier right) =>
			!(left == right);
	}
}
