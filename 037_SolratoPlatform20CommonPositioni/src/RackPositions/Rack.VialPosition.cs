using Solrato.Platform20.Common.Positioning.Positions;

namespace Solrato.Platform20.Common.Positioning.RackPositions
{
    public partial class Rack
    {
        /// <summary>
        /// The vial at a grid position; Vial.Position gives the same row and column back.
        /// </summary>
        public Vial GetVial(VialPosition position) => Grid.Vial(position.Row, position.Column);
    }
}
