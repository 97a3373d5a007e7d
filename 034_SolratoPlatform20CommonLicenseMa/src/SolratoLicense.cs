/*
 * Defines the known product licenses as static instances, each pairing a License enum value with a
 * feature id, version and display name. Implicit conversions move between the enum, the license
 * and its LicenseManagerFeature. Equality and hashing rest solely on the wrapped feature, so the
 * enum value and display name play no part. AllLicenses is the set that the enum-to-license
 * mapping, the configuration reader and the emulator iterate.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Solrato.Platform20.Common.LicenseManager
{
    public sealed class SolratoLicense :
        IEquatable<SolratoLicense>
    {
        public SolratoLicense(
            License license,
            string featureId,
            string version,
            string displayName)
        {
            License = license;
            Feature = new LicenseManagerFeature(featureId, version);
            DisplayName = displayName ?? throw new ArgumentNullException(nameof(displayName));
        }

        private LicenseManagerFeature Feature { get; }
        
        public License License { get; }

        public string FeatureId => Feature.FeatureName;

        public string Version => Feature.FeatureVersion;

        public string DisplayName { get; }

        /// <summary>
        /// Returns the very object held in Feature, so callers share it.
        /// </summary>
        public LicenseManagerFeature AsLicenseManagerFeature()
        {
            return Feature;
        }
        
        /// <summary>
        /// For example, GxP prints as "GxP (SolratoInsightGxP 1.0)".
        /// </summary>
        public override string ToString() => $"{DisplayName} ({FeatureId} {Version})";

        public override bool Equals(object obj) => Equals(obj as SolratoLicense);

        public bool Equals(SolratoLicense other)
        {
            // Compares the Feature objects with LicenseManagerFeature's == operator; License and
            // DisplayName are not compared.
            return !(other is null) && Feature == other.Feature;
        }

        public override int GetHashCode()
        {
            // Hashes only the Feature, consistent with Equals ignoring the other members.
            var hashCode = -612338121;
            hashCode = hashCode * -1521134295 + EqualityComparer<LicenseManagerFeature>.Default.GetHashCode(Feature);
            return hashCode;
        }

        /// <summary>
        /// A null license throws NullReferenceException here.
        /// </summary>
        public static implicit operator LicenseManagerFeature(SolratoLicense license) => license.AsLicenseManagerFeature();

        /// <summary>
        /// Looks the value up in LicenseMapping; an enum member without an entry in AllLicenses
        /// throws KeyNotFoundException.
        /// </summary>
        public static implicit operator SolratoLicense(License license) => LicenseMapping[license];

        public static implicit operator License(SolratoLicense license) => license.License;

        
        public static bool operator ==(SolratoLicense left, SolratoLicense right)
        {
            // The default comparer handles null on either side and otherwise calls Equals, so two
            // nulls compare equal.
            return EqualityComparer<SolratoLicense>.Default.Equals(left, right);
        }

        public static bool operator !=(SolratoLicense left, SolratoLicense right)
        {
            return !(left == right);
        }

        /// <summary>
        /// Static initializers run in declaration order, so these instances must be declared before
        /// AllLicenses and LicenseMapping, which read them.
        /// </summary>
        public static SolratoLicense Base { get; }
            = new SolratoLicense(License.BasePackage, "SolratoInsightBase", "1.0", "Solrato Insight Software");

        public static SolratoLicense Extended { get; }
            = new SolratoLicense(License.ExtendedPackage, "SolratoInsightExtendedScreen", "1.0", "Extended Screening");

        public static SolratoLicense Concentration { get; }
            = new SolratoLicense(License.ConcentrationAnalysisPackage, "SolratoInsightConcentration", "1.0", "Concentration & Potency");

        public static SolratoLicense GxP { get; }
            = new SolratoLicense(License.GxpPackage, "SolratoInsightGxP", "1.0", "GxP");

        public static SolratoLicense EpitopeBinning { get; }
            = new SolratoLicense(License.EpitopeBinningPackage, "SolratoInsightEpitopeBinning", "1.0", "Epitope Binning");

        public static SolratoLicense DataIntegration { get; }
            = new SolratoLicense(License.DataIntegration, "SolratoInsightDataIntegration", "1.0", "Data Integration");

        public static SolratoLicense IntelligentAnalysis { get; }
            = new SolratoLicense(License.MachineLearning, "SolratoIntelligentAnalysis", "1.0", "Solrato Intelligent Analysis™");

        public static SolratoLicense BetaFeatures { get; }
            = new SolratoLicense(License.BetaFeatures, "SolratoInsightBetaFeatures", "1.0", "Beta Features");

        public static SolratoLicense ServiceMode { get; }
            = new SolratoLicense(License.ServiceMode, "SolratoInsightServiceMode", "1.0", "Service Mode");

        public static SolratoLicense Griffin { get; }
            = new SolratoLicense(License.Griffin, "Griffin_Main", "1.0", "Griffin");

        /// <summary>
        /// Each of the ten License enum members appears here exactly once, which the enum-keyed
        /// mapping below relies on; a duplicate enum value would make ToDictionary throw.
        /// </summary>
        public static IReadOnlyList<SolratoLicense> AllLicenses { get; }
            = new[]
            {
                Base,
                Extended,
                Concentration,
                GxP,
                EpitopeBinning,
                DataIntegration,
                IntelligentAnalysis,
                BetaFeatures,
                ServiceMode,
                Griffin,
            };

        /// <summary>
        /// Leaves out BetaFeatures, ServiceMode and Griffin.
        /// </summary>
        public static IReadOnlyList<SolratoLicense> AllNormalLicenses { get; }
            = new[]
            {
                Base,
                Extended,
                Concentration,
                GxP,
                EpitopeBinning,
                DataIntegration,
                IntelligentAnalysis,
            };

        /// <summary>
        /// Maps from <see cref="License"/> to <see cref="SolratoLicense"/> using
        /// <see cref="AllLicenses"/> as the universe.
        /// </summary>
        private static IReadOnlyDictionary<License, SolratoLicense> LicenseMapping { get; }
            = AllLicenses.ToDictionary(license => license.License);
    }
}
