/*
 * An immutable group of plate rows: the constructor copies the rows into an array and rejects
 * null, and the CreateSingle overloads wrap one vial or one row into a one-row group.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Common.Positioning.RackPositions;

namespace Solrato.Platform20.Control.Common.Components.Microplate
{
	public sealed class PlateVialGroup
	{
		public PlateVialGroup(IEnumerable<PlateRow> rows)
		{
			Rows = rows?.ToArray() ?? throw new ArgumentNullException(nameof(rows));
		}

		public IEnumerable<PlateRow> Rows { get; }

		public static PlateVialGroup CreateSingle(PlateVial vial) => CreateSingle(new PlateRow(new[] { vial }));

		public static PlateVialGroup CreateSingle(PlateRow row)
		{
			return new PlateVialGroup(new[] { row });
		}
	}
}
