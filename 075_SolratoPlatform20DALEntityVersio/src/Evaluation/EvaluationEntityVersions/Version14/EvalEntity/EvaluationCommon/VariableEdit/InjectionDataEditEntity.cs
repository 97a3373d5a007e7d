/*
 * Holds one edited injection value, tagged with an edit type. It keeps an IsNumeric flag, a
 * nullable numeric value and a text value side by side, plus an integer value, a user variable
 * index and a variable name.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.VariableEdit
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
