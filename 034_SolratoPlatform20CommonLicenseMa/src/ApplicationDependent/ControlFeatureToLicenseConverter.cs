/*
 * Translates between License values and the name and version pairs a license manager reports,
 * using one fixed table that both Convert overloads scan from start to end. Convert(feature) finds
 * the pair and returns its License, or null; Convert(License) builds a LicenseManagerFeature from
 * the stored pair, or returns null.
 */
using System;
using System.Collections.Generic;

namespace Solrato.Platform20.Common.LicenseManager.ApplicationDependent
{
    public class ControlFeatureToLicenseConverter : IFeatureToLicenseConverter
    {
        /// <summary>
        /// Each name and version pair must stay unique, since the reverse lookup returns the first
        /// match the enumeration reaches; every version here is "1.0".
        /// </summary>
        private readonly Dictionary<License, Tuple<string, string>> _map =
            new Dictionary<License, Tuple<string, string>>
            {
                {License.BasePackage, new Tuple<string, string>("SolratoInsightBase", "1.0")},
                {License.ExtendedPackage, new Tuple<string, string>("SolratoInsightExtendedScreen", "1.0")},
                {License.ConcentrationAnalysisPackage, new Tuple<string, string>("SolratoInsightConcentration", "1.0")},
                {License.GxpPackage, new Tuple<string, string>("SolratoInsightGxP", "1.0")},
                {License.EpitopeBinningPackage, new Tuple<string, string>("SolratoInsightEpitopeBinning", "1.0")},
                {License.DataIntegration, new Tuple<string, string>("SolratoInsightDataIntegration", "1.0")},
                {License.MachineLearning, new Tuple<string, string>("SolratoIntelligentAnalysis", "1.0") }
            };

        public License? Convert(LicenseManagerFeature feature)
        {
            foreach (var keyValuePair in _map)
            {
                // string.Equals is ordinal and case-sensitive, so "SolratoInsightGxP" with "1.0"
                // gives GxpPackage, while "solratoinsightgxp" or version "1.1" falls through to
                // null. A null FeatureName only fails to match, but a null feature throws
                // NullReferenceException.
                if (keyValuePair.Value.Item1.Equals(feature.FeatureName) &&
                    keyValuePair.Value.Item2.Equals(feature.FeatureVersion))
                {
                    return keyValuePair.Key;
                }
            }

            return null;
        }

        public LicenseManagerFeature Convert(License license)
        {
            foreach (var keyValuePair in _map)
            {
                if (keyValuePair.Key == license)
                {
                    // A new object is built on each call, so a caller that changes it leaves the
                    // table untouched.
                    return new LicenseManagerFeature
                    {
                        FeatureName = keyValuePair.Value.Item1,
                        FeatureVersion = keyValuePair.Value.Item2
                    };
                }
            }

            return null;
        }
    }
}
