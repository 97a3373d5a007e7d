/*
 * Wraps a stored custom expression entity so its parameters can be fitted to one or more curves
 * and the fitted expression evaluated at new x values. Fit takes a fresh expression from the
 * subclass and checks there are enough x points. It then passes the parameters and curves to the
 * BelbeZo fit model, iterates it to completion and copies values, standard errors and covariances
 * back into the entity. Calculate checks its input and leaves the formula itself to the subclass.
 * Success or failure is recorded in the entity's Message, which Message and Chi2 read back.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using Solrato.BelbeZo;
using Solrato.BelbeZo.ModelFit;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.Expressions;
using Expression = Solrato.BelbeZo.ModelFit.Expression;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.Expressions
{
    public abstract class CustomExpressionModel
    {
        private readonly CustomExpressionEntity _customExpressionEntity;

        private ExpressionEntity ExpressionEntity => _customExpressionEntity.Expression;

        /// <summary>
        /// Builds new models from the current entity's parameters on every read, so they reflect
        /// whatever Fit last stored.
        /// </summary>
        private IEnumerable<ExpressionParameterModel> Parameters =>
            ExpressionEntity.Parameters.Select(p => new ExpressionParameterModel(p)).ToArray();

        public double Chi2 => ExpressionEntity.Chi2;

        public ExpressionMessage Message => ExpressionEntity.Message.MapByName<ExpressionMessage>();

        protected CustomExpressionModel(CustomExpressionEntity customExpressionEntity)
        {
            _customExpressionEntity = customExpressionEntity;
        }

        /// <summary>
        /// Called by Fit with the number of curves; the result replaces the stored expression
        /// before any fitting starts.
        /// </summary>
        protected abstract ExpressionEntity CreateExpressionEntity(int curveCount);

        public double[] Calculate(int curveIndex, double[] xValues)
        {
            // The highest CurveIndex among the stored parameters bounds curveIndex, and an
            // expression with no parameters rejects every index.
            if (!ExpressionEntity.Parameters.Any() || 
                curveIndex < 0 || 
                curveIndex > ExpressionEntity.Parameters.Max(p => p.CurveIndex))
            {
                throw new ArgumentOutOfRangeException(nameof(curveIndex));
            }

            CustomExpressionValidator.ValidateValues(xValues);

            return Calculate(ExpressionEntity.Parameters, curveIndex, xValues);
        }

        protected abstract double[] Calculate(
            IReadOnlyCollection<ExpressionParameterEntity> parameters,
            int curveIndex,
            IReadOnlyList<double> xValues);

        public bool Fit(IReadOnlyList<CustomExpressionCurveData> curves)
        {
            // The expression is replaced before the point check, so a fit that returns false
            // leaves the new, unfitted entity and its failure Message in place.
            ExpressionEntity expressionEntity = CreateExpressionEntity(curves.Count);
            _customExpressionEntity.Expression = expressionEntity;

            IReadOnlyCollection<ExpressionParameterEntity> parameters = expressionEntity.Parameters;

            // All curves' x values are merged and sorted; the total count is checked against the
            // parameter count, and the first and last values later become the bounds.
            double[] sortedXValues = curves
                .SelectMany(v => v.XValuesSorted)
                .OrderBy(x => x)
                .ToArray();

            // Curve 0's parameters serve as the template: local ones count once per curve and
            // global ones once, so 2 local and 1 global over 3 curves need at least 7 points.
            if (!ValidatePointCount(sortedXValues, CalculateParameterCount(ParametersForOneCurve(parameters), curves.Count)))
            {
                return false;
            }

            using (Expression fit = new Expression(expressionEntity.Expression, expressionEntity.Variable))
            {
                AddParameters(fit, parameters);
                AddCurves(fit, curves, parameters);

                int noIterations = 0;

                fit.BeginFit();

                try
                {
                    // The loop runs until DoIteration returns true, and DoIteration updates the
                    // iteration count; Thread.Yield lets other threads run between iterations.
                    while (!fit.DoIteration(ref noIterations))
                    {
                        Thread.Yield();
                    }
                }
                catch (BelbeZoException)
                {
                    // A library error is stored on the entity and reported as false, and EndFit
                    // still runs in the finally block.
                    expressionEntity.Message = ExpressionMessageDal.CalculationError;

                    return false;
                }
                finally
                {
                    fit.EndFit();
                }

                foreach (ExpressionParameterEntity parameter in parameters)
                {
                    // Each parameter is matched by name within its own curve's results; Single
                    // throws if the name is missing or repeated.
                    FitCurveParameter fitParameter = fit[parameter.CurveIndex].Single(p =>
                        string.Equals(p.Name, parameter.Name));

                    parameter.Value = fitParameter.Value;
                    parameter.StandardError = fitParameter.StandardError;
                    parameter.CovariancesByCurve = ConvertCovariancesByCurve(fitParameter.CovariancesByCurve);
                }

                expressionEntity.Chi2 = fit.Chi2;
                expressionEntity.NoIterations = noIterations;
            }

            expressionEntity.Bounds.XMin = sortedXValues.First();
            expressionEntity.Bounds.XMax = sortedXValues.Last();

            expressionEntity.Message = ExpressionMessageDal.FitSuccessful;

            return true;
        }

        public ExpressionParameterModel GetParameter(int curveIndex, string name)
        {
            return Parameters.Single(p => object.Equals(p.CurveIndex, curveIndex) && string.Equals(p.Name, name));
        }

        private static void AddParameters(
            ModelBase fit, IEnumerable<ExpressionParameterEntity> parameters)
        {
            // Only curve 0's parameters are registered with the model, with their fit type and
            // positivity; the start values for each curve are added in AddCurves.
            foreach (ExpressionParameterEntity parameter in ParametersForOneCurve(parameters))
            {
                fit.AddParameter(parameter.Name, ExpressionEnumConverter.ConvertToParameterFit(parameter.Fit), 
                    parameter.Positive);
            }
        }

        private static IReadOnlyCollection<ExpressionParameterEntity> ParametersForOneCurve(
            IEnumerable<ExpressionParameterEntity> parameters)
        {
            return parameters.Where(p => p.CurveIndex == 0).ToList();
        }

        private static void AddCurves(
            ModelBase fit,
            IEnumerable<CustomExpressionCurveData> curves,
            IReadOnlyCollection<ExpressionParameterEntity> parameters)
        {
            // Curves are numbered by their position in the list, and that number selects the
            // parameters whose CurveIndex matches it.
            foreach (var curveWithIndex in curves.Select((c, i) => new {Curve = c, CurveIndex = i}))
            {
                double[] xValuesForCurve = curveWithIndex.Curve.XValuesSorted.ToArray();
                double[] yValuesForCurve = curveWithIndex.Curve.YValuesSorted.ToArray();
                Solrato.BelbeZo.ModelFit.FitCurve fitCurve = new Solrato.BelbeZo.ModelFit.FitCurve(
                    xValuesForCurve, yValuesForCurve);

                foreach (ExpressionParameterEntity parameter in 
                    parameters.Where(p => object.Equals(p.CurveIndex, curveWithIndex.CurveIndex)))
                {
                    double startValue;

                    // A start value that parses as an invariant-culture number is used as is;
                    // otherwise CurveMath evaluates the text against this curve's sorted points.
                    // The resolved value is written back to the entity.
                    if (!double.TryParse(parameter.StartValueExpression, NumberStyles.Float,
                        CultureInfo.InvariantCulture, out startValue))
                    {
                        startValue = CurveMath.CurveCalcChar(parameter.StartValueExpression,
                            xValuesForCurve, yValuesForCurve);
                    }

                    fitCurve.AddParameter(parameter.Name, startValue);
                    parameter.StartValue = startValue;
                }

                fit.AddCurve(fitCurve);
            }
        }

        private static int CalculateParameterCount(IReadOnlyCollection<ExpressionParameterEntity> parameters,
            int curveCount)
        {
            // FitLocal parameters are counted once per curve and FitGlobal ones once; other fit
            // types add nothing.
            return parameters.Count(p => p.Fit == ParameterFitTypeDal.FitLocal) * curveCount +
                   parameters.Count(p => p.Fit == ParameterFitTypeDal.FitGlobal);
        }

        private bool ValidatePointCount(IReadOnlyList<double> sortedXValues, int parameterCount)
        {
            if (sortedXValues.Count >= parameterCount) return true;

            ExpressionEntity.Message = ExpressionMessageDal.TooFewUniqueValues;

            return false;
        }

        private static ExpressionParameterNameValuePairEntity[][] ConvertCovariancesByCurve(
            IEnumerable<ParameterNameValuePair[]> covariancesByCurve)
        {
            // Copies each curve's covariance list into entity pairs, keeping the order of curves
            // and of pairs.
            return covariancesByCurve.Select(c =>
                c.Select(p => new ExpressionParameterNameValuePairEntity
                {
                    Name = p.Name,
                    Value = p.Value
                }).ToArray()).ToArray();
        }
    }
}
