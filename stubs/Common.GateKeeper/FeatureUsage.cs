// Stand-in for the Common.GateKeeper licence client, which always refuses: usage counts of one feature.
namespace Common.GateKeeper
{
    public class FeatureUsage
    {
        public FeatureUsage(int inUse, int configured, int queued)
        {
            InUse = inUse;
            TotalAvailable = configured;
        }

        public int InUse { get; }

        public int TotalAvailable { get; }

        // FLEXlm gives an uncounted licence a count of 0.
        public bool Uncounted => TotalAvailable == 0;
    }
}
