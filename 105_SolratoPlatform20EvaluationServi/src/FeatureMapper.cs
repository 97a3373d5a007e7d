/*
 * Converts evaluation features between their domain form, which is Feature objects holding enum
 * values, and their stored form, which is FeatureForEvaluation rows holding a type and a byte
 * value. The two UpdateEntityFeatures overloads run the same sync on an evaluation version and on
 * a template. They add a stored row for each used feature that is missing and drop each stored row
 * that no used feature matches. GetEntityFeatureValue converts in the domain-to-storage direction.
 * GetFeatureValue and MapFeature convert back from storage: GetFeatureValue gives a bare enum for
 * the comparisons, and MapFeature gives full Feature objects for GetFeatures.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Common.FeatureManagement;
using Solrato.Platform20.DAL.Data.Service;
using Solrato.Platform20.DAL.Entity.Models;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity;
using Solrato.Platform20.Evaluation.EvaluationManagement.Features;
using EvaluationCommon = Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon;

namespace Solrato.Platform20.Evaluation.Services
{
    public static class FeatureMapper
    {
        /// <summary>The params are a collection of features used in an evaluation, the evaluation
        /// entity and a provider of the features known to the local database.
        /// </summary>
        /// <remarks><para>First, the procedure retrieves one by one all collected features. For
        /// each retrieved feature, it creates a pair of values, one of which is of the type
        /// <see cref="EvaluationFeatureEntityType"/> and denotes the type of the feature's value,
        /// and the other of which is of type <see langword="byte"/> and represents the value.
        /// </para><para>Next, it checks whether the evaluation entity contains the pair. If it
        /// doesn't, it appends to it a feature instance taken from <paramref name="featureProvider"/>.
        /// </para><para>Last, the procedure scans the features of the evaluation entity. For each
        /// feature instance it determines the feature value, which is of a subclass of
        /// <see cref="Enum"/>, and uses it to check whether the collected features contain the
        /// value. If not, it removes the feature instance from the evaluation entity.
        /// </para></remarks>
        public static void UpdateEntityFeatures(IEnumerable<Feature> usedFeatures, EvaluationVersionModel evaluation, IFeatureProvider featureProvider)
        {
            // Materialises the input once, because it is enumerated again for every stored feature
            // in the removal loop below.
            IList<Feature> features = usedFeatures as IList<Feature> ?? usedFeatures.ToList();

            foreach (var feature in features)
            {
                byte                           entityValue;
                EvaluationFeatureEntityType    evaluationFeatureEntityType = GetEntityFeatureValue(feature.FeatureValue, out entityValue);

                // The match is on the pair of type and byte value. A duplicate in the used
                // features adds only one row. For example, two PlotFeatures with the same value:
                // the first adds a row, and the second finds it through this Any.
                if (evaluation.Features.Any(x => x.Type == evaluationFeatureEntityType && x.Value == entityValue) == false)
                {
                    evaluation.Features.Add(featureProvider.GetOrCreateFeature(evaluationFeatureEntityType, entityValue));
                }
            }

            // Iterates over a copy of the list, so removing from evaluation.Features does not
            // change the sequence being walked.
            foreach (FeatureForEvaluation featureForEvaluation in new List<FeatureForEvaluation>(evaluation.Features))
            {
                Enum featureValue = GetFeatureValue(featureForEvaluation);

                // A row is removed when no used feature matches its value. If the used-feature
                // list is empty, All is true for every row, so every stored feature is removed.
                if (features.All(x => x.IsEqualValue(featureValue) == false))
                {
                    evaluation.Features.Remove(featureForEvaluation);
                }
            }
        }

        /// <summary>
        /// Runs the same add-then-prune sync as the overload above, but on the template's
        /// FeatureValues instead of an evaluation version's Features.
        /// </summary>
        public static void UpdateEntityFeatures(IEnumerable<Feature> usedFeatures, EvaluationTemplate evaluationTemplate, IFeatureProvider featureProvider)
        {
            IList<Feature> features = usedFeatures as IList<Feature> ?? usedFeatures.ToList();

            foreach (var feature in features)
            {
                byte                           entityValue;
                EvaluationFeatureEntityType    evaluationFeatureEntityType = GetEntityFeatureValue(feature.FeatureValue, out entityValue);

                if (evaluationTemplate.FeatureValues.Any(x => x.Type == evaluationFeatureEntityType && x.Value == entityValue) == false)
                {
                    evaluationTemplate.FeatureValues.Add(featureProvider.GetOrCreateFeature(evaluationFeatureEntityType, entityValue));
                }
            }

            // A snapshot again, for the same reason as in the other overload: rows are removed
            // from FeatureValues inside the loop.
            foreach (FeatureForEvaluation featureForEvaluation in new List<FeatureForEvaluation>(evaluationTemplate.FeatureValues))
            {
                Enum featureValue = GetFeatureValue(featureForEvaluation);

                if (features.All(x => x.IsEqualValue(featureValue) == false))
                {
                    evaluationTemplate.FeatureValues.Remove(featureForEvaluation);
                }
            }
        }

        /// <summary>
        /// A null or empty input gives a new empty list, never null. Each stored row maps to one
        /// entry in order. A row whose type MapFeature does not handle adds a null entry.
        /// </summary>
        public static List<Feature> GetFeatures(List<FeatureForEvaluation> usedFeatures)
        {
            if (usedFeatures == null || usedFeatures.Count == 0)
            {
                return new List<Feature>();
            }

            var result = new List<Feature>();
            foreach (var feature in usedFeatures)
            {
                result.Add(MapFeature(feature));
            }

            return result;
        }

        /// <summary>The parameter is an element of a collection of features used by an
        /// evaluation; the features are collected and kept by the evaluation entity.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification="A mapper needs access to many namespaces.")]
        private static Feature MapFeature(FeatureForEvaluation usedFeature)
        {
            // Each case casts the stored byte to that type's entity enum, then maps it with
            // EnumConverter.MapByName to the domain enum that the matching Feature class takes.
            switch (usedFeature.Type)
            {
                // The stored byte is ignored for Base: the result is always a BaseFeature with
                // NONE.
                case EvaluationFeatureEntityType.Base:                      return new BaseFeature(BaseFeatureValue.NONE);
                case EvaluationFeatureEntityType.FitModelFeatureValue:           return new FitModelFeature(EvaluationCommon.EnumConverter.MapByName<FitModelFeatureValue>((FitModelFeatureEntityValue)usedFeature.Value));
                case EvaluationFeatureEntityType.FitModelFitOptionFeatureValue:  return new FitModelFitOptionFeature(EvaluationCommon.EnumConverter.MapByName<FitModelFitOptionFeatureValue>((FitModelFitOptionFeatureEntityValue)usedFeature.Value));
                case EvaluationFeatureEntityType.PlotFeatureValue:               return new PlotFeature(EvaluationCommon.EnumConverter.MapByName<PlotFeatureValue>((PlotFeatureEntityValue)usedFeature.Value));
                case EvaluationFeatureEntityType.SensorgramFeatureValue:         return new SensorgramFeature(EvaluationCommon.EnumConverter.MapByName<SensorgramFeatureValue>((SensorgramFeatureEntityValue)usedFeature.Value));
                case EvaluationFeatureEntityType.VariableEditorFeatureValue:     return new VariableEditorFeature(EvaluationCommon.EnumConverter.MapByName<VariableEditorFeatureValue>((VariableEditorFeatureEntityValue)usedFeature.Value));
                case EvaluationFeatureEntityType.ConcentrationFeatureValue:      return new ConcentrationFeature(EvaluationCommon.EnumConverter.MapByName<ConcentrationFeatureValue>((ConcentrationFeatureEntityValue)usedFeature.Value));
                case EvaluationFeatureEntityType.EpitopeBinningFeatureValue:     return new EpitopeBinningFeature(EvaluationCommon.EnumConverter.MapByName<EpitopeBinningFeatureValue>((EpitopeBinningFeatureEntityValue)usedFeature.Value));
                case EvaluationFeatureEntityType.InjectionFeatureValue:          return new InjectionFeature(EvaluationCommon.EnumConverter.MapByName<InjectionFeatureValue>((InjectionFeatureEntityValue)usedFeature.Value));
                case EvaluationFeatureEntityType.MachineLearningFeatureValue:    return new MachineLearningFeature(EvaluationCommon.EnumConverter.MapByName<MachineLearningFeatureValue>((MachineLearningFeatureEntityValue)usedFeature.Value));
                case EvaluationFeatureEntityType.KineticsAffinityFeatureValue:   return new KineticsAffinityFeature(EvaluationCommon.EnumConverter.MapByName<KineticsAffinityFeatureValue>((KineticsAffinityFeatureEntityValue)usedFeature.Value));
                // An unlisted type gives null, and GetFeatures adds that null as it stands.
                default:                                                    return null;
            }
        }

        /// <summary>The first parameter is an evaluation feature's value, the second one receives
        /// the corresponding entity value.
        /// </summary>
        /// <remarks>The procedure determines the class of the feature value. Then it uses the
        /// class to map the value to the corresponding plain value and entity type it uses
        /// internally.</remarks>
        private static EvaluationFeatureEntityType GetEntityFeatureValue(Enum featureValue, out byte entityValue)
        {
            // The type checks run in order and the first match wins. Each branch maps the domain
            // enum to its entity enum with MapByName and narrows it to the byte kept in
            // FeatureForEvaluation.Value.
            if (featureValue is BaseFeatureValue)
            {
                // Base always gets the byte 0, whatever the enum member is.
                entityValue = 0;
                return EvaluationFeatureEntityType.Base;
            }

            if (featureValue is FitModelFeatureValue)
            {
                // For example, a FitModelFeatureValue is mapped to FitModelFeatureEntityValue,
                // cast to byte, and paired with the FitModelFeatureValue entity type.
                entityValue = (byte)EvaluationCommon.EnumConverter.MapByName<FitModelFeatureEntityValue>(featureValue);
                return EvaluationFeatureEntityType.FitModelFeatureValue;
            }

            else if (featureValue is FitModelFitOptionFeatureValue)
            {
                entityValue = (byte)EvaluationCommon.EnumConverter.MapByName<FitModelFitOptionFeatureEntityValue>(featureValue);
                return EvaluationFeatureEntityType.FitModelFitOptionFeatureValue;
            }

            else if (featureValue is PlotFeatureValue)
            {
                entityValue = (byte)EvaluationCommon.EnumConverter.MapByName<PlotFeatureEntityValue>(featureValue);
                return EvaluationFeatureEntityType.PlotFeatureValue;
            }

            else if (featureValue is SensorgramFeatureValue)
            {
                entityValue = (byte)EvaluationCommon.EnumConverter.MapByName<SensorgramFeatureEntityValue>(featureValue);
                return EvaluationFeatureEntityType.SensorgramFeatureValue;
            }

            else if (featureValue is VariableEditorFeatureValue)
            {
                entityValue = (byte)EvaluationCommon.EnumConverter.MapByName<VariableEditorFeatureEntityValue>(featureValue);
                return EvaluationFeatureEntityType.VariableEditorFeatureValue;
            }

            else if (featureValue is ConcentrationFeatureValue)
            {
                entityValue = (byte)EvaluationCommon.EnumConverter.MapByName<ConcentrationFeatureEntityValue>(featureValue);
                return EvaluationFeatureEntityType.ConcentrationFeatureValue;
            }

            else if (featureValue is EpitopeBinningFeatureValue)
            {
                entityValue = (byte)EvaluationCommon.EnumConverter.MapByName<EpitopeBinningFeatureEntityValue>(featureValue);
                return EvaluationFeatureEntityType.EpitopeBinningFeatureValue;
            }

            else if (featureValue is InjectionFeatureValue)
            {
                entityValue = (byte)EvaluationCommon.EnumConverter.MapByName<InjectionFeatureEntityValue>(featureValue);
                return EvaluationFeatureEntityType.InjectionFeatureValue;
            }

            else if (featureValue is MachineLearningFeatureValue)
            {
                entityValue = (byte)EvaluationCommon.EnumConverter.MapByName<MachineLearningFeatureEntityValue>(featureValue);
                return EvaluationFeatureEntityType.MachineLearningFeatureValue;
            }

            else if (featureValue is KineticsAffinityFeatureValue)
            {
                entityValue = (byte)EvaluationCommon.EnumConverter.MapByName<KineticsAffinityFeatureEntityValue>(featureValue);
                return EvaluationFeatureEntityType.KineticsAffinityFeatureValue;
            }

            // Any other enum type falls through to here, and so does null, because is tests false
            // on null. Both give Base with value 0.
            entityValue = 0;
            return EvaluationFeatureEntityType.Base;
        }

        /// <summary>The parameter is an element from the <see cref="EvaluationEntity"/>'s
        /// collection of features used by an evaluation.</summary>
        private static Enum GetFeatureValue(FeatureForEvaluation feature)
        {
            // The stored byte is cast by number straight to the domain enum. No entity-enum step
            // is used here, and the result is what IsEqualValue compares against in
            // UpdateEntityFeatures.
            switch (feature.Type)
            {
                case EvaluationFeatureEntityType.FitModelFeatureValue:           return (FitModelFeatureValue)feature.Value;
                case EvaluationFeatureEntityType.FitModelFitOptionFeatureValue:  return (FitModelFitOptionFeatureValue)feature.Value;
                case EvaluationFeatureEntityType.PlotFeatureValue:               return (PlotFeatureValue)feature.Value;
                case EvaluationFeatureEntityType.SensorgramFeatureValue:         return (SensorgramFeatureValue)feature.Value;
                case EvaluationFeatureEntityType.VariableEditorFeatureValue:     return (VariableEditorFeatureValue)feature.Value;
                case EvaluationFeatureEntityType.ConcentrationFeatureValue:      return (ConcentrationFeatureValue)feature.Value;
                case EvaluationFeatureEntityType.EpitopeBinningFeatureValue:     return (EpitopeBinningFeatureValue)feature.Value;
                case EvaluationFeatureEntityType.InjectionFeatureValue:          return (InjectionFeatureValue)feature.Value;
                case EvaluationFeatureEntityType.MachineLearningFeatureValue:    return (MachineLearningFeatureValue)feature.Value;
                case EvaluationFeatureEntityType.KineticsAffinityFeatureValue:   return (KineticsAffinityFeatureValue)feature.Value;
                case EvaluationFeatureEntityType.Base:                      return (BaseFeatureValue)feature.Value;
                // An unlisted type gives the zero value of PlotFeatureValue, not null.
                default:                                                    return default(PlotFeatureValue);
            }
        }
    }
}
