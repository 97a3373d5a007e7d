using System;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.Expressions;
using BelbeZo = Solrato.BelbeZo;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.Expressions
{
    public static class ExpressionEnumConverter
    {
        /// <summary>
        /// Default has no counterpart in the math engine's ParameterFitType and throws here,
        /// although the four-parameter factory creates Default parameters.
        /// </summary>
        public static BelbeZo.Expressions.ParameterFitType ConvertToParameterFitType(ParameterFitTypeDal value)
        {
            switch (value)
            {
                case ParameterFitTypeDal.Adapt:
                    return BelbeZo.Expressions.ParameterFitType.Adapt;

                case ParameterFitTypeDal.Fix:
                    return BelbeZo.Expressions.ParameterFitType.Fix;

                default:
                    throw new ArgumentException("Invalid argument.", nameof(value));
            }
        }

        public static ParameterFitTypeDal ConvertToParameterFitTypeDal(BelbeZo.Expressions.ParameterFitType value)
        {
            switch (value)
            {
                case BelbeZo.Expressions.ParameterFitType.Adapt:
                    return ParameterFitTypeDal.Adapt;

                case BelbeZo.Expressions.ParameterFitType.Fix:
                    return ParameterFitTypeDal.Fix;

                default:
                    throw new ArgumentException("Invalid argument.", nameof(value));
            }
        }

        /// <summary>
        /// Unlike ConvertToParameterFitType, this maps all three stored values, including Default.
        /// </summary>
        public static BelbeZo.ParameterFit ConvertToParameterFit(ParameterFitTypeDal value)
        {
            switch (value)
            {
                case ParameterFitTypeDal.Adapt:
                    return BelbeZo.ParameterFit.Adapt;

                case ParameterFitTypeDal.Fix:
                    return BelbeZo.ParameterFit.Fix;

                case ParameterFitTypeDal.Default:
                    return BelbeZo.ParameterFit.Default;

                default:
                    throw new ArgumentException("Invalid argument.", nameof(value));
            }
        }
    }
}
