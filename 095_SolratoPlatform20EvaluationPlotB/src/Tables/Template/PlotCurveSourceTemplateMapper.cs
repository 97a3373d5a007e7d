/*
 * Converts curve source templates between stored entities and models for three plot-specific
 * kinds: boundary values, current X value and normalized curve analysis. Any other kind is handed
 * to the base mapper. The two directions mirror each other. The analysis kind recurses into its
 * nested CurrentSource, so a nested source of any supported kind is mapped with it. Boundary
 * column types are converted between the DAL and model enums with MapByName.
 */
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Plot.CurvePointSource;
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.EvaluationManagement.Table.Template;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.Table;

namespace Solrato.Platform20.Evaluation.PlotBusiness.Models.Tables.Template
{
    public class BoundaryValueSourceTemplateModel : CurveSourceTemplateModel
    {
        /// <summary>
        /// Converted with MapByName to and from BoundaryColumnTypeDal when mapping.
        /// </summary>
        public BoundaryColumnType BoundaryColumnType { get; set; }

    }

    public class CurrentXValueColumnTemplateModel : CurveSourceTemplateModel
    {
    }

    public class CurveAnalysisTemplateModel : CurveSourceTemplateModel
    {
        /// <summary>
        /// Wrapped source, mapped recursively in both directions; a null value maps back to null.
        /// </summary>
        public CurveSourceTemplateModel CurrentSource { get; set; }
    }

    internal class PlotCurveSourceTemplateMapper : CurveSourceTemplateMapper
    {
        public override CurveSourceTemplateModel MapToModel(CurveSourceEntity entity)
        {
            // Unlike MapToEntity there is no null case here, so a null entity falls through to the
            // base mapper.
            switch (entity)
            {
                case BoundaryValuesSourceEntity boundaryValuesSourceEntity:
                    return new BoundaryValueSourceTemplateModel
                    {
                        BoundaryColumnType = boundaryValuesSourceEntity.BoundaryColumnType.MapByName<BoundaryColumnType>()
                    };
                case CurrentXValueSourceEntity _:
                    return new CurrentXValueColumnTemplateModel();
                case NormalizedCurveAnalysisSourceEntity normalizedCurveAnalysisSourceEntity:
                    // Recursion lets the wrapped source be any kind either this mapper or the base
                    // mapper handles.
                    return new CurveAnalysisTemplateModel { CurrentSource = MapToModel(normalizedCurveAnalysisSourceEntity.CurrentSource) };
                default:
                    return base.MapToModel(entity);
            }
        }

        public override CurveSourceEntity MapToEntity(CurveSourceTemplateModel model)
        {
            switch (model)
            {
                // Lets the recursive call for an analysis model without a CurrentSource return
                // null.
                case null:
                    return null;
                case BoundaryValueSourceTemplateModel boundaryValueSourceTemplateModel:
                    return new BoundaryValuesSourceEntity
                    {
                        BoundaryColumnType = boundaryValueSourceTemplateModel.BoundaryColumnType.MapByName<BoundaryColumnTypeDal>()
                    };
                case CurrentXValueColumnTemplateModel _:
                    return new CurrentXValueSourceEntity();
                case CurveAnalysisTemplateModel analysisTemplateModel:
                    return new NormalizedCurveAnalysisSourceEntity { CurrentSource = MapToEntity(analysisTemplateModel.CurrentSource) };
                default:
                    return base.MapToEntity(model);
            }
        }
    }
}
