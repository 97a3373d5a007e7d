/*
 * Result of comparing two config values: equal, one missing, or both present but different.
 */
namespace Solrato.InstrumentTerminal.ConfigCompare
{
    public enum IsDifferent
    {
        AreEqual,
        AreDifferentOneIsMissing,
        AreDifferentBothExist
    }
}
