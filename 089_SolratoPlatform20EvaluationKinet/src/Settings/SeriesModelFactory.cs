/*
 * Captures every shared service and model a SeriesModel needs, so that each series entity can be
 * turned into a SeriesModel with one call. Create forwards all stored dependencies together with
 * the given entity to SeriesModel.Create. As a result, every model built by one factory instance
 * shares the same filter, remove-ranges, blank-subtraction, quality-control and other instances.
 */
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.KineticsAffinity.Settings;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveFilter.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveRelationships;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationManagement.RemoveRanges.Models;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.BlankSubtraction;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Interfaces;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings
{
    /// <summary>
    /// Holds no per-series state, so one instance can produce models for any number of series
    /// entities.
    /// </summary>
    public class SeriesModelFactory
    {
        /// <summary>
        /// All fields are readonly and set only in the constructor, so every series created by this
        /// factory receives the same instances.
        /// </summary>
        private readonly ISeriesRunMetadataProvider _runMetadataProvider;
        private readonly CurveFilterModel _curveFilterModel;
        private readonly RemoveRangesCurveSetModel _removeRangesCurveSetModel;
        private readonly KineticsAffinityBlankSubtractionModel _blankSubtractionModel;
        private readonly AffinityRangeAllSeriesSettingsModel _affinityRangeAllSeriesSettingsModel;
        private readonly IQualityControlSettings _qualityControlSettings;
        private readonly IDespiker _despiker;
        private readonly ICurveTooltipInjectionDataProvider _curveTooltipInjectionDataProvider;
        private readonly VariableAndResponseInjectionProvider _variableAndResponseInjectionProvider;
        private readonly IReferenceCurveProvider _referenceCurveProvider;
        private readonly IKdFittedRmaxDividedByKdConstantRmaxCalculator _kdFittedRmaxDividedByKdConstantRmaxCalculator;
        private readonly IVisibleClassificationsModifier _visibleClassificationsModifier;

        /// <summary>
        /// Stores each argument as given, with no null checks; a null is passed on to
        /// SeriesModel.Create unchanged.
        /// </summary>
        public SeriesModelFactory(ISeriesRunMetadataProvider runMetadataProvider, CurveFilterModel curveFilterModel, RemoveRangesCurveSetModel removeRangesCurveSetModel, KineticsAffinityBlankSubtractionModel blankSubtractionModel, AffinityRangeAllSeriesSettingsModel affinityRangeAllSeriesSettingsModel, IQualityControlSettings qualityControlSettings, IDespiker despiker, ICurveTooltipInjectionDataProvider curveTooltipInjectionDataProvider, VariableAndResponseInjectionProvider variableAndResponseInjectionProvider, IReferenceCurveProvider referenceCurveProvider, IKdFittedRmaxDividedByKdConstantRmaxCalculator kdFittedRmaxDividedByKdConstantRmaxCalculator, IVisibleClassificationsModifier visibleClassificationsModifier)
        {
            _runMetadataProvider = runMetadataProvider;
            _curveFilterModel = curveFilterModel;
            _removeRangesCurveSetModel = removeRangesCurveSetModel;
            _blankSubtractionModel = blankSubtractionModel;
            _affinityRangeAllSeriesSettingsModel = affinityRangeAllSeriesSettingsModel;
            _qualityControlSettings = qualityControlSettings;
            _despiker = despiker;
            _curveTooltipInjectionDataProvider = curveTooltipInjectionDataProvider;
            _variableAndResponseInjectionProvider = variableAndResponseInjectionProvider;
            _referenceCurveProvider = referenceCurveProvider;
            _kdFittedRmaxDividedByKdConstantRmaxCalculator = kdFittedRmaxDividedByKdConstantRmaxCalculator;
            _visibleClassificationsModifier = visibleClassificationsModifier;
        }

        /// <summary>
        /// The arguments are positional, with the entity placed between the injection provider and
        /// the reference curve provider. A new dependency has to be stored in a field and inserted
        /// at the matching position of this call.
        /// </summary>
        public SeriesModel Create(SeriesEntity seriesEntity)
        {
            return SeriesModel.Create(_runMetadataProvider, _curveFilterModel, _removeRangesCurveSetModel, _blankSubtractionModel, _affinityRangeAllSeriesSettingsModel, _qualityControlSettings, _despiker, _curveTooltipInjectionDataProvider, _variableAndResponseInjectionProvider, seriesEntity, _referenceCurveProvider, _kdFittedRmaxDividedByKdConstantRmaxCalculator, _visibleClassificationsModifier);
        }
    }
}
