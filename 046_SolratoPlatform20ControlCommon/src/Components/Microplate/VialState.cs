/*
 * States a vial can be in; Empty is the default value.
 */
namespace Solrato.Platform20.Control.Common.Components.Microplate
{
    public enum VialState
    {
        Empty,
        NotUsed,
        Used,
        Locked,
        Excluded
    }
}
