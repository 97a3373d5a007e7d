/*
 * Extends the shared curve source display names. Epitope binning column sources and epitope
 * binning heat map column sources are shown by mapping their column type to a source type and
 * looking up that type's column heading. Any other column falls back to the base class.
 */
using System;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Template;
using Solrato.Platform20.Evaluation.EpitopeBinningPresentation.ViewModel.Table;
using Solrato.Platform20.Evaluation.EvaluationManagement.Table.Template;
using Solrato.Platform20.Evaluation.EvaluationManagement.Table.ViewModels;

namespace Solrato.Platform20.Evaluation.EpitopeBinningPresentation.ViewModel.Template
{
    public class EpitopeBinningCurveSourceTemplateModelDisplayNames : CurveSourceTemplateModelDisplayNames
    {
        /// <summary>
        /// isSlope is only forwarded to the base class; both epitope binning cases ignore it.
        /// </summary>
        public override String ToDisplayString(CurveSourceTemplateModel column, Boolean isSlope)
        {
            switch (column)
            {
                case EpitopeBinningColumnSourceTemplateModel epitopeBinningMinorColumnSource:
                    return EpitopeBinningColumnDisplayNames.FindEpitopeBinningMinorColumnHeading
                        (EpitopeBinningCurveSourceTemplateMapper.MapToSourceType(epitopeBinningMinorColumnSource.ColumnType));
                case EpitopeBinningHeatMapColumnSourceTemplateModel epitopeBinningMinorColumnSource:
                    return EpitopeBinningColumnDisplayNames.FindEpitopeBinningMinorColumnHeading
                        (EpitopeBinningCurveSourceTemplateMapper.MapToSourceType(epitopeBinningMinorColumnSource.ColumnType));
                default:
                    return base.ToDisplayString(column, isSlope);
            }
        }
    }
}
