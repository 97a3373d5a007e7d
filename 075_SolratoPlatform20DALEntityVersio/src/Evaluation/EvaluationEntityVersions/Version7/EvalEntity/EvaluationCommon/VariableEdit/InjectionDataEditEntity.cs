/*
 * One edited injection value. It holds every value slot side by side (nullable float, text,
 * integer), along with the edit type, a numeric flag, a user variable index and a variable name.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version7.EvalEntity.EvaluationCommon.VariableEdit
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
