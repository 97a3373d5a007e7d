/*
 * Maps License enum values to two kinds of text. One is the user-facing product name shown in logs
 * and dialogs. The other is the feature name used in the license configuration file and in
 * GateKeeper queries.
 */
using System;

namespace Solrato.Platform20.Common.LicenseManager {
    public static class LicenseExtensions {

        /// <summary>
        /// Throws ArgumentOutOfRangeException for any value not listed. Callers therefore get an
        /// exception instead of an empty name.
        /// </summary>
        public static string ToDisplayString(this License license) {
            switch (license) {
                case License.BasePackage:
                    return "Solrato Insight Software Basic";
                case License.ExtendedPackage:
                    return "Extended Screening & Characterization";
                case License.ConcentrationAnalysisPackage:
                    return "Concentration & Potency";
                case License.GxpPackage:
                    return "GxP";
                case License.EpitopeBinningPackage:
                    return "Epitope Binning";
                case License.DataIntegration:
                    return "Data Integration";
                case License.MachineLearning:
                    return "Intelligent Analysis";
                default:
                    throw new ArgumentOutOfRangeException(nameof(license));
            }
        }

        /// <summary>
        /// Gives the feature name that SaveConfig writes into license.config and that
        /// LicenseManagerBase passes to GateKeeper.GetUsers and GetHosts. An unlisted value returns
        /// an empty string instead of throwing, so those user and host lookups still run.
        /// </summary>
        public static string LicenseToString(License license) {
            switch (license) {
                case License.BasePackage:
                    return "SolratoInsightBase";
                case License.ExtendedPackage:
                    return "SolratoInsightExtendedScreen";
                case License.ConcentrationAnalysisPackage:
                    return "SolratoInsightConcentration";
                case License.GxpPackage:
                    return "SolratoInsightGxP";
                case License.EpitopeBinningPackage:
                    return "SolratoInsightEpitopeBinning";
                case License.DataIntegration:
                    return "SolratoInsightDataIntegration";
                case License.MachineLearning:
                    return "SolratoIntelligentAnalysis";
                default:
                    return "";
            }
        }
    }
}
