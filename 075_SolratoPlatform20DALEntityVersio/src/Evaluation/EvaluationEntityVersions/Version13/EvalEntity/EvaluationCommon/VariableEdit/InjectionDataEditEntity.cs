/*
 * One edited value of an injection variable, with its edit type, user variable index and name. The
 * value can be held in numeric, text or integer form; IsNumeric flags numeric content, and
 * NumericValue is nullable so it can be left empty.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.VariableEdit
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
