/*
 * Instrument families with explicit values; None is zero, the default.
 */
namespace Solrato.Platform20.Control.Common
{
    public enum InstrumentTypeFamily
    {
        None = 0,
        Solrato1Needle = 1,
        Solrato8Needle = 2,
    }
}
