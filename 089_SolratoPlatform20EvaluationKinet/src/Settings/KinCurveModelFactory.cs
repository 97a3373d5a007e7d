/*
 * Builds kinetics curve models by combining collaborators shared across all curves with per-curve
 * pieces: the filter model's curve for the key, the remove-ranges model for that key, and a
 * KinCurveEntity. Every public path ends in the static CreateCurve, which constructs a
 * KinCurveModel and can compute its XY values and affinity points immediately. Sample curves built
 * through the private path come back as null when their response injection is a zero-concentration
 * injection or has no B sub-injection. The entity comes from the caller, from an earlier
 * collection matched by curve key, or from a default built from the key.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.KineticsAffinity.Settings;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveFilter.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveSubtraction.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationManagement.RemoveRanges.Models;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings
{
    public sealed class KinCurveModelFactory
    {
        private readonly ICurveFilterModel _filterModel;
        private readonly ICurveRelationships _curveRelationships;
        private readonly VariableAndResponseInjectionProvider _variableAndResponseInjectionProvider;
        private readonly RemoveRangesCurveSetModel _removeRangesCurveSetModel;
        private readonly AffinityRangeSeriesSettingsModel _affinityRangeSeriesSettings;
        private readonly IDespiker _despiker;
        private readonly IConcentrationUnitProvider _concentrationUnitProvider;
        private readonly IXyValuesBeforeDespikingProvider _xyValuesBeforeDespikingProvider;
        /// <summary>
        /// Exposed as a property rather than a private field; it is handed unchanged to every curve
        /// model this factory creates.
        /// </summary>
        internal ISubtractionInfoProvider SubtractionInfoProvider { get; }

        /// <summary>
        /// Stores each collaborator as given, so one factory instance shares the same providers,
        /// despiker and settings models with every curve it builds.
        /// </summary>
        internal KinCurveModelFactory(ICurveFilterModel filterModel, ICurveRelationships curveRelationships,
            VariableAndResponseInjectionProvider variableAndResponseInjectionProvider,
            RemoveRangesCurveSetModel removeRangesCurveSetModel,
            AffinityRangeSeriesSettingsModel affinityRangeSeriesSettings,
            IDespiker despiker,
            IConcentrationUnitProvider concentrationUnitProvider,
            IXyValuesBeforeDespikingProvider xyValuesBeforeDespikingProvider,
            ISubtractionInfoProvider subtractionInfoProvider)
        {
            _filterModel = filterModel;
            _curveRelationships = curveRelationships;
            _variableAndResponseInjectionProvider = variableAndResponseInjectionProvider;
            _removeRangesCurveSetModel = removeRangesCurveSetModel;
            _affinityRangeSeriesSettings = affinityRangeSeriesSettings;
            _despiker = despiker;
            _concentrationUnitProvider = concentrationUnitProvider;
            _xyValuesBeforeDespikingProvider = xyValuesBeforeDespikingProvider;
            SubtractionInfoProvider = subtractionInfoProvider;
        }

        /// <summary>
        /// Static and fully parameterised, so a curve model can be built without a factory
        /// instance; the instance methods just feed it their stored collaborators.
        /// </summary>
        internal static IKinCurveModel CreateCurve(
             ICurveModel curveModel,
             ICurveRelationships curveRelationships,
             AffinityRangeSeriesSettingsModel affinityRangeSeriesSettings,
             RemoveRangesCurveModel removeRangesCurveModel,
             VariableAndResponseInjectionProvider variableAndResponseInjectionProvider,
            KinCurveEntity entity,
            IDespiker despiker,
            IConcentrationUnitProvider concentrationUnitProvider,
            IXyValuesBeforeDespikingProvider xyValuesBeforeDespikingProvider,
            bool createXyValuesAndAffinityPoints,
            ISubtractionInfoProvider subtractionInfoProvider)
        {
            var model =
                new KinCurveModel(
                    curveModel,
                    curveRelationships,
                    affinityRangeSeriesSettings,
                    removeRangesCurveModel,
                    variableAndResponseInjectionProvider,
                    entity,
                    despiker,
                    concentrationUnitProvider,
                    xyValuesBeforeDespikingProvider,
                    subtractionInfoProvider);
            // When false, the model is returned without XY values or affinity points, which is how
            // blank curves are created.
            if (createXyValuesAndAffinityPoints)
            {
                model.CreateXyValuesAndAffinityPoints();
            }
            return model;
        }

        internal IKinCurveModel CreateSampleCurve(ICurveModel curve, KinCurveEntity kinCurveEntity)
        {
            var removeRangesCurveModel = _removeRangesCurveSetModel.GetCurveModel(curve.CurveKey);

            // The model wraps the filter model's curve for this key, not the passed curve object;
            // the argument only supplies the key. Sample curves always get XY values and affinity
            // points here, with no injection check.
            return CreateCurve(
                _filterModel.CurveFor(curve.CurveKey),
                _curveRelationships,
                _affinityRangeSeriesSettings,
                removeRangesCurveModel,
                _variableAndResponseInjectionProvider,
                kinCurveEntity,
                _despiker,
                _concentrationUnitProvider,
                _xyValuesBeforeDespikingProvider,
                true,
                SubtractionInfoProvider);
        }

        /// <summary>
        /// Same as the two-argument CreateSampleCurve except that XY values and affinity points are
        /// never created.
        /// </summary>
        internal IKinCurveModel CreateBlankCurve(ICurveModel curve, KinCurveEntity kinCurveEntity)
        {
            var removeRangesCurveModel = _removeRangesCurveSetModel.GetCurveModel(curve.CurveKey);

            return CreateCurve(
                _filterModel.CurveFor(curve.CurveKey),
                _curveRelationships,
                _affinityRangeSeriesSettings,
                removeRangesCurveModel,
                _variableAndResponseInjectionProvider,
                kinCurveEntity,
                _despiker,
                _concentrationUnitProvider,
                _xyValuesBeforeDespikingProvider,
                false,
                SubtractionInfoProvider);
        }

        /// <summary>
        /// The entity is taken from oldCollection by curve key, or defaults when no match exists;
        /// the result may be null if the curve is filtered out by the injection check.
        /// </summary>
        internal IKinCurveModel CreateSampleCurve(ICurveModel curve, List<KinCurveEntity> oldCollection, bool createXyValuesAndAffinityPoints)
        {
            var kinCurveEntity = GetKinCurveEntity(curve, oldCollection);
            return CreateSampleCurvePrivate(curve, _variableAndResponseInjectionProvider, kinCurveEntity, createXyValuesAndAffinityPoints);
        }

        /// <summary>
        /// Uses a fresh default entity and the caller's injection provider instead of the factory's
        /// own, and never creates XY values.
        /// </summary>
        internal IKinCurveModel CreateSampleCurveForTest(ICurveModel curve, VariableAndResponseInjectionProvider variableAndResponseInjectionProvider)
        {
            var kinCurveEntity = KinCurveModel.CreateDefaultEntity(curve.CurveKey);
            return CreateSampleCurvePrivate(curve, variableAndResponseInjectionProvider, kinCurveEntity, false);
        }

        private IKinCurveModel CreateSampleCurvePrivate(ICurveModel curve, VariableAndResponseInjectionProvider variableAndResponseInjectionProvider, KinCurveEntity kinCurveEntity, bool createXyValuesAndAffinityPoints)
        {
            // Returns null when the response injection is a zero-concentration injection
            // (sub-injection A preferred) or has zero B sub-injections; for example, a curve whose
            // response injection has no Injection_B part yields no model. Callers must handle the
            // null.
            if (variableAndResponseInjectionProvider.ResponseInjection(curve.Injections).IsConcentrationZeroInjectFromTypePatternPreferSubInjectionA() ||
                variableAndResponseInjectionProvider.ResponseInjection(curve.Injections).SubInjectionCount(SubInjectionFilter.Injection_B) == 0)
            {
                return null;
            }

            var removeRangesCurveModel = _removeRangesCurveSetModel.GetCurveModel(curve.CurveKey);

            // The provider parameter, not the field, reaches the model, so a provider passed by
            // the test path is used throughout.
            return CreateCurve(
                _filterModel.CurveFor(curve.CurveKey),
                _curveRelationships,
                _affinityRangeSeriesSettings,
                removeRangesCurveModel,
                variableAndResponseInjectionProvider,
                kinCurveEntity,
                _despiker,
                _concentrationUnitProvider,
                _xyValuesBeforeDespikingProvider,
                createXyValuesAndAffinityPoints,
                SubtractionInfoProvider);
        }

        /// <summary>
        /// Prefers an earlier saved entity for the same curve so its stored settings carry over;
        /// otherwise starts from defaults.
        /// </summary>
        private static KinCurveEntity GetKinCurveEntity(ICurveModel curve, IReadOnlyCollection<KinCurveEntity> oldCollection)
        {
            // A null or empty collection, or no entry whose CurveKey (wrapped in StringKey) equals
            // the curve's key, yields a new default entity.
            if (oldCollection == null || oldCollection.Any() == false || oldCollection.Any(s => new StringKey(s.CurveKey).Equals(curve.CurveKey)) == false)
            {
                return KinCurveModel.CreateDefaultEntity(curve.CurveKey);
            }
            // With duplicate keys the earliest matching entry wins.
            return oldCollection.FirstOrDefault(s => new StringKey(s.CurveKey).Equals(curve.CurveKey)) ??
                   KinCurveModel.CreateDefaultEntity(curve.CurveKey);
        }
    }
}
