/*
 * Three states: no thumb, the minimum thumb, or the maximum thumb.
 */
#pragma warning disable 1591

namespace DipCheck
{
    public enum Thumbs
    {
        None,
        Min,
        Max,
    }
}
