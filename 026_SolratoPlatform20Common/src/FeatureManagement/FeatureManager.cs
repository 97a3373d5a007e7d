/*
 * Checks the features a set of owners use against the available features, and builds a message
 * listing the missing ones grouped by license. Used features are collected owner by owner, always
 * starting with the base feature, and a repeated enum value is dropped. A feature counts as
 * available when its enum value matches one in AvailableFeatures. License names come from the
 * injected provider.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

namespace Solrato.Platform20.Common.FeatureManagement
{
    public class FeatureManager : IFeatureManager, IFeatureLicenseNameProvider
    {
        private readonly IFeatureLicenseNameProvider _featureLicenseNameProvider;

        public FeatureManager(IEnumerable<Feature> availableFeatures, IFeatureLicenseNameProvider featureLicenseNameProvider)
        {
            _featureLicenseNameProvider = featureLicenseNameProvider;
            AvailableFeatures = availableFeatures;
        }

        public IEnumerable<Feature> AvailableFeatures { get; }

        public bool IsAvailableFeature(Enum featureValue)
        {
            // The check is a linear scan, and AvailableFeatures is enumerated again on every call.
            return AvailableFeatures.Any(f => f.IsEqualValue(featureValue));
        }

        public IEnumerable<Feature> UsedFeatures(IFeatureOwner featureOwner)
        {
            return UsedFeatures(WrapInList(featureOwner));
        }

        protected static IEnumerable<Feature> UsedFeatures(IEnumerable<IFeatureOwner> featureOwners)
        {
            // The base feature is always counted as used, so it must be among the available
            // features for IsUsedFeaturesAvailable to return true.
            var usedFeatures = new List<Feature> { new BaseFeature(BaseFeatureValue.Base) };
            foreach (var featureOwner in featureOwners)
            {
                AddUsedFeaturesOfFeatureOwner(featureOwner, usedFeatures);
            }
            return usedFeatures;
        }

        private static void AddUsedFeaturesOfFeatureOwner(IFeatureOwner featureOwner, List<Feature> usedFeatures)
        {
            foreach (var usedFeature in featureOwner.GetUsedFeatures())
            {
                // The first feature seen for a value is kept, so a later owner reporting the same
                // value adds nothing.
                if (!usedFeatures.Any(f => f.IsEqualValue(usedFeature.FeatureValue)))
                {
                    usedFeatures.Add(usedFeature);
                }
            }
        }

        protected IEnumerable<Feature> GetUsedUnavailableFeatures(IEnumerable<IFeatureOwner> featureOwners)
        {
            // Results are lazy, so UsedFeatures and the availability checks run only when the
            // sequence is enumerated.
            return UsedFeatures(featureOwners).Where(f => !IsAvailableFeature(f.FeatureValue));
        }

        public bool IsUsedFeaturesAvailable(IFeatureOwner featureOwner)
        {
            return IsUsedFeaturesAvailable(WrapInList(featureOwner));
        }

        public bool IsUsedFeaturesAvailable(IEnumerable<IFeatureOwner> featureOwners)
        {
            return UsedFeatures(featureOwners).All(f => IsAvailableFeature(f.FeatureValue));
        }

        public string MissingLicensesForFeaturesMessage(string header, IFeatureOwner featureOwner)
        {
            return MissingLicensesForFeaturesMessage(header, WrapInList(featureOwner));
        }

        public string MissingLicensesForFeaturesMessage(string header, IEnumerable<IFeatureOwner> featureOwners)
        {
            var message = new StringBuilder(header);
            message.AppendLine();

            var index = 1;
            // Features are grouped by their joined license names, so two features that each need
            // license A or B share one heading, "A Or B". Headings are numbered from 1 in the
            // order their first feature appears.
            foreach (var grouping in GetUsedUnavailableFeatures(featureOwners).GroupBy(f => string.Join(" Or ", GetLicenseNamesForFeature(f))))
            {
                message.AppendFormat(CultureInfo.CurrentCulture, "\n{0}. {1}\n\n", index, grouping.Key);
                foreach (var feature in grouping)
                {
                    message.AppendFormat(CultureInfo.CurrentCulture, "\t{0}\n", feature.ToDisplayString());
                }
                index++;
            }

            return message.ToString();
        }

        public IEnumerable<string> GetLicenseNamesForFeature(Feature feature)
        {
            return _featureLicenseNameProvider.GetLicenseNamesForFeature(feature);
        }

        private static List<IFeatureOwner> WrapInList(IFeatureOwner featureOwner)
        {
            return new List<IFeatureOwner> { featureOwner };
        }
    }
}
