using Solrato.Platform20.Common.Positioning.Positions;

namespace Solrato.Platform20.Control.MethodBuilderModel
{
    /// <summary>
    /// A request to move the vial row at <see cref="Source"/> to <see cref="Target"/>.
    /// </summary>
    public sealed class RepositioningRequest
    {
        public RepositioningRequest(HotelPositionRow source, HotelPositionRow target)
        {
            Source = source;
            Target = target;
        }

        public HotelPositionRow Source { get; }

        public HotelPositionRow Target { get; }
    }
}
