/*
 * Sensorgram kinds; None comes first, so it is the default value.
 */
namespace Solrato.Platform20.Control.ApplicationManagement.Models
{
    public enum SensorgramType
    {
        None,
        Act,
        Ref,
        RefSub,
        RefSubControl,
        Raw,
    }
}
