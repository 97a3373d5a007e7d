/*
 * Converts between stored expression entities and BelbeZo expression data for three curve kinds:
 * four-parameter, second-degree polynomial and linear regression. The CreateExpression methods
 * build a fresh data object, copy the entity into it and pass it to the BelbeZo expression's
 * constructor. The public Copy, Reset and CreateDefault methods go the other way, reading ToData()
 * output back onto entities. Each direction copies the most derived fields first, then casts to
 * hand the remaining fields to a base-level overload. Parameter lists are rebuilt element by
 * element on every copy, and fit modes go through ExpressionEnumConverter.
 */
using System.Linq;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.Expressions;
using BelbeZo = Solrato.BelbeZo;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.Expressions
{
    public static class ExpressionFactory
    {
        /// <summary>
        /// Built once from a default-constructed BelbeZo expression and shared by CreateDefault and
        /// Reset. Reads from it copy parameters into new entity objects, so callers never receive
        /// this instance's parameter list.
        /// </summary>
        private static readonly BelbeZo.Expressions.ExpressionsData.FourParameterExpressionData DefaultFourParameterExpressionData = new BelbeZo.Expressions.FourParameterExpressionFast().ToData();

        private static readonly BelbeZo.Expressions.ExpressionsData.SecondDegreePolynomialData DefaultSecondDegreePolynomialData = new BelbeZo.Expressions.SecondDegreePolynomialFast().ToData();

        private static readonly BelbeZo.Expressions.ExpressionsData.LinearRegressionExpressionData DefaultLinearRegressionExpressionData = new BelbeZo.Expressions.LinearRegressionExpression().ToData();

        public static FourParameterExpressionEntity CreateDefaultFourParameterExpressionEntity()
        {
            return CreateEntity(DefaultFourParameterExpressionData);
        }

        public static SecondDegreePolynomialEntity CreateDefaultSecondDegreePolynomialEntity()
        {
            return CreateEntity(DefaultSecondDegreePolynomialData);
        }

        public static LinearRegressionExpressionEntity CreateDefaultLinearRegressionExpressionEntity()
        {
            return CreateEntity(DefaultLinearRegressionExpressionData);
        }

        /// <summary>
        /// Throws ArgumentException from ExpressionEnumConverter.ConvertToParameterFitType if any
        /// parameter's Fit is FitGlobal; FitLocal and Constant pass through.
        /// </summary>
        public static BelbeZo.Expressions.FourParameterExpressionFast CreateExpression(FourParameterExpressionEntity entity)
        {
            return new BelbeZo.Expressions.FourParameterExpressionFast(CreateData(entity));
        }

        public static BelbeZo.Expressions.SecondDegreePolynomialFast CreateExpression(SecondDegreePolynomialEntity entity)
        {
            return new BelbeZo.Expressions.SecondDegreePolynomialFast(CreateData(entity));
        }

        public static BelbeZo.Expressions.LinearRegressionExpression CreateExpression(LinearRegressionExpressionEntity entity)
        {
            return new BelbeZo.Expressions.LinearRegressionExpression(CreateData(entity));
        }

        private static BelbeZo.Expressions.ExpressionsData.FourParameterExpressionData CreateData(FourParameterExpressionEntity entity)
        {
            var data = new BelbeZo.Expressions.ExpressionsData.FourParameterExpressionData();
            Copy(entity, data);
            return data;
        }

        private static BelbeZo.Expressions.ExpressionsData.SecondDegreePolynomialData CreateData(SecondDegreePolynomialEntity entity)
        {
            var data = new BelbeZo.Expressions.ExpressionsData.SecondDegreePolynomialData();
            Copy(entity, data);
            return data;
        }

        private static BelbeZo.Expressions.ExpressionsData.LinearRegressionExpressionData CreateData(LinearRegressionExpressionEntity entity)
        {
            // The six regression statistics are not part of the shared base data, so they are set
            // here before the common fields are copied.
            var data = new BelbeZo.Expressions.ExpressionsData.LinearRegressionExpressionData
            {
                Intercept = entity.Intercept,
                InterceptSD = entity.InterceptStandardDeviation,
                LRSD = entity.LinearRegressionStandardDeviation,
                R2 = entity.R2,
                Slope = entity.Slope,
                SlopeSD = entity.SlopeStandardDeviation
            };
            Copy(entity, data);
            return data;
        }

        /// <summary>
        /// Only Chi2, NoIterations and the base fields are carried over; Message and Bounds stay on
        /// the entity side.
        /// </summary>
        private static void Copy(ExpressionEntity entity, BelbeZo.Expressions.ExpressionsData.ExpressionData data)
        {
            data.Chi2 = entity.Chi2;
            data.NoIterations = entity.NoIterations;
            // The cast selects the ExpressionBaseEntity overload; without it, this call would
            // resolve to this same method and recurse without end.
            Copy((ExpressionBaseEntity)entity, data);
        }

        private static void Copy(ExpressionBaseEntity entity, BelbeZo.Expressions.ExpressionsData.ExpressionBaseData data)
        {
            data.Expression = entity.Expression;
            // Each parameter becomes a new data object; a null Parameters list would throw here
            // from Select.
            data.Parameters = entity.Parameters.Select(CreateData).ToList();
            data.Variable = entity.Variable;
        }

        private static BelbeZo.Expressions.ExpressionsData.ExpressionParameterData CreateData(ExpressionParameterEntity entity)
        {
            // Only these eight fields are copied; any other field on the entity, such as
            // CurveIndex, is not carried into the engine data.
            return new BelbeZo.Expressions.ExpressionsData.ExpressionParameterData
            {
                Description = entity.Description,
                Name = entity.Name,
                Fit = ExpressionEnumConverter.ConvertToParameterFitType(entity.Fit),
                StartValue = entity.StartValue,
                StartValueExpression = entity.StartValueExpression,
                Positive = entity.Positive,
                StandardError = entity.StandardError,
                Value = entity.Value
            };
        }

        private static FourParameterExpressionEntity CreateEntity(BelbeZo.Expressions.ExpressionsData.FourParameterExpressionData data)
        {
            var entity = new FourParameterExpressionEntity();
            Copy(data, entity);
            return entity;
        }

        private static SecondDegreePolynomialEntity CreateEntity(BelbeZo.Expressions.ExpressionsData.SecondDegreePolynomialData data)
        {
            var entity = new SecondDegreePolynomialEntity();
            Copy(data, entity);
            return entity;
        }

        private static LinearRegressionExpressionEntity CreateEntity(BelbeZo.Expressions.ExpressionsData.LinearRegressionExpressionData data)
        {
            var entity = new LinearRegressionExpressionEntity();
            Copy(data, entity);
            return entity;
        }

        /// <summary>
        /// Writes an engine expression's current state onto an existing entity and replaces its
        /// parameter list; Message and Bounds are left as they were.
        /// </summary>
        public static void Copy(BelbeZo.Expressions.FourParameterExpressionFast expression, FourParameterExpressionEntity entity)
        {
            Copy(expression.ToData(), entity);
        }

        public static void Copy(BelbeZo.Expressions.SecondDegreePolynomialFast expression, SecondDegreePolynomialEntity entity)
        {
            Copy(expression.ToData(), entity);
        }

        public static void Copy(BelbeZo.Expressions.LinearRegressionExpression expression, LinearRegressionExpressionEntity entity)
        {
            Copy(expression.ToData(), entity);
        }

        /// <summary>
        /// Clears the fit message and bounds, then overwrites the expression text, variable,
        /// parameters, Chi2 and NoIterations with the shared defaults.
        /// </summary>
        public static void Reset(FourParameterExpressionEntity entity)
        {
            Reset((ExpressionBaseEntity)entity);
            Copy(DefaultFourParameterExpressionData, entity);
        }

        public static void Reset(SecondDegreePolynomialEntity entity)
        {
            Reset((ExpressionBaseEntity)entity);
            Copy(DefaultSecondDegreePolynomialData, entity);
        }

        public static void Reset(LinearRegressionExpressionEntity entity)
        {
            Reset((ExpressionBaseEntity)entity);
            Copy(DefaultLinearRegressionExpressionData, entity);
        }

        private static void Reset(ExpressionBaseEntity entity)
        {
            entity.Message = ExpressionMessageDal.NoFitPerformed;
            // Bounds become null here, whereas CustomFourParameterExpressionFactory starts its
            // entities with NaN bounds, so code reading Bounds may meet either form.
            entity.Bounds = null;
        }

        private static void Copy(BelbeZo.Expressions.ExpressionsData.FourParameterExpressionData data, FourParameterExpressionEntity entity)
        {
            // The cast routes the call to the ExpressionData overload, which copies Chi2 and
            // NoIterations; passing the derived type would pick this method again.
            Copy((BelbeZo.Expressions.ExpressionsData.ExpressionData)data, entity);
        }

        private static void Copy(BelbeZo.Expressions.ExpressionsData.SecondDegreePolynomialData data, SecondDegreePolynomialEntity entity)
        {
            Copy((BelbeZo.Expressions.ExpressionsData.ExpressionData)data, entity);
        }

        private static void Copy(BelbeZo.Expressions.ExpressionsData.LinearRegressionExpressionData data, LinearRegressionExpressionEntity entity)
        {
            // The regression statistics are copied back under their longer entity names.
            entity.Intercept = data.Intercept;
            entity.InterceptStandardDeviation = data.InterceptSD;
            entity.LinearRegressionStandardDeviation = data.LRSD;
            entity.R2 = data.R2;
            entity.Slope = data.Slope;
            entity.SlopeStandardDeviation = data.SlopeSD;
            Copy((BelbeZo.Expressions.ExpressionsData.ExpressionBaseData)data, entity);
        }

        private static void Copy(BelbeZo.Expressions.ExpressionsData.ExpressionData data, ExpressionEntity entity)
        {
            entity.Chi2 = data.Chi2;
            entity.NoIterations = data.NoIterations;
            // Casting to ExpressionBaseData picks the base overload, which copies the expression
            // text, parameters and variable.
            Copy((BelbeZo.Expressions.ExpressionsData.ExpressionBaseData)data, entity);
        }

        private static void Copy(BelbeZo.Expressions.ExpressionsData.ExpressionBaseData data, ExpressionBaseEntity entity)
        {
            entity.Expression = data.Expression;
            // A fresh list of fresh parameter entities replaces whatever list the entity held
            // before.
            entity.Parameters = data.Parameters.Select(CreateEntity).ToList();
            entity.Variable = data.Variable;
        }

        private static ExpressionParameterEntity CreateEntity(BelbeZo.Expressions.ExpressionsData.ExpressionParameterData data)
        {
            return new ExpressionParameterEntity
            {
                Description = data.Description,
                Name = data.Name,
                Fit = ExpressionEnumConverter.ConvertToParameterFitTypeDal(data.Fit),
                StartValue = data.StartValue,
                StartValueExpression = data.StartValueExpression,
                Positive = data.Positive,
                StandardError = data.StandardError,
                Value = data.Value
            };
        }
    }
}
