/*
 * Pairs the commands that reported a collision with the inject position they share. Both values
 * are fixed at construction, and a null command list or a null position throws
 * ArgumentNullException.
 */
using System;
using System.Collections.Generic;

using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Common.Positioning.Positions;

#pragma warning disable 1591

namespace Solrato.Platform20.Control.InteractiveRunBusiness.Positioning
{
	public sealed class PositioningCollision 
	{
		public PositioningCollision(IEnumerable<BaseCommand> commands, InjectPosition position)
		{
			Commands = commands ?? throw new ArgumentNullException(nameof(commands));
			Position = position ?? throw new ArgumentNullException(nameof(position));
		}

        /// <summary>
        /// Gets shared by commands that reported collision.
        /// </summary>
		public IEnumerable<BaseCommand> Commands { get; }

		public InjectPosition Position { get; }
	}
}
