/*
 * Two fit-model features: FitModelFitOptionFeature marks a single parameter option of a fit model
 * and FitModelFeature a whole fit model, each turning its stored enum value into display text
 * through the matching extension class, which throws ArgumentOutOfRangeException for values it has
 * no case for. Each feature class also offers a static lookup built on the first call and cached
 * in a static field: a list of FitModelFitOption entries giving model name, parameter name and
 * option for each option value, and a dictionary from each fit model value to a model identifier
 * string. Later calls return the same cached object.
 */
using System;
using System.Collections.Generic;
using Solrato.Platform20.Common.FeatureManagement;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.Features
{
    public static class FitModelFitOptionFeatureValueExtensions
    {
        /// <summary>
        /// Ten option values have text; the leading part names the model and the tail the parameter
        /// and how it is treated, e.g. OneToOne_kd_Fixed gives "...: Constant for parameter kd".
        /// </summary>
        public static string ToDisplayString(this FitModelFitOptionFeatureValue fitModelFitOptionFeatureValue)
        {
            switch (fitModelFitOptionFeatureValue)
            {
                case FitModelFitOptionFeatureValue.OneToOne_ka_FitLocal:
                    return "Kinetics 1:1 dissociation fit model: Fit local for parameter ka";
                case FitModelFitOptionFeatureValue.OneToOne_ka_Fixed:
                    return "Kinetics 1:1 dissociation fit model: Constant for parameter ka";
                case FitModelFitOptionFeatureValue.OneToOne_kd_FitLocal:
                    return "Kinetics 1:1 dissociation fit model: Fit local for parameter kd";
                case FitModelFitOptionFeatureValue.OneToOne_kd_Fixed:
                    return "Kinetics 1:1 dissociation fit model: Constant for parameter kd";
                case FitModelFitOptionFeatureValue.OneToOne_tc_FitLocal:
                    return "Kinetics 1:1 dissociation fit model: Fit local for parameter tc";
                case FitModelFitOptionFeatureValue.OneToOne_RI_FitGlobal:
                    return "Kinetics 1:1 dissociation fit model: Fit global for parameter RI";
                case FitModelFitOptionFeatureValue.SteadyState_KD_Fixed:
                    return "Affinity steady state constant Rmax fit model: Constant for KD";
                case FitModelFitOptionFeatureValue.OneToOne_Drift_FitLocal:
                    return "Kinetics 1:1 binding fit model: Fit local for parameter Drift";
                case FitModelFitOptionFeatureValue.OneToOne_Drift_FitGlobal:
                    return "Kinetics 1:1 binding fit model: Fit global for parameter Drift";
                // Its entry in the mapping below is the only one passing a fifth argument, "0".
                case FitModelFitOptionFeatureValue.OneToOne_Drift_Fixed_NonZero:
                    return "Kinetics 1:1 binding fit model: Non-zero value for parameter Drift";
                default:
                    throw new ArgumentOutOfRangeException(nameof(fitModelFitOptionFeatureValue));
            }
        }
    }
    public class FitModelFitOptionFeature : Feature
    {
        /// <summary>
        /// Null until FitOptionFeatureToModelParametersMapping first runs; then holds the shared
        /// list.
        /// </summary>
        private static IEnumerable<FitModelFitOption> _fitOptionFeatureToModelParametersMapping;

        public FitModelFitOptionFeature(FitModelFitOptionFeatureValue featureValue) : base(featureValue)
        {
        }

        /// <summary>
        /// Builds the list on the first call and returns that same instance on every later call. It
        /// has ten entries, one per value handled by the display extension, with model strings
        /// "SteadyState" or "OneToOne", a parameter name and an option of "Fixed", "FitLocal" or
        /// "FitGlobal"; these model strings differ from the identifiers FitModelFeature hands out,
        /// e.g. "OneToOne" here versus "OneToOneDissociation" there.
        /// </summary>
        public static IEnumerable<FitModelFitOption> FitOptionFeatureToModelParametersMapping()
        {
            if (_fitOptionFeatureToModelParametersMapping == null)
            {
                _fitOptionFeatureToModelParametersMapping = new List<FitModelFitOption>
                {
                    new FitModelFitOption(FitModelFitOptionFeatureValue.SteadyState_KD_Fixed, "SteadyState", "KD", "Fixed"),
                    new FitModelFitOption(FitModelFitOptionFeatureValue.OneToOne_ka_FitLocal, "OneToOne", "ka", "FitLocal"),
                    new FitModelFitOption(FitModelFitOptionFeatureValue.OneToOne_ka_Fixed, "OneToOne", "ka", "Fixed"),
                    new FitModelFitOption(FitModelFitOptionFeatureValue.OneToOne_kd_FitLocal, "OneToOne", "kd", "FitLocal"),
                    new FitModelFitOption(FitModelFitOptionFeatureValue.OneToOne_kd_Fixed, "OneToOne", "kd", "Fixed"),
                    new FitModelFitOption(FitModelFitOptionFeatureValue.OneToOne_tc_FitLocal, "OneToOne", "tc", "FitLocal"),
                    new FitModelFitOption(FitModelFitOptionFeatureValue.OneToOne_RI_FitGlobal, "OneToOne", "RI", "FitGlobal"),
                    new FitModelFitOption(FitModelFitOptionFeatureValue.OneToOne_Drift_FitLocal, "OneToOne", "Drift", "FitLocal"),
                    new FitModelFitOption(FitModelFitOptionFeatureValue.OneToOne_Drift_FitGlobal, "OneToOne", "Drift", "FitGlobal"),
                    new FitModelFitOption(FitModelFitOptionFeatureValue.OneToOne_Drift_Fixed_NonZero, "OneToOne", "Drift", "Fixed", "0")
                };
            }

            return _fitOptionFeatureToModelParametersMapping;
        }

        public override string ToDisplayString()
        {
            // Casts the stored value back to the option enum to reach its display text.
            return ((FitModelFitOptionFeatureValue)FeatureValue).ToDisplayString();
        }
    }

    public static class FitModelFeatureValueExtensions
    {
        /// <summary>
        /// Six fit models have text; any other value throws.
        /// </summary>
        public static string ToDisplayString(this FitModelFeatureValue fitModelFeatureValue)
        {
            switch (fitModelFeatureValue)
            {
                case FitModelFeatureValue.KineticsOneToOneDissociation:

                    return "Kinetics 1:1 dissociation fit model";
                case FitModelFeatureValue.KineticsBivalentAnalyte:

                    return "Kinetics bivalent analyte fit model";
                case FitModelFeatureValue.KineticsHeterogenousLigand:

                    return "Kinetics heterogenous ligand fit model";
                case FitModelFeatureValue.KineticsTwoStateReaction:

                    return "Kinetics two state reaction fit model";
                case FitModelFeatureValue.AffinitySteadyStateConstantRmax:

                    return "Affinity steady state constant Rmax fit model";
                case FitModelFeatureValue.AffinityMultiSiteConstantRmax:

                    return "Affinity multi site constant Rmax fit model";

                default:
                    throw new ArgumentOutOfRangeException(nameof(fitModelFeatureValue));
            }
        }
    }
    public class FitModelFeature : Feature
    {
        /// <summary>
        /// Identifier strings returned by the dictionary below; several differ from their enum
        /// member names, e.g. KineticsHeterogenousLigand maps to "HeterogeneousLigand" and
        /// AffinitySteadyStateConstantRmax to "SteadyStateFixedRmax", so an identifier can't be
        /// derived from the enum name.
        /// </summary>
        private const string KineticsOneToOneDissociationIdentifier = "OneToOneDissociation";
        private const string KineticsBivalentAnalyteIdentifier = "BivalentAnalyte";
        private const string KineticsHeterogeneousLigandIdentifier = "HeterogeneousLigand";
        private const string KineticsTwoStateReactionIdentifier = "TwoStateReaction";
        private const string AffinitySteadyStateFixedRmaxIdentifier = "SteadyStateFixedRmax";
        private const string AffinitySteadyStateFixedRmaxMultiIdentifier = "SteadyStateFixedRmaxMulti";


        /// <summary>
        /// Null until first requested; then the shared dictionary.
        /// </summary>
        private static Dictionary<FitModelFeatureValue, string> _featureToFitModelIdentifierDictionary;

        public FitModelFeature(FitModelFeatureValue fitModelFeatureValue) : base(fitModelFeatureValue)
        {
        }

        /// <summary>
        /// Despite the Create prefix, only the first call builds the dictionary; every later call
        /// returns the same instance. Example: AffinityMultiSiteConstantRmax looks up to
        /// "SteadyStateFixedRmaxMulti", while a value not among the six keys makes the indexer
        /// throw KeyNotFoundException.
        /// </summary>
        public static Dictionary<FitModelFeatureValue, string> CreateFitModelFeatureToModelIdentifierDictionary()
        {
            if (_featureToFitModelIdentifierDictionary == null)
            {
                _featureToFitModelIdentifierDictionary = new Dictionary<FitModelFeatureValue, string>
                {
                    {FitModelFeatureValue.KineticsOneToOneDissociation, KineticsOneToOneDissociationIdentifier},
                    {FitModelFeatureValue.KineticsBivalentAnalyte, KineticsBivalentAnalyteIdentifier},
                    {FitModelFeatureValue.KineticsHeterogenousLigand, KineticsHeterogeneousLigandIdentifier},
                    {FitModelFeatureValue.KineticsTwoStateReaction, KineticsTwoStateReactionIdentifier},
                    {FitModelFeatureValue.AffinitySteadyStateConstantRmax, AffinitySteadyStateFixedRmaxIdentifier},
                    {FitModelFeatureValue.AffinityMultiSiteConstantRmax, AffinitySteadyStateFixedRmaxMultiIdentifier}
                };
            }

            return _featureToFitModelIdentifierDictionary;
        }

        public override string ToDisplayString()
        {
            // Casts the stored value back to the fit model enum to reach its display text.
            return ((FitModelFeatureValue)FeatureValue).ToDisplayString();
        }
    }
}
