using Solrato.Platform20.Common.Expressions;

namespace Solrato.Platform20.Control.MethodRun.RuntimeAndBuffer
{
    internal static class RuntimeAndBufferExpressionEvaluatorFunctions
    {
        /// <summary>
        /// GetState(key[, default]): returns a clone of the stored value so the caller cannot
        /// change the stored state; when the key is missing it returns the default, or an NA token
        /// if none was given.
        /// </summary>
        public static Token GetState(ExpressionEvaluator caller, TokenArray parameterArray)
        {
            const int ParameterCount = 2;

            if (parameterArray.Count > ParameterCount)
            {
                return parameterArray.GetTooManyParametersToken(ParameterCount);
            }

            Token result = null;
            var key = parameterArray[0].GetString(caller.NumberFormat);

            var estimationContext = caller.Context as EstimationContext;
            //For unit tests Context can be null, so test needed.
            if (estimationContext != null)
            {
                if (estimationContext.StateVariables.GetVariableValue(key, out result))
                {
                    result = result.Clone();
                }
                // Marked even when the key is missing, so any formula that reads state is never
                // folded to a constant.
                estimationContext.IsStateUsed = true;
            }

            if (result == null)
            {
                if (parameterArray.Count > 1)
                {
                    result = parameterArray[1];
                }
                else
                {
                    result = Token.CreateNA(key);
                }
            }

            return result;
        }

        /// <summary>
        /// SetState(key, value) stores a copy under the key and returns the value itself, so it can
        /// be used inside a larger expression.
        /// </summary>
        public static Token SetState(ExpressionEvaluator caller, TokenArray parameterArray)
        {
            const int ParameterCount = 2;

            if (parameterArray.Count > ParameterCount)
            {
                return parameterArray.GetTooManyParametersToken(ParameterCount);
            }

            var key = parameterArray[0].GetString(caller.NumberFormat);

            Token tokenToSet = parameterArray[1];

            var estimationContext = caller.Context as EstimationContext;
            //For unit tests Context can be null, so test needed.
            if (estimationContext != null)
            {
                //We really don't need to clone here, as 
                //the result of the function is not put in a variable. But just to be safe.
                estimationContext.StateVariables.SetVariableValue(key, tokenToSet.Clone());
                estimationContext.IsStateUsed = true;
            }

            return tokenToSet;
        }
    }

}
