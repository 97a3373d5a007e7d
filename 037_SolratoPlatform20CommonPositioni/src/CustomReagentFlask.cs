/*
 * Holds the reagent bottle's vial content and its volume.
 */
namespace Solrato.Platform20.Common.Positioning
{
    public class CustomReagentFlask
    {
        public PositioningVial Content { get; set; }

        public FixedDecimal Volume { get; set; }
    }
}
