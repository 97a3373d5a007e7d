/*
 * Template for a general variable source, holding only a GeneralVariableType that the mapper
 * converts to and from GeneralVariableTypeDal.
 */
using Common = Solrato.Platform20.Evaluation.EvaluationManagement.Common;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.Table.Template
{
    public class GeneralVariableSourceTemplateModel : CurveSourceTemplateModel
    {
        public Common.GeneralVariableType VariableType { get; set; }
    }
}
