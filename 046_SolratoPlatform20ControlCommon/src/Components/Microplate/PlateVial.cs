/*
 * Describes one drawable vial of a plate as an immutable value: its hotel position, drawing
 * location and size, tooltip, state, shape, color and flags. Equality is by value, and GetHashCode
 * combines the same properties that Equals compares, so equal instances hash alike and can serve
 * as dictionary or set keys.
 */
using System;
using Solrato.Platform20.Common.Positioning.Positions;

namespace Solrato.Platform20.Control.Common.Components.Microplate
{
	public sealed class PlateVial : IEquatable<PlateVial>
	{
		public PlateVial(
			HotelPosition vialPosition,
			System.Windows.Point middlePosition,
			System.Windows.Size size,
			string tooltip, VialState state,
			VialShape shape,
			WellColor baseColor,
			bool isGxpLocked,
			bool isMix,
			bool isReturnPosition)
		{
			VialPosition = vialPosition;
			MiddlePosition = middlePosition;
			Size = size;
			Tooltip = tooltip;
			State = state;
			Shape = shape;
			BaseColor = baseColor;
			IsGxpLocked = isGxpLocked;
			IsMix = isMix;
			IsReturnPosition = isReturnPosition;
		}

		/// <summary>
		/// Compares the position with static object.Equals, so a null VialPosition on either side
		/// is handled, then the point and size structs, the tooltip by string value, and the enums
		/// and flags.
		/// </summary>
		public bool Equals(PlateVial other)
		{
			if (other == null) return false;
			if (ReferenceEquals(this, other)) return true;
			return Equals(VialPosition, other.VialPosition)
			       && MiddlePosition.Equals(other.MiddlePosition)
			       && Size.Equals(other.Size)
			       && Tooltip == other.Tooltip
			       && State == other.State
			       && Shape == other.Shape
			       && BaseColor == other.BaseColor
			       && IsGxpLocked == other.IsGxpLocked
			       && IsMix == other.IsMix;
		}

		public override bool Equals(object obj)
		{
			if (ReferenceEquals(this, obj)) return true;
			if (obj is PlateVial other) return Equals(other);
			return false;
		}

		/// <summary>
		/// Folds each property in with the multiply-by-397-then-XOR step; unchecked lets the
		/// multiplication wrap on overflow instead of throwing, and null references contribute 0.
		/// </summary>
		public override int GetHashCode()
		{
			unchecked
			{
				// ReSharper disable NonReadonlyMemberInGetHashCode
				var hashCode = (VialPosition != null ? VialPosition.GetHashCode() : 0);
				hashCode = (hashCode * 397) ^ MiddlePosition.GetHashCode();
				hashCode = (hashCode * 397) ^ Size.GetHashCode();
				hashCode = (hashCode * 397) ^ (Tooltip != null ? Tooltip.GetHashCode() : 0);
				hashCode = (hashCode * 397) ^ (int)State;
				hashCode = (hashCode * 397) ^ (int)Shape;
				hashCode = (hashCode * 397) ^ (int)BaseColor;
				hashCode = (hashCode * 397) ^ IsGxpLocked.GetHashCode();
				hashCode = (hashCode * 397) ^ IsMix.GetHashCode();
				return hashCode;
				// ReSharper restore NonReadonlyMemberInGetHashCode
			}
		}

		/// <summary>
		/// Routes through static object.Equals, so two nulls are equal, one null is unequal, and
		/// otherwise the virtual Equals above decides.
		/// </summary>
		public static bool operator ==(PlateVial left, PlateVial right) => Equals(left, right);

		public static bool operator !=(PlateVial left, PlateVial right) => !Equals(left, right);

		public HotelPosition VialPosition { get; }
		public System.Windows.Point MiddlePosition { get; }
		public System.Windows.Size Size { get; }
		public string Tooltip { get; }
		public VialState State { get; }
		public VialShape Shape { get; }
		public WellColor BaseColor { get; }
		public bool IsGxpLocked { get; }
		public bool IsMix { get; }
		public bool IsReturnPosition { get; }
	}
}
