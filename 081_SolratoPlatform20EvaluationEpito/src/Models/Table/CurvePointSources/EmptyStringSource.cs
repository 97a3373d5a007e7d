/*
 * Supplies a text cell that is the empty string for every curve and reports itself as non-numeric;
 * the entity creator maps this type to the heat map None column type.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurvePointSource;

namespace Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models.Table.CurvePointSources
{
    public class EmptyStringSource : ICurvePointSource
    {
        public bool IsNumeric => false;
        public ValueFormatType ValueFormatType => ValueFormatType.Text;
        public object ValueFor(ICurveModel curve)
        {
            return "";
        }
    }
}
