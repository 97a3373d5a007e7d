namespace Solrato.Platform20.Control.MethodBuilderModel
{
    /// <summary>
    /// Closed interval [Min, Max] of integers; Size counts both ends.
    /// </summary>
    internal struct IntegerInterval
    {
        public IntegerInterval(int min, int max)
        {
            Min = min;
            Max = max;
        }

        public int Min { get; }

        public int Max { get; }

        public int Size => Max - Min + 1;
    }
}
