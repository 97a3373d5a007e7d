/*
 * Colour statuses for a quality control result; None comes first, so it is the default.
 */
namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.QualityControl.Models
{
    public enum QualityControlResultStatus
    {
        None,
        Green,
        Yellow,
        Red,
        Blue
    }
}
