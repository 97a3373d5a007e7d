/*
 * An immutable row of plate vials: the constructor copies the given sequence into an array and
 * rejects null, and CreateSingle wraps one vial.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Common.Positioning.RackPositions;

namespace Solrato.Platform20.Control.Common.Components.Microplate
{
	public sealed class PlateRow
	{
		public PlateRow(IEnumerable<PlateVial> vials)
		{
			Vials = vials?.ToArray() ?? throw new ArgumentNullException(nameof(vials));
		}

		public IEnumerable<PlateVial> Vials { get; }

		public static PlateRow CreateSingle(PlateVial vial) => new PlateRow(new[] { vial });
	}
}
