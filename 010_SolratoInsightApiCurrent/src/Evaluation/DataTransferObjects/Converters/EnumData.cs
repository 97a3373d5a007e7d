/*
 * Carries an enum as its type name and value name, with value equality over both strings.
 */
using System;

namespace Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Converters
{
	public class EnumData
	{
        public string EnumType { get; set; }
        public string Value { get; set; }

		#region Equality members

		/// <summary>
		/// The static String.Equals compares ordinally and treats two nulls as equal.
		/// </summary>
		protected bool Equals(EnumData other)
		{
			return String.Equals(EnumType, other.EnumType) && String.Equals(Value, other.Value);
		}

		public override bool Equals(object obj)
		{
			if (ReferenceEquals(null, obj)) return false;
			if (ReferenceEquals(this, obj)) return true;
			// Requires an exact type match, so an instance of a subclass never equals a plain
			// EnumData.
			if (obj.GetType() != this.GetType()) return false;
			return Equals((EnumData)obj);
		}

		public override int GetHashCode()
		{
			// unchecked lets the multiply by 397 wrap rather than throw in a checked build; a null
			// part hashes as 0.
			unchecked
			{
				return ((EnumType != null ? EnumType.GetHashCode() : 0) * 397) ^ (Value != null ? Value.GetHashCode() : 0);
			}
		}

		#endregion
	}
}
