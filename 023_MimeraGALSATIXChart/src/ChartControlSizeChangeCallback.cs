namespace Mimera.GALSATIX.Chart
{
    /// <summary>
    /// This delegate provides callback to rendering engine to check if control actual size
    /// has been changed.
    /// </summary>
    /// <returns>Returns true if size has been changed, else false.</returns>
    internal delegate bool ChartControlSizeChangeCallback();
}
