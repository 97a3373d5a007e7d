/*
 * Lists buffer sets that each add one letter, from A alone up to ABCD.
 */
namespace Solrato.Platform20.Control.Common.Components.BufferSelector
{
    public enum BufferSelectionConfiguration
    {
        A,
        AB,
        ABC,
        ABCD
    }
}
