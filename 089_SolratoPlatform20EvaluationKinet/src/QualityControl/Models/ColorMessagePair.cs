/*
 * Immutable pairing of a quality-control color with its message, set once in the constructor and
 * read through getter-only properties.
 */
namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.QualityControl.Models
{
    internal class ColorMessagePair
    {
        public QualityControlResultStatus Color { get; }
        public QualityControlMessage Message { get; }

        public ColorMessagePair(QualityControlResultStatus color, QualityControlMessage message)
        {
            Color = color;
            Message = message;
        }
    }
}
