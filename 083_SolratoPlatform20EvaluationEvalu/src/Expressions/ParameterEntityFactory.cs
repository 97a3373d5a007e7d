/*
 * Creates expression parameter entities and looks up a parameter's value by curve index and name.
 * A new parameter holds NaN as its start value, value and standard error, and an empty
 * description, so it carries no number until a fit fills these in.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.Expressions;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.Expressions
{
    internal static class ParameterEntityFactory
    {
        public static ExpressionParameterEntity CreateParameterEntity(
            int curveIndex,
            string name,
            ParameterFitTypeDal fit,
            bool positive,
            string startValueExpression)
        {
            return new ExpressionParameterEntity
            {
                CurveIndex = curveIndex,
                Name = name,
                Fit = fit,
                Positive = positive,
                StartValueExpression = startValueExpression,
                StartValue = double.NaN,
                Value = double.NaN,
                StandardError = double.NaN,
                Description = string.Empty
            };
        }

        public static double GetParameterValue(IEnumerable<ExpressionParameterEntity> parameters, int curveIndex, string name)
        {
            return GetParameter(parameters, curveIndex, name).Value;
        }

        private static ExpressionParameterEntity GetParameter(
            IEnumerable<ExpressionParameterEntity> parameters,
            int curveIndex,
            string name)
        {
            // Single throws if no parameter or more than one matches the curve index and name, so
            // a duplicate pair anywhere in the list makes the lookup fail.
            return parameters.Single(p => object.Equals(p.CurveIndex, curveIndex) && string.Equals(p.Name, name));
        }
    }
}
