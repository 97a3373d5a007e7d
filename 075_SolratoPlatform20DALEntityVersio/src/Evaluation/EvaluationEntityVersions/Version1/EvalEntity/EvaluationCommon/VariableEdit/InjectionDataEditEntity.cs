/*
 * One edited injection value, tagged with a VariableEditType and carried in separate nullable
 * float, text and integer slots, plus the index and name of the user variable it concerns.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version1.EvalEntity.EvaluationCommon.Enums;

 namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version1.EvalEntity.EvaluationCommon.VariableEdit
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
