/*
 * Creates a new positioning group on each call. It tries numbered names until it finds one the
 * settings do not already hold, then creates that group with fixed bottom-left default options.
 */
using System.Globalization;
using Solrato.Platform20.Common.Positioning;

namespace Solrato.Platform20.Control.MethodBuilderModel.Factories
{
    public sealed class AllDifferentPositioningGroupRetriever : IPositioningGroupRetriever
    {
        private long _counter;

        public PositioningGroup GetPositioningGroup(PositioningGroupParameters parameters)
        {
            string groupName;
            // The counter moves past taken names too, so this instance never retries a name. If
            // PositioningGroup0 exists, the first call returns PositioningGroup1 and leaves the
            // counter at 2.
            do
            {
                groupName = "PositioningGroup" + _counter.ToString(CultureInfo.InvariantCulture);
                _counter++;
            }
            while (parameters.Settings.HasGroup(groupName));
            return parameters.Settings.GetOrCreateGroup(groupName, false,
                PositioningDirection.BottomLeft, PositioningGroupType.Default);
        }
    }
}
