/*
 * One named expression parameter: its value, fit type and positivity flag, a start value held both
 * as expression text and as a number, a standard error and a description.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.Expressions
{
    public class ExpressionParameterEntity
    {
        public string Name { get; set; }
        public double Value { get; set; }
        public ParameterFitTypeDal Fit { get; set; }
        public bool Positive { get; set; }
        public string StartValueExpression { get; set; }
        public double StartValue { get; set; }
        public double StandardError { get; set; }
        public string Description { get; set; }
    }
}
