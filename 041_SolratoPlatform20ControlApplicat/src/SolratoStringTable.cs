/*
 * Constant axis type names and unit strings; because they are const, their values are compiled
 * into callers, so callers must be rebuilt after a change.
 */
namespace Solrato.Platform20.Control.ApplicationManagement
{
    public static class SolratoStringTable
    {
        public const string AxisTypeNameResponse = "Response";
        public const string AxisTypeNameDifference = "Difference";
        public const string AxisTypeNameTime = "Time";
        public const string AxisUnitRU = "RU";
        public const string AxisUnitS = "s";
    }
}
