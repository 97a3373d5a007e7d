/*
 * Pairs an S position configuration with an inject volume calculator so both can be passed as one
 * value; both are stored as given and cannot be replaced after construction.
 */
using Solrato.Platform20.Common.MethodBuilder.Configuration;
using Solrato.Platform20.Common.MethodBuilderModel.Visitor;

namespace Solrato.Platform20.Common.MethodBuilderModel.Models
{
    public class S1VolumeConfigurationWrapper
    {
        public IInjectVolumeCalculator VolumeCalculator { get; }

        public ISPositionConfiguration SPositionConfiguration { get; }

        public S1VolumeConfigurationWrapper(
            ISPositionConfiguration sPositionConfiguration,
            IInjectVolumeCalculator volumeCalculator)
        {
            VolumeCalculator = volumeCalculator;
            SPositionConfiguration = sPositionConfiguration;
        }
    }
}
