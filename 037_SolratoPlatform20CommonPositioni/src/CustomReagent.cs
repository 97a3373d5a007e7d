/*
 * Describes the reagent held in the custom reagent bottle: a fixed bottle inject position, its
 * vial content and a volume that starts at zero.
 */
using Solrato.Platform20.Common.Positioning.Positions;

namespace Solrato.Platform20.Common.Positioning
{
    public class CustomReagent
    {
        public CustomReagent(PositioningVial content)
        {
            this.Position = new InjectPosition(Bottle.CustomReagent);
            this.Content = content;
            this.Volume = 0;
        }

        public InjectPosition Position { get; }

        public PositioningVial Content { get; }

        public FixedDecimal Volume { get; set; }
    }
}
