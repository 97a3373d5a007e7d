/*
 * Names two initialization modes: dip mode and detector mode.
 */
#pragma warning disable 1591

namespace DipCheck
{
    public enum InitMode
    {
        DipMode,
        DetectorMode
    }
}
