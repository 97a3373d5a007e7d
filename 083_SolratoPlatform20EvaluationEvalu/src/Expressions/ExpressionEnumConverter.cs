/*
 * Translates parameter fit modes between the stored DAL enum ParameterFitTypeDal and two BelbeZo
 * enums. Each method throws ArgumentException for any value it has no case for. The first pair
 * maps to and from BelbeZo.Expressions.ParameterFitType, and ExpressionFactory uses it when
 * copying parameters in either direction. ConvertToParameterFit instead targets
 * BelbeZo.ParameterFit.
 */
using System;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.Expressions;
using BelbeZo = Solrato.BelbeZo;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.Expressions
{
    public static class ExpressionEnumConverter
    {
        /// <summary>
        /// FitGlobal has no counterpart in the math engine's ParameterFitType and throws here,
        /// although the four-parameter factory creates FitGlobal parameters.
        /// </summary>
        public static BelbeZo.Expressions.ParameterFitType ConvertToParameterFitType(ParameterFitTypeDal value)
        {
            switch (value)
            {
                case ParameterFitTypeDal.FitLocal:
                    return BelbeZo.Expressions.ParameterFitType.Fit;

                case ParameterFitTypeDal.Constant:
                    return BelbeZo.Expressions.ParameterFitType.Constant;

                default:
                    // This branch is also reached by values outside the declared enum members,
                    // such as a cast integer.
                    throw new ArgumentException("Invalid argument.", nameof(value));
            }
        }

        /// <summary>
        /// Engine Fit always comes back as FitLocal, so parameters read through this method never
        /// carry FitGlobal; FitLocal and Constant survive a round trip with
        /// ConvertToParameterFitType unchanged.
        /// </summary>
        public static ParameterFitTypeDal ConvertToParameterFitTypeDal(BelbeZo.Expressions.ParameterFitType value)
        {
            switch (value)
            {
                case BelbeZo.Expressions.ParameterFitType.Fit:
                    return ParameterFitTypeDal.FitLocal;

                case BelbeZo.Expressions.ParameterFitType.Constant:
                    return ParameterFitTypeDal.Constant;

                default:
                    throw new ArgumentException("Invalid argument.", nameof(value));
            }
        }

        /// <summary>
        /// Unlike ConvertToParameterFitType, this maps all three stored values, including FitGlobal.
        /// </summary>
        public static BelbeZo.ParameterFit ConvertToParameterFit(ParameterFitTypeDal value)
        {
            switch (value)
            {
                case ParameterFitTypeDal.FitLocal:
                    return BelbeZo.ParameterFit.FitLocal;

                case ParameterFitTypeDal.Constant:
                    // The stored Constant is named Fixed on this side.
                    return BelbeZo.ParameterFit.Fixed;

                case ParameterFitTypeDal.FitGlobal:
                    return BelbeZo.ParameterFit.FitGlobal;

                default:
                    throw new ArgumentException("Invalid argument.", nameof(value));
            }
        }
    }
}
