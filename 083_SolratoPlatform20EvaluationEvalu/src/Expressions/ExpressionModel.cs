/*
 * Wraps a fitted curve expression together with its stored entity, so callers can fit data,
 * evaluate y for x, and solve for x from y, while the entity keeps the outcome message and the x
 * range. Fit calls the subclass Reset first. It then checks a sorted copy of x for enough distinct
 * values and fits on the caller's arrays. After that it records the bounds, lets the subclass copy
 * results through UpdateEntity, and writes a message. Subclasses supply the required parameter
 * count and the matching message through the constructor. Calculate turns library errors into NaN
 * results instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.BelbeZo;
using Solrato.BelbeZo.Expressions;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.Expressions;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.Expressions
{
    public abstract class ExpressionModel : IExpressionModel
    {
        /// <summary>
        /// Shared with the subclass entity; Fit writes Message and Bounds into it on every call,
        /// whether the fit succeeds or fails.
        /// </summary>
        private readonly ExpressionBaseEntity _expressionBaseEntity;
        /// <summary>
        /// Minimum number of distinct x values a fit needs; also compared with the point count to
        /// tell UpdateEntity when the fit is exact.
        /// </summary>
        private readonly int _parameterCount;
        private readonly ExpressionMessage _parameterCountMessage;

        public ExpressionMessage Message
        {
            get { return EnumConverter.MapByName<ExpressionMessage>(_expressionBaseEntity.Message); }
        }

        public double? XMin
        {
            // Null when the entity holds no bounds; Fit sets them to the smallest and largest x of
            // the last successful fit.
            get { return _expressionBaseEntity.Bounds?.XMin; }
        }

        public double? XMax
        {
            get { return _expressionBaseEntity.Bounds?.XMax; }
        }

        /// <summary>
        /// Settable because each subclass Reset swaps in a new expression, so always read it here
        /// rather than caching it.
        /// </summary>
        protected ExpressionBase Expression { get; set; }

        protected ExpressionModel(ExpressionBase expression, ExpressionBaseEntity expressionBaseEntity, int parameterCount, ExpressionMessage parameterCountMessage)
        {
            Expression = expression;
            _expressionBaseEntity = expressionBaseEntity;
            _parameterCount = parameterCount;
            _parameterCountMessage = parameterCountMessage;
        }

        /// <summary>
        /// Either library exception yields an array of NaN with one entry per input x, so callers
        /// still get a result of the expected length.
        /// </summary>
        public double[] Calculate(double[] xArray)
        {
            try
            {
                return Expression.Calculate(xArray);
            }
            catch (BelbeZoException)
            {
                return CreateNaNArray(xArray);
            }
            catch (BMath3Exception)
            {
                return CreateNaNArray(xArray);
            }
        }

        private static double[] CreateNaNArray(IReadOnlyCollection<double> xArray)
        {
            return Enumerable.Repeat(Double.NaN, xArray.Count).ToArray();
        }

        /// <summary>
        /// The library fills x through the ref argument; the value is returned only when it reports
        /// success, otherwise null.
        /// </summary>
        public double? EstimateX(double y, double xStart, double xEnd)
        {
            double x = 0;

            return Expression.EstimateX(y, xStart, xEnd, ref x)
                ? x
                : null;
        }

        public bool Fit(double[] xArray, double[] yArray)
        {
            // Reset runs before validation, so a rejected or failed fit leaves fresh defaults
            // rather than results from an earlier fit.
            Reset();

            // The sorted copy is used only for validation and bounds; Expression.Fit gets the
            // original arrays so each x stays paired with its y.
            double[] sortedXArray = xArray.OrderBy(v => v).ToArray();
            if (!ValidatePointCount(sortedXArray))
            {
                _expressionBaseEntity.Message = EnumConverter.MapByName<ExpressionMessageDal>(_parameterCountMessage);

                return false;
            }

            try
            {
                Expression.Fit(xArray, yArray);

                UpdateBounds(sortedXArray);

                // Boxed ints compare by value here, so the flag is true when, for example, exactly
                // 3 points were fitted with 3 parameters.
                UpdateEntity(object.Equals(sortedXArray.Length, _parameterCount));

                _expressionBaseEntity.Message = ExpressionMessageDal.FitSuccessful;

                return true;
            }
            catch (BelbeZoException)
            {
                _expressionBaseEntity.Message = ExpressionMessageDal.CalculationError;

                return false;
            }
        }

        protected double GetValue(string parameterName)
        {
            return Expression.GetParameter(parameterName).Value;
        }

        protected abstract void Reset();

        protected abstract void UpdateEntity(bool pointCountEqualsParameterCount);

        private void UpdateBounds(IReadOnlyList<double> sortedXArray)
        {
            _expressionBaseEntity.Bounds = new ExpressionBoundsEntity
            {
                XMin = sortedXArray[0],
                XMax = sortedXArray[sortedXArray.Count - 1],
            };
        }

        /// <summary>
        /// Counts distinct values in the sorted list, where a neighbour larger by more than
        /// Double.Epsilon starts a new value, and stops as soon as the count reaches
        /// _parameterCount. For a required count of 3 and x {1,1,2,5}: i=0 adds nothing, i=1 gives
        /// 2, i=2 gives 3, so it returns true.
        /// </summary>
        private bool ValidatePointCount(IReadOnlyList<double> sortedValues)
        {
            // Fewer points than parameters can never give enough distinct values; this also
            // rejects an empty array before UpdateBounds indexes it.
            if (sortedValues.Count < _parameterCount)
            {
                return false;
            }

            int valueCount = 1;
            for (int i = 0; i < sortedValues.Count - 1; i++)
            {
                if (sortedValues[i + 1] - sortedValues[i] > Double.Epsilon)
                {
                    valueCount++;
                }

                if (valueCount >= _parameterCount)
                {
                    return true;
                }
            }

            return false;
        }
    }
}
