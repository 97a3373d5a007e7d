/*
 * One edited injection variable value. It has separate slots for a nullable float, a text value
 * and an integer, alongside an edit type, a numeric flag, and the variable's index and name.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version10.EvalEntity.EvaluationCommon.VariableEdit
{
    public class InjectionDataEditEntity
    {
        public VariableEditType VariableEditType { get; set; }
        public bool IsNumeric { get; set; }
        public float? NumericValue { get; set; }
        public string TextValue { get; set; }
        public int IntegerValue { get; set; }
        public int UserVariableIndex { get; set; }
        public string VariableName { get; set; }
    }
}
