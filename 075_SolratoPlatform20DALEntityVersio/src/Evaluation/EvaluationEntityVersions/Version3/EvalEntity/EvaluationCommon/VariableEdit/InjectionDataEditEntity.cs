/*
 * One edited injection value, with its VariableEditType, variable name and user variable index. It
 * has separate slots for a nullable numeric value, a text value and an integer value.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.VariableEdit
{
    public class InjectionDataEditEntity
    {
        public VariableEditType VariableEditType { get; set; }
        public float? NumericValue { get; set; }
        public string TextValue { get; set; }
        public int IntegerValue { get; set; }
        public int UserVariableIndex { get; set; }
        public string VariableName { get; set; }
    }
}
