/*
 * Converts curve point sources to and from their stored entity forms for the plot, in both
 * directions. Kinds specific to the plot are handled here; any other kind goes to
 * CommonCurvePointSourceEntityMapper.Default. Going to an entity keeps only identifying data.
 * Going back rebuilds a live source and wires it to settings and values taken from the data
 * provider. Normalized curve analysis sources wrap another source, so both directions call
 * themselves on the inner source.
 */
using System;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Plot;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Plot.BlsMachineLearning;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Plot.CurvePointSource;
using Solrato.Platform20.Evaluation.EvaluationManagement.ColumnCalculator.Models;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.Table;
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurvePointSource;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.BlsMachineLearning.Table;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.CurveAnalysis;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.PlotCurvePointSource;

namespace Solrato.Platform20.Evaluation.PlotBusiness.Models
{
    public class PlotCurvePointSourceEntityMapper : ICurvePointSourceEntityMapper
    {
        /// <summary>
        /// Supplies the live settings, axis values and callbacks that rebuilt sources need; only
        /// SourceFromEntity reads it.
        /// </summary>
        private readonly PlotCurvePointSourceDataProvider _dataProvider;

        public IFormulaPointSourceEntityMapper FormulaPointSourceEntityMapper { get; }

        public PlotCurvePointSourceEntityMapper(PlotCurvePointSourceDataProvider dataProvider)
        {
            _dataProvider = dataProvider;
            // The formula mapper is handed this mapper instance, and is created after
            // _dataProvider is set.
            FormulaPointSourceEntityMapper = new FormulaPointSourceEntityMapper(this);
        }

        /// <summary>
        /// The type patterns are tried from top to bottom and the first match wins; anything
        /// unmatched falls to the common mapper.
        /// </summary>
        public CurveSourceEntity EntityFromSource(ICurvePointSource curvePointSource)
        {
            switch (curvePointSource)
            {
                case BoundaryValuesSource boundaryValuesSource:
                    return new BoundaryValuesSourceEntity {BoundaryColumnType = boundaryValuesSource.BoundaryColumnType.MapByNameFast<BoundaryColumnTypeDal>()};
                case PlotFormulaPointSource formulaPointSource:
                    return FormulaPointSourceEntityMapper.CreateFormulaPointSourceEntity(formulaPointSource);
                case CurrentXValueCurvePointSource _:
                    return new CurrentXValueSourceEntity();
                case NormalizedCurveAnalysisSource normalizedHeightSource:
                    // The wrapped source is converted by the same method, so nested normalized
                    // sources become nested entities.
                    return new NormalizedCurveAnalysisSourceEntity {CurrentSource = EntityFromSource(normalizedHeightSource.SourceCalculationBasedOn)};
                case AdjustedReportPointSource adjustedReportPointSource:
                    // A source with no report point yields a null ReportPointKey, and the entity
                    // is always tagged AdjustedResponse.
                    return new ReportPointSourceEntity {ReportPointKey = adjustedReportPointSource.ReportPoint?.Entity, ResponseType = ResponseTypeDal.AdjustedResponse};
                case BlsMachineLearningSource blsMachineLearningSource:
                    return new BlsMachineLearningCurveSourceEntity {Type = blsMachineLearningSource.Type.MapByNameFast<BlsMachineLearningColumnTypeDal>()};
                default:
                    // Source kinds that are not specific to the plot are stored through the shared
                    // mapper.
                    return CommonCurvePointSourceEntityMapper.Default.EntityFromSource(curvePointSource);
            }
        }

        /// <summary>
        /// Reverses EntityFromSource, injecting the provider's current state into each rebuilt
        /// source instead of storing it in the entity.
        /// </summary>
        public ICurvePointSource SourceFromEntity(CurveSourceEntity entity)
        {
            switch (entity)
            {
                case BoundaryValuesSourceEntity boundaryValuesSourceEntity:
                    return new BoundaryValuesSource(boundaryValuesSourceEntity.BoundaryColumnType.MapByNameFast<BoundaryColumnType>(), _dataProvider.BoundariesSettings, _dataProvider.CurrentAxisValues);
                case FormulaPointSourceEntity formulaPointSource:
                    return new PlotFormulaPointSource(formulaPointSource, _dataProvider.AllCurvesCallback, FormulaPointSourceEntityMapper.CreateVariableTable(formulaPointSource.VariableTable), FormulaPointSourceEntityMapper.CreateSorter(formulaPointSource.SortOrder));
                case CurrentXValueSourceEntity _:
                    return new CurrentXValueCurvePointSource(_dataProvider.CurrentXAxisValues);
                case NormalizedCurveAnalysisSourceEntity normalizedCurveAnalysisSourceEntity:
                    // The inner source is rebuilt first and then wrapped with the curve analysis
                    // settings.
                    return new NormalizedCurveAnalysisSource(_dataProvider.CurveAnalysisSettingsModel, SourceFromEntity(normalizedCurveAnalysisSourceEntity.CurrentSource));
                case ReportPointSourceEntity reportPointSourceEntity:
                    // Only AdjustedResponse is rebuilt here; any other response type breaks out
                    // and is handed to the common mapper below.
                    switch (reportPointSourceEntity.ResponseType)
                    {
                        case ResponseTypeDal.AdjustedResponse:
                            return new AdjustedReportPointSource(new ReportPointDataModelKey(reportPointSourceEntity.ReportPointKey), _dataProvider.ReportPointAdjustmentModel);
                    }
                    break;
                case BlsMachineLearningCurveSourceEntity blsMachineLearningCurveSourceEntity:
                    return new BlsMachineLearningSource(_dataProvider.MachineLearningModel, blsMachineLearningCurveSourceEntity);
            }

            // Reached for entity types not matched above and for report point entities with a
            // response type other than adjusted.
            return CommonCurvePointSourceEntityMapper.Default.SourceFromEntity(entity);
        }
    }
}
