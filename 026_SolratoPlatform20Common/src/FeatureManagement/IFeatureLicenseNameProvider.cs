using System.Collections.Generic;

namespace Solrato.Platform20.Common.FeatureManagement
{
    /// <summary>
    /// Provides the license names that enable a feature.
    /// </summary>
    public interface IFeatureLicenseNameProvider
    {
        /// <summary>
        /// May return several names; any one of them may enable the feature.
        /// </summary>
        IEnumerable<string> GetLicenseNamesForFeature(Feature feature);
    }
}
