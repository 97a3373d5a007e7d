/*
 * Names the four buffers, A to D, that a buffer selector can report.
 */
namespace Solrato.Platform20.Control.Common.Components.BufferSelector
{
    public enum BufferSelection
    {
        A,
        B,
        C,
        D
    }
}
