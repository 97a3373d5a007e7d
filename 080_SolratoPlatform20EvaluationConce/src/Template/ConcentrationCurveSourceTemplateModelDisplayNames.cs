/*
 * Produces display text for a curve source in a template: concentration column sources are mapped
 * to their source type and given the concentration table's minor column heading, with the slope
 * flag passed through. Every other source is left to the base class.
 */
using Solrato.Platform20.Evaluation.ConcentrationBusiness.Template;
using Solrato.Platform20.Evaluation.ConcentrationPresentation.ViewModels.Table;
using Solrato.Platform20.Evaluation.EvaluationManagement.Table.Template;
using Solrato.Platform20.Evaluation.EvaluationManagement.Table.ViewModels;

namespace Solrato.Platform20.Evaluation.ConcentrationPresentation.ViewModels.Template
{
    public class ConcentrationCurveSourceTemplateModelDisplayNames : CurveSourceTemplateModelDisplayNames
    {
        public override string ToDisplayString(CurveSourceTemplateModel column, bool isSlope)
        {
            switch (column)
            {
                case ConcentrationColumnSourceTemplateModel concentrationColumnSource:
                {
                    return ConcentrationColumnDisplayNames.FindConcentrationMinorColumnHeading(ConcentrationCurveSourceTemplateMapper.MapToSourceType(concentrationColumnSource.ColumnType), false, isSlope);
                }
                // Non-concentration sources fall here, and so does a null column, because a type
                // pattern never matches null.
                default:
                    return base.ToDisplayString(column, isSlope);
            }
        }

    }
}
