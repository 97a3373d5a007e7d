/*
 * Looks up display texts for a curve point source: major and minor column headings, a heading
 * tooltip and a variable description, each returned as a string.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.CurvePointSource;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.Table
{
    public interface ICurvePointSourceDisplayNames
    {
        string FindMajorColumnHeading(ICurvePointSource pointSource);

        string FindMinorColumnHeading(ICurvePointSource pointSource);

        string FindColumnHeadingToolTip(ICurvePointSource pointSource);

        string FindVariableDescription(ICurvePointSource pointSource);
    }
}
