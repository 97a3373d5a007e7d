/*
 * Chooses raw or normalized reading; normalized reading caps the rows per command.
 */
#pragma warning disable 1591

namespace DipCheck
{
    public enum ReadFormat
    {
        Raw,
        Normalized
    }
}
