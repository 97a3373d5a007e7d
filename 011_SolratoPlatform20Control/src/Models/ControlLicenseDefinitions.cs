/*
 * Builds the fixed catalogue of license definitions for the control application. Each private
 * factory pairs one License value with the features that holding that license unlocks, and
 * GetLicenseDefinitions collects seven of them in a set order. Every definition includes a
 * LicenseFeature for its own license, and some add base, method builder or machine learning
 * logging features on top. The machine learning definition reuses the extended definition's
 * features without its LicenseFeature. Each call builds new objects, so nothing is cached or
 * shared between calls.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Common.FeatureManagement;
using Solrato.Platform20.Common.LicenseManager;
using Solrato.Platform20.Common.LicenseManager.LicenseMapping;
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Control.Common.Features;

namespace Solrato.Platform20.Control.Models
{
    public static class ControlLicenseDefinitions
    {
        /// <summary>
        /// Builds a fresh collection on every call, adding basic, extended, concentration analysis,
        /// GxP, epitope binning, data integration and machine learning in that order. Each factory
        /// is called once here, so each license appears once; adding a factory call twice would add
        /// two entries for the same license, and how LicenseDefinitions treats that is up to that
        /// type.
        /// </summary>
        public static LicenseDefinitions GetLicenseDefinitions()
        {
            var licenseDefinitions = new LicenseDefinitions();
            licenseDefinitions.Add(CreateBasicLicenseDefinition());
            licenseDefinitions.Add(CreateExtendedLicenseDefinition());
            licenseDefinitions.Add(CreateConcentrationAnalysisLicenseDefinition());
            licenseDefinitions.Add(CreateGxpLicenseDefinition());
            licenseDefinitions.Add(CreateEpitopeBinningLicenseDefinition());
            licenseDefinitions.Add(CreateDataIntegrationLicenseDefinition());
            licenseDefinitions.Add(CreateMachineLearningLicenseDefinition());
          
            return licenseDefinitions;
        }

        /// <summary>
        /// The basic package is the only definition here that grants the Base level of both
        /// BaseFeature and MethodBuilderFeature, next to its own LicenseFeature.
        /// </summary>
        private static LicenseDefinition CreateBasicLicenseDefinition()
        {
            // Declared as License and cast to SolratoLicense when the definition is built, so
            // both enums must hold a matching member for the cast to mean the same license.
            const License license = License.BasePackage;
            var features = new List<Feature>
                               {
                                   new LicenseFeature(license), 
                                   new BaseFeature(BaseFeatureValue.Base),
                                   new MethodBuilderFeature(MethodBuilderFeatureValue.Base)
        
                               };
            
            return new LicenseDefinition((SolratoLicense)license, features);
        }

        /// <summary>
        /// The GxP package license unlocks nothing beyond its own LicenseFeature.
        /// </summary>
        private static LicenseDefinition CreateGxpLicenseDefinition()
        {
            const License license = License.GxpPackage;
            var features = new List<Feature>
                               {
                                   new LicenseFeature(license)
                               };
            return new LicenseDefinition((SolratoLicense)license, features);
        }

        /// <summary>
        /// Adds the EpitopeBinningSetup method builder feature to its LicenseFeature, but not
        /// MethodBuilderFeatureValue.Base, which only the basic definition grants.
        /// </summary>
        private static LicenseDefinition CreateEpitopeBinningLicenseDefinition()
        {
            const License license = License.EpitopeBinningPackage;
            var features = new List<Feature>
                               {
                                   new LicenseFeature(license),
                                   new MethodBuilderFeature(MethodBuilderFeatureValue.EpitopeBinningSetup)
                               };
            return new LicenseDefinition((SolratoLicense)license, features);
        }

        /// <summary>
        /// Data integration unlocks only its own LicenseFeature.
        /// </summary>
        private static LicenseDefinition CreateDataIntegrationLicenseDefinition()
        {
            const License license = License.DataIntegration;
            var features = new List<Feature>
                               {
                                   new LicenseFeature(license)
                               };
            return new LicenseDefinition((SolratoLicense)license, features);
        }

        /// <summary>
        /// Named Extended here but bound to License.ExtendedPackage; this version has no
        /// extended concentration series features, so it unlocks only its own LicenseFeature.
        /// </summary>
        private static LicenseDefinition CreateExtendedLicenseDefinition()
        {
            const License license = License.ExtendedPackage;
            var features = new List<Feature>
                               {
                                   new LicenseFeature(license)
                               };
            return new LicenseDefinition((SolratoLicense)license, features);
        }

        /// <summary>
        /// Concentration analysis unlocks only its own LicenseFeature.
        /// </summary>
        private static LicenseDefinition CreateConcentrationAnalysisLicenseDefinition()
        {
            const License license = License.ConcentrationAnalysisPackage;
            var features = new List<Feature>
                               {
                                   new LicenseFeature(license)
                               };
            return new LicenseDefinition((SolratoLicense)license, features);
        }

        /// <summary>
        /// The feature list is its own LicenseFeature, the CollectLogs logging feature, then every
        /// non-LicenseFeature from the extended definition. Because the extended definition holds
        /// only its LicenseFeature, the filter adds nothing, so the result has exactly two
        /// features.
        /// </summary>
        private static LicenseDefinition CreateMachineLearningLicenseDefinition()
        {
            const License license = License.MachineLearning;
            var features = new List<Feature> { new LicenseFeature(license), new MachineLearningLoggingFeature(MachineLearningLoggingFeatureValue.CollectLogs) };

            // Machine learning requires explicitly the Extended license, so should be included
            var extendedDefinition = CreateExtendedLicenseDefinition();
            // The Extended LicenseFeature is filtered out so holding this license grants the
            // Extended method builder features without also reporting the ExtendedPackage license
            // itself as held.
            features.AddRange(extendedDefinition.Features.Where(f => !(f is LicenseFeature)));
            return new LicenseDefinition((SolratoLicense)license, features);
        }

        private static LicenseDefinition CreateBetaFeaturesLicenseDefinition()
        {
            const License license = License.BetaFeatures;
            var features = new List<Feature>
            {
                new LicenseFeature(license)
            };
            return new LicenseDefinition((SolratoLicense)license, features);
        }
    }
}
