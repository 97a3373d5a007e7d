/*
 * Turns a Rack into PlateVialGroup objects for drawing. The rack's positioning-defining vials are
 * grouped by vial type, each one expands through the needle set into a PlateRow, and each vial in
 * a row becomes a PlateVial whose tooltip, color and flags come from the metadata retriever.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Solrato.Platform20.Common.Positioning.Positions;
using Solrato.Platform20.Common.Positioning.RackPositions;
using RackVialShape = Solrato.Platform20.Common.Positioning.RackPositions.VialShape;

namespace Solrato.Platform20.Control.Common.Components.Microplate
{
	public sealed class PlateVialFactory
	{
		public PlateVialFactory(IWellMetadataRetriever metadataRetriever, MultiNeedle needles, VialStateExclusion stateExclusion)
		{
			MetadataRetriever = metadataRetriever ?? throw new ArgumentNullException(nameof(metadataRetriever));
			Needles = needles ?? throw new ArgumentNullException(nameof(needles));
			StateExclusion = stateExclusion;
		}

		private IWellMetadataRetriever MetadataRetriever { get; }
		private MultiNeedle Needles { get; }
		private VialStateExclusion StateExclusion { get; }

		public IEnumerable<PlateVialGroup> FromRack(Rack rack, RackPosition position)
		{
			// Numbers the vial types by first appearance in rack.Vials and maps every vial to its
			// number, so types A, A, B give 0, 0, 1; a vial listed twice makes ToDictionary throw
			// ArgumentException.
			var vialToGroupMap = rack.Vials.GroupBy(vial => vial.VialType).Select(group => group.ToList())
				.SelectMany((e, i) => e.Select(vial => (vial, i))).ToDictionary(v => v.vial, v => v.i);

			// Every positioning-defining vial must also be in rack.Vials, or the map lookup throws
			// KeyNotFoundException; the final ToList, together with the array copies in
			// PlateVialGroup and PlateRow, runs all metadata calls here rather than later.
			return rack.PositioningDefiningVials.GroupBy(vial => vialToGroupMap[vial])
				.Select(group => new PlateVialGroup(
					group.Select(vial =>
					{
						rack.TryGetVialsAffectedByNeedles(vial.Name, Needles, out var vialRow);
						return vialRow;
					}).Select(vialRow => vialRow.Select(vial => CreateFromVial(vial, position, MetadataRetriever, StateExclusion)))
					.Select(vialRow => new PlateRow(vialRow)))).ToList();
		}

		private static PlateVial CreateFromVial(Vial vial, RackPosition rackPosition, IWellMetadataRetriever metadata,
			VialStateExclusion stateExclusion)
		{
			var vialType = vial.GraphicalDescriptor.VialType;

			var size = GetSizeFromVialType(vialType);
			// The stored point is the graphical center shifted by half the size: center (10, 10)
			// with size 4 x 4 gives (8, 8).
			return new PlateVial(
				new HotelPosition(rackPosition, vial.Position),
				new Point(vial.GraphicalCenter.X, vial.GraphicalCenter.Y) - (Vector)size / 2,
				size,
				metadata.GetTooltip(vial),
				GetStateFromVial(vial, stateExclusion),
				GetShape(vialType),
				metadata.GetColor(vial, rackPosition),
				metadata.IsGxpLocked(vial),
				metadata.IsMix(vial),
				metadata.IsReturnPosition(vial));
		}

		private static VialShape GetShape(VialType type)
		{
			switch (type.Shape)
			{
				case RackVialShape.Circular: return VialShape.Ellipsis;
				case RackVialShape.Rectangular: return VialShape.Rectangle;
				default: throw new ArgumentException("Unsupported vial type", nameof(type));
			}
		}

		/// <summary>
		/// Checks run in priority order, so an excluded vial stays Excluded even if locked or
		/// booked; with ExcludeLocking a locked, booked vial falls through to Used.
		/// </summary>
		private static VialState GetStateFromVial(Vial vial, VialStateExclusion stateExclusion)
		{
			if (vial.IsExcluded) return VialState.Excluded;
			if (vial.IsLocked && stateExclusion != VialStateExclusion.ExcludeLocking) return VialState.Locked;
			if (vial.IsEmpty) return VialState.Empty;
			if (vial.IsBooked) return VialState.Used;
			return VialState.NotUsed;
		}

		private static Size GetSizeFromVialType(VialType type) =>
			type switch
			{
				CircularVial cvt => new Size(cvt.Diameter, cvt.Diameter),
				RectangularVial rvt => new Size(rvt.Width, rvt.Height),
				_ => throw new ArgumentException("Unsupported vial type", nameof(type))
			};
	}
}
