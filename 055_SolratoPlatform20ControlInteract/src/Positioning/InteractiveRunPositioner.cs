/*
 * Resolves and locks inject positions for the commands of one cycle row. Each command is looked up
 * by its unique id among the cycle's command data, and the first position row of that entry is
 * used. GetDefaultPosition reruns positioning before reading a position, while Reposition and
 * GetPosition work on whatever the row currently holds. GetPositions expands a position into the
 * hotel row that the needles span.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Common.Positioning;
using Solrato.Platform20.Common.Positioning.Positions;
using Solrato.Platform20.Common.Positioning.RackPositions;
using Solrato.Platform20.Control.Common;

namespace Solrato.Platform20.Control.InteractiveRunBusiness.Positioning
{
	public sealed class InteractiveRunPositioner : IInteractiveRunPositioner
	{
		private readonly Hotel _hotel;
		private readonly MultiNeedle _needles;

		public InteractiveRunPositioner(IPositioningHandler positioningHandler, CycleDataRow cycle, Hotel hotel, MultiNeedle needles)
		{
			_hotel = hotel;
			_needles = needles;

			PositioningHandler = positioningHandler ?? throw new ArgumentNullException(nameof(positioningHandler));
			Cycle = cycle;
		}

		private IPositioningHandler PositioningHandler { get; }
		private CycleDataRow Cycle { get; }

		public InjectPosition GetDefaultPosition(Guid commandId)
		{
			// When the positioning run fails, this method throws an exception instead of returning
			// a fallback position.
			if (!PositioningHandler.RunPositioning(false, true))
			{
				throw new Exception();
			}

			var commandPositionRow = GetPositioningRow(commandId);
			var firstPosition = commandPositionRow.Channels[0].SolutionPosition;
			// lock the found position at once, otherwise it is possible that there is no position available for the next command in this cycle anymore because this command's 
			// position is not yet locked and is thus providing itself as possible position
			if (firstPosition != new InjectPosition(Bottle.NoViablePosition))
			{
				commandPositionRow.LockToPosition(firstPosition);
			}

			return firstPosition;
		}

		private ICommandPositionRow GetPositioningRow(Guid commandId)
		{
			// First throws when no command in the cycle has the given id. A command without
			// position rows yields a null row.
			var commandCycleData = Cycle.CommandCycleDataList.First(c => c.Command.UniqueId == commandId);
			var commandPositionRow = commandCycleData.PositionRows.FirstOrDefault();
			return commandPositionRow;
		}

		public void Reposition(Guid commandId, InjectPosition position)
		{
			var commandPositionRow = GetPositioningRow(commandId);

			commandPositionRow.LockToPosition(position);
		}

		public InjectPosition GetPosition(Guid commandId)
		{
			var commandPositionRow = GetPositioningRow(commandId);

			if (commandPositionRow == null)
			{
				return InjectPosition.NoViablePosition;
			}

			return commandPositionRow.Channels[0].SolutionPosition;
		}

		public IEnumerable<HotelPosition> GetPositions(Guid commandId)
		{
			var position = GetPosition(commandId);

			// When a command has no position row, or its position is not viable, the result is an
			// empty list and no hotel lookup is made.
			if (position == InjectPosition.NoViablePosition)
			{
				return Array.Empty<HotelPosition>();
			}

			// The rack is derived from the hotel position, and the row at that position is then
			// taken across all needles.
			var rackPosition = position.HotelPosition.GetRackPosition();

			return _hotel[rackPosition]
				.GetHotelPositionRow(position.HotelPosition.Position, _needles, rackPosition)
				.Positions;
		}
	}
}
