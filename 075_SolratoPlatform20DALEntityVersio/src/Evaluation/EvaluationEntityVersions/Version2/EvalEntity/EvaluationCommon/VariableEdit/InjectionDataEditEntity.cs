/*
 * One edited injection value. VariableEditType gives the kind of edit; there are separate slots
 * for a nullable numeric value, a text value and an integer value, along with the variable's index
 * and name.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.EvaluationCommon.VariableEdit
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
