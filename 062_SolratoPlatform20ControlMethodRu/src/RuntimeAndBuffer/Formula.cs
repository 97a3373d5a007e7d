/*
 * Holds one named formula line that is either fixed as a constant when it is built or re-evaluated
 * on each Calculate. The constructor first tries a plain invariant-culture number, then a trial
 * evaluation. If that trial touches GetState or SetState, which is detected through the
 * EstimationContext IsStateUsed flag, the formula stays non-constant. Calculate logs evaluation
 * errors and returns zero, so callers such as CommandFormulas receive a usable number instead of
 * an error token.
 */
using Solrato.Platform20.Common.Expressions;
using Solrato.Platform20.Common.Logging;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;

namespace Solrato.Platform20.Control.MethodRun.RuntimeAndBuffer
{
    /// <summary>
    /// A formula that evaluates to a number during command parsing and during execution
    /// based on actual execution data (e.g. temperature changes). 
    /// </summary>
    internal class Formula : ICloneable
    {
        private readonly double _value;

        public string Name { get; }

        public bool IsConstant { get; }
        public double ConstantValue { get { return _value; } }

        public string FormulaText { get; }


        public Formula(string name, double constantValue)
        {
            Name = name;
            FormulaText = constantValue.ToString(NumberFormatInfo.InvariantInfo);

            _value = constantValue;
            IsConstant = true;
        }

        public Formula(string name, string formulaText, ExpressionEvaluator ev)
        {
            Name = name;
            FormulaText = formulaText;

            var estimationContext = ev.Context as EstimationContext;
            if (estimationContext != null)
            {
                // The flag is cleared first so that only state access during this formula's own
                // trial evaluation is seen.
                estimationContext.IsStateUsed = false;
            }

            // Text such as "12.5" becomes a constant immediately. Any other text is left to the
            // evaluator, and a false result from TryEvaluateNumber leaves the formula
            // non-constant.
            if (Double.TryParse(formulaText, NumberStyles.Float, NumberFormatInfo.InvariantInfo, out _value))
            {
                IsConstant = true;
            }
            else
            {
                IsConstant = ev.TryEvaluateNumber(FormulaText, out _value);

                // A formula that reads or writes state has to be recomputed on every run, even
                // when its trial evaluation produced a number.
                if (estimationContext?.IsStateUsed == true)
                {
                    IsConstant = false;
                }
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public Token EvaluateFormula(ExpressionEvaluator ev)
        {
            // Exceptions thrown during evaluation are wrapped in an error token, so both the
            // parse-time check and Calculate only need to test IsError.
            try
            {
                return ev.Evaluate(FormulaText);
            }
            catch (Exception ex) 
            {
                return new Token(ex);
            }
        }

        public Token Calculate(ExpressionEvaluator ev, ILogger logger)
        {
            Token formulaResult;

            if (IsConstant)
            {
                formulaResult = new Token(_value);
            }
            else
            {
                formulaResult = EvaluateFormula( ev);
                if (formulaResult.IsError())
                {
                    if (logger.IsErrorEnabled)
                    {
                        logger.Error(String.Format(CultureInfo.InvariantCulture,
                                "**Error evaluating: {0}={1}", Name, FormulaText));
                        logger.Error(String.Format(CultureInfo.InvariantCulture, "**{0}", formulaResult.ExceptionMessage));
                        logger.Error(String.Format(CultureInfo.InvariantCulture, "**{0}",
                            formulaResult.MarkPositionInExpression(FormulaText)));
                    }

                    // Zero is substituted so that later formulas, and the value mapped into
                    // Estimates, still see a number for this name.
                    formulaResult = new Token(0);
                }
            }

            if (logger.IsDebugEnabled)
            {
                object resultObj = formulaResult;
                if (formulaResult.IsNumber())
                {
                    resultObj = formulaResult.GetNumber(NumberFormatInfo.InvariantInfo);
                }

                logger.Debug(
                    String.Format(CultureInfo.InvariantCulture, " {0}={1}  : {2}", Name,
                        resultObj, FormulaText));
            }

            return formulaResult;   
        }

        /// <summary>
        /// A shallow copy is enough because every field is a double, bool or string that is set
        /// only at construction.
        /// </summary>
        public Formula Clone()
        {
            return (Formula)MemberwiseClone();
        }

        object ICloneable.Clone()
        {
            return Clone();
        }
    }
}
