using System;
using System.Collections.Generic;
using System.Text;
using Solrato.Platform20.Common.Expressions;

namespace Solrato.Platform20.Text.RTFReportGenerator
{
    /// <summary> This helper class defines functions for operations on array variables. </summary>
    internal class ArrayFunctions
    {
        private static TokenArray ExpandArrayVariables(ExpressionEvaluator caller, IEnumerable<Token> parameterArray, bool orderOfValuesIsImportant = false)
        {
            // The caller is assumed to be a BatchEvaluator, since array variables live only there;
            // any other evaluator makes this cast throw InvalidCastException.
            BatchEvaluator batchEvaluator = (BatchEvaluator)caller;
            TokenArray parameters = new TokenArray();
            ArrayVariable arrayVariable = null;
            foreach (Token token in parameterArray)
            {
                // Each argument that names an array variable is replaced by all its stored values,
                // and any other argument passes through unchanged, so "Sum(a, 5)" with a holding 1
                // and 2 becomes Sum(1, 2, 5).
                if (batchEvaluator.TryGetArrayVariable(token, ref arrayVariable))
                {
                    // Dictionary enumeration order is not defined, so callers whose result depends
                    // on order, such as Concat, ask for values sorted by index instead.
                    parameters.AddRange(orderOfValuesIsImportant ? arrayVariable.GetAllValuesInSortedOrder() : arrayVariable.GetAllValues());
                }
                else
                {
                    parameters.Add(token);
                }
            }
            return parameters;
        }

        private static TokenArray ExpandArrayVariablePairs(ExpressionEvaluator caller, TokenArray parameterArray)
        {
            BatchEvaluator batchEvaluator = (BatchEvaluator)caller;

            // Anything other than exactly two arguments is passed on unchanged, so the pair
            // function receives the plain argument list and applies its own rules to it.
            if (parameterArray.Count != 2) return parameterArray;

            ArrayVariable xArray = null;
            ArrayVariable yArray = null;
            // If either argument is not an array variable, the original arguments are passed on as
            // they are, so scalar pairs keep working.
            if (!batchEvaluator.TryGetArrayVariable(parameterArray[0], ref xArray) ||
                !batchEvaluator.TryGetArrayVariable(parameterArray[1], ref yArray))
            {
                return parameterArray;
            }
            if (xArray.NumberOfDimensions != 1 || yArray.NumberOfDimensions != 1) throw new RtfReportException(RtfReportExceptionType.OnlyOneDimensionalArraysAreSupportedInThisFunction);
            if (xArray.Count != yArray.Count) throw new RtfReportException(RtfReportExceptionType.ArraysMustBeOfSameLength);

            TokenArray parameters = new TokenArray();
            // Values are emitted as interleaved x,y pairs in ascending index order, for example
            // x(1), y(1), x(2), y(2), which is the layout the pair functions receive.
            for (int i = xArray.LowerBound(0); i <= xArray.UpperBound(0); i++)
            {
                string indexString = i.ToString(System.Globalization.CultureInfo.InvariantCulture);
                if (xArray.IsValueAvailable(indexString))
                {
                    // Equal counts alone do not guarantee matching positions, so a gap in y where
                    // x has a value is rejected rather than pairing the wrong entries.
                    if (!yArray.IsValueAvailable(indexString)) throw new RtfReportException(RtfReportExceptionType.ArrayPairMustHaveIdenticalIndexes);
                    parameters.Add(xArray[indexString]);
                    parameters.Add(yArray[indexString]);
                }
            }
            return parameters;
        }

        /// <summary> Returns the average of a number of values. </summary>
        public static Token Average(ExpressionEvaluator caller, TokenArray parameterArray)
        {
            return Functions.Average(caller, ExpandArrayVariables(caller, parameterArray));
        }

        /// <summary> Concatenates the textual representations of a number of values. </summary>
        public static Token Concat(ExpressionEvaluator caller, TokenArray parameterArray)
        {
            // Concatenation is the only expansion here that passes true, because joined text
            // depends on the order of the values.
            return Functions.Concat(caller, ExpandArrayVariables(caller, parameterArray, true));
        }

        /// <summary> Returns the intercept of a number of value pairs. </summary>
        public static Token Intercept(ExpressionEvaluator caller, TokenArray parameterArray)
        {
            return Functions.Intercept(caller, ExpandArrayVariablePairs(caller, parameterArray));
        }

