using System;
using System.Collections.Generic;

namespace Solrato.Platform20.Common.FeatureManagement
{
    /// <summary>
    /// Interface for an Feature Manager class.
    /// </summary>
    /// <remarks>
    /// The recommended usage is to create a pre-configured feature manager once in the software start-up. 
    /// Client code features should access the feature manager object via composition and IoC (Inversion of Control).
    /// There could be only one feature manager singleton but many features use it during their lifetime.
    /// </remarks>
    public interface IFeatureManager : IFeatureLicenseNameProvider
    {
        IEnumerable<Feature> AvailableFeatures { get; }
        /// <summary>
        /// Checks whether the feature for this enum value is currently available.
        /// </summary>
        bool IsAvailableFeature(Enum featureValue);
        IEnumerable<Feature> UsedFeatures(IFeatureOwner featureOwner);
        /// <summary>
        /// True only when every feature the owner uses is available.
        /// </summary>
        bool IsUsedFeaturesAvailable(IFeatureOwner featureOwner);
        bool IsUsedFeaturesAvailable(IEnumerable<IFeatureOwner> featureOwners);
        /// <summary>
        /// Builds a message under the given header that lists the licenses still missing.
        /// </summary>
        string MissingLicensesForFeaturesMessage(string header, IFeatureOwner featureOwner);
        string MissingLicensesForFeaturesMessage(string header, IEnumerable<IFeatureOwner> featureOwners);
    }
}
