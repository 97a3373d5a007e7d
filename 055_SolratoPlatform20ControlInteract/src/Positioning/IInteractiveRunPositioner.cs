/*
 * Contract for reading, defaulting and relocking the inject position of a command identified by
 * its Guid, and for listing its hotel positions.
 */
using System;
using System.Collections.Generic;

using Solrato.Platform20.Common.Positioning.Positions;

namespace Solrato.Platform20.Control.InteractiveRunBusiness.Positioning
{
	public interface IInteractiveRunPositioner
	{
		InjectPosition GetPosition(Guid commanId);
		IEnumerable<HotelPosition> GetPositions(Guid commanId);
		InjectPosition GetDefaultPosition(Guid commanId);
		void Reposition(Guid commandId, InjectPosition position);
	}
}