        /// <summary> Returns the maximum value of a number of values. </summary>
        public static Token Max(ExpressionEvaluator caller, TokenArray parameterArray)
        {
            return Functions.Max(caller, ExpandArrayVariables(caller, parameterArray));
        }

        /// <summary> Returns the minimum value of a number of values. </summary>
        public static Token Min(ExpressionEvaluator caller, TokenArray parameterArray)
        {
            return Functions.Min(caller, ExpandArrayVariables(caller, parameterArray));
        }

        /// <summary> Returns the median of a number of values. </summary>
        public static Token Median(ExpressionEvaluator caller, TokenArray parameterArray)
        {
            return Functions.Median(caller, ExpandArrayVariables(caller, parameterArray));
        }

        /// <summary> Returns the slope of a number of value pairs. </summary>
        public static Token Slope(ExpressionEvaluator caller, TokenArray parameterArray)
        {
            return Functions.Slope(caller, ExpandArrayVariablePairs(caller, parameterArray));
        }

        /// <summary> Returns the standard deviation of a number of values. </summary>
        public static Token StDev(ExpressionEvaluator caller, TokenArray parameterArray)
        {
            return Functions.StDev(caller, ExpandArrayVariables(caller, parameterArray));
        }

        /// <summary> Returns the standard deviation of a number of values. </summary>
        public static Token StDevP(ExpressionEvaluator caller, TokenArray parameterArray)
        {
            return Functions.StDevP(caller, ExpandArrayVariables(caller, parameterArray));
        }

        /// <summary> Returns the sum of a number of values. </summary>
        public static Token Sum(ExpressionEvaluator caller, TokenArray parameterArray)
        {
            return Functions.Sum(caller, ExpandArrayVariables(caller, parameterArray));
        }

        /// <summary> Returns the count of an array variable. </summary>
        public static Token Count(ExpressionEvaluator caller, TokenArray parameterArray)
        {
            BatchEvaluator batchEvaluator = (BatchEvaluator)caller;

            // Only the first argument is read, and it must name an array variable; an empty
            // argument list makes this indexer fail.
            Token nameToken = parameterArray[0];
            ArrayVariable arrayVariable = null;
            if (batchEvaluator.TryGetArrayVariable(nameToken, ref arrayVariable))
            {
                return new Token(arrayVariable.Count);
            }
            nameToken.MarkError(ExpressionEvaluatorExceptionType.VariableNotFound, nameToken.GetString() + " is not an array variable");
            return nameToken.GetErrorToken();
        }

        /// <summary> Removes N/A and error values from an array variable and returns the number of removed values. </summary>
        public static Token RemoveBadValues(ExpressionEvaluator caller, TokenArray parameterArray)
        {
            BatchEvaluator batchEvaluator = (BatchEvaluator)caller;

            int numberRemoved = 0;
            Token nameToken = parameterArray[0];
            ArrayVariable arrayVariable = null;
            if (batchEvaluator.TryGetArrayVariable(nameToken, ref arrayVariable))
            {
                // The variable is rebuilt into a fresh instance so that bounds and dimension count
                // are recomputed from the surviving indexes only.
                ArrayVariable result = new ArrayVariable(arrayVariable.Name);
                foreach (var entry in arrayVariable)
                {
                    Token valueToken = entry.Value;
                    if (!valueToken.IsNA() && !valueToken.IsError())
                    {
                        result[entry.Key] = valueToken;
                    }
                    else
                    {
                        // The cached formatted text for each dropped entry is removed too, so a
                        // removed element cannot still print its old value.
                        batchEvaluator.FormattedVariableValues.Remove(AssembleArrayVariableName(arrayVariable, entry.Key));
                        numberRemoved++;
                    }
                }
                // The rebuilt array replaces the old one under the same name.
                batchEvaluator.SetArrayVariable(result);
            }
            else
            {
                nameToken.MarkError(ExpressionEvaluatorExceptionType.VariableNotFound, nameToken.GetString() + " is not an array variable");
                return nameToken.GetErrorToken();
            }
            return new Token(numberRemoved);
        }

        private static string AssembleArrayVariableName(ArrayVariable array, string index)
        {
            // Produces the "name(index)" key, for example "a(2,3)", that the formatted-value cache
            // uses for one array element.
            StringBuilder target = new StringBuilder(array.Name);
            target.Append('(');
            target.Append(index);
            target.Append(')');
            return target.ToString();
        }

        /// <summary>
        /// Recursive routine that handles one dimension of an array.
        /// </summary>
        /// <param name="batchEvaluator">The caller's BatchEvaluator.</param>
        /// <param name="sourceArray">The source array variable holding the unpacked values.</param>
        /// <param name="destinationArray">The destination array variable that will hold packed values in the end.</param>
        /// <param name="currentDimension">The array's dimension that's going to be processed.</param>
        /// <param name="sourceIndexPrefix">
        /// The array's current index, specifying all indices up to, but not including,
        /// the current dimension. This includes separating commas, in case the current dimension is a higher dimension.
        /// This string may be empty.
        /// </param>
        /// <param name="destinationIndexPrefix">
        /// The array's current index, specifying all indices up to, but not including,
        /// the current dimension. This includes separating commas, in case the current dimension is a higher dimension.
        /// This string may be empty.
        /// </param>
        /// <returns>Whether one or more values were reassigned.</returns>
        private static bool CompactDimension(BatchEvaluator batchEvaluator, ArrayVariable sourceArray, ArrayVariable destinationArray, int currentDimension, string sourceIndexPrefix, string destinationIndexPrefix)
        {
            int valueAssignedForDimension = 0;
            // At the last dimension, the values are moved down to consecutive indexes starting at
            // 1, so source indexes 3, 7 and 9 become 1, 2 and 3.
            if (currentDimension == sourceArray.NumberOfDimensions - 1)
            {
                for (int i = sourceArray.LowerBound(currentDimension); i <= sourceArray.UpperBound(currentDimension); i++)
                {
                    // This lookup uses the current culture while the copy below uses the invariant
                    // one; for ordinary integers both give the same digits.
                    if (sourceArray.IsValueAvailable(sourceIndexPrefix + i.ToString()))
                    {
                        valueAssignedForDimension++;
                        string originalIndex = sourceIndexPrefix + i.ToString(System.Globalization.NumberFormatInfo.InvariantInfo);
                        string newIndex = destinationIndexPrefix + valueAssignedForDimension.ToString(System.Globalization.NumberFormatInfo.InvariantInfo);
                        destinationArray[newIndex] = sourceArray[originalIndex];
                        // Cached formatted text moves with each value so that the text still
                        // matches the element at its new index.
                        batchEvaluator.FormattedVariableValues.Rename(
                            AssembleArrayVariableName(sourceArray, originalIndex),
                            AssembleArrayVariableName(destinationArray, newIndex));
                    }
                }
                return valueAssignedForDimension > 0;
            }

            // In a higher dimension, a slice receives the next destination index only when the
            // recursion stored at least one value in it; an empty slice is skipped and does not
            // take up an index.
            for (int i = sourceArray.LowerBound(currentDimension); i <= sourceArray.UpperBound(currentDimension); i++)
            {
                if (CompactDimension(
                    batchEvaluator,
                    sourceArray,
                    destinationArray,
                    currentDimension + 1,
                    sourceIndexPrefix + i + ",",
                    destinationIndexPrefix + (valueAssignedForDimension + 1) + ","))
                {
                    valueAssignedForDimension++;
                }
            }

            return valueAssignedForDimension > 0;
        }

        /// <summary> Packs raw array data into a solid collection. </summary>
        public static Token Pack(ExpressionEvaluator caller, TokenArray parameterArray)
        {
            BatchEvaluator batchEvaluator = (BatchEvaluator)caller;

            Token nameToken = parameterArray[0];
            ArrayVariable arrayVariable = null;
            if (batchEvaluator.TryGetArrayVariable(nameToken, ref arrayVariable))
            {
                // The packed copy starts empty and is filled with indexes starting at 1, then
                // replaces the original array; the returned count is the number of values kept.
                ArrayVariable result = new ArrayVariable(arrayVariable.Name);
                CompactDimension(batchEvaluator, arrayVariable, result, 0, "", "");
                batchEvaluator.SetArrayVariable(result);
                return new Token(result.Count);
            }
            nameToken.MarkError(ExpressionEvaluatorExceptionType.VariableNotFound, nameToken.GetString() + " is not an array variable");
            return nameToken.GetErrorToken();
        }
    }
}
