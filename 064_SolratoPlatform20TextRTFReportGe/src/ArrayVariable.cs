using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Solrato.Platform20.Common.Expressions;

namespace Solrato.Platform20.Text.RTFReportGenerator
{
    /// <summary> Represents an array variable, which behaves like a dim array in MS Basic. </summary>
    internal class ArrayVariable : IEnumerable<KeyValuePair<string, Token>>
    {
        #region int LastUsedIndexString dependency

        /// <summary>
        /// Holds the index of the element most recently addressed as an assignment target, so a
        /// later store can find it.
        /// </summary>
        private string _lastUsedIndexString = "";
        public string LastUsedIndexString { get { return _lastUsedIndexString; } }

        #endregion

        private readonly string _name;

        /// <summary> Represents an array variable, which behaves like a dim array in MS Basic. </summary>
        public ArrayVariable(string name)
        {
            _name = name;
        }

        public string Name
        {
            get { return _name; }
        }

        #region bool EvaluatingAssignmentDependency

        private bool _evaluatingAssignmentTarget;

        public bool EvaluatingAssignmentTarget
        {
            get { return _evaluatingAssignmentTarget; }
            set { _evaluatingAssignmentTarget = value; }
        }

        #endregion

        #region int NumberOfDimensions dependent variabled

        private int _numberOfDimensions;
        private int[] _lowerBound;
        private int[] _upperBound;

        public int NumberOfDimensions
        {
            get { return _numberOfDimensions; }
        }

        #endregion

        private readonly IDictionary<string, Token> _arrayValuesHashtable = new Dictionary<string, Token>();

        /// <summary> Handles setting and getting the values in the array. </summary>
        public Token this[string indexString]
        {
            get
            {
                // A clone is returned so that callers cannot change the stored token through the
                // value they get back.
                if (_arrayValuesHashtable.ContainsKey(indexString)) return _arrayValuesHashtable[indexString].Clone();
                var message = new System.Text.StringBuilder(_name);
                message.Append('(');
                message.Append(indexString);
                message.Append(')');
                // A missing element reads as N/A, with the element name "name(index)" as its text,
                // rather than as an error.
                return Token.CreateNA(message.ToString());
            }
            set
            {
                bool isFirstelement = false;
                string[] indexStrings = indexString.Split(',');
                // The first value stored fixes the dimension count. A later index with more parts
                // than that goes past the bounds arrays and throws.
                if (_numberOfDimensions == 0)
                {
                    _numberOfDimensions = indexStrings.Length;
                    _lowerBound = new int[_numberOfDimensions];
                    _upperBound = new int[_numberOfDimensions];
                    isFirstelement = true;
                }
                for (int i = 0; i <= indexStrings.Length - 1; i++)
                {
                    // Each index part must be an invariant-culture integer; a string that is not
                    // one makes Int32.Parse throw.
                    int indexValue = Int32.Parse(indexStrings[i], System.Globalization.CultureInfo.InvariantCulture);
                    if (isFirstelement)
                    {
                        _lowerBound[i] = indexValue;
                        _upperBound[i] = indexValue;
                    }
                    else
                    {
                        _lowerBound[i] = Math.Min(_lowerBound[i], indexValue);
                        _upperBound[i] = Math.Max(_upperBound[i], indexValue);
                    }
                }
                _arrayValuesHashtable[indexString] = value;
            }
        }

        /// <summary> Returns the value of an entry in the array, or prepares the assignment of a value to an entry. </summary>
        public Token GetArrayValueFunction(ExpressionEvaluator caller, TokenArray parameterArray)
        {
            bool isFirstelement = false;
            if (_numberOfDimensions == 0)
            {
                // As with the indexer, the first access, whether a read or an assignment, fixes
                // the number of dimensions.
                _numberOfDimensions = parameterArray.Count;
                _lowerBound = new int[_numberOfDimensions];
                _upperBound = new int[_numberOfDimensions];
                isFirstelement = true;
            }
            else
            {
                // After that, every access must give exactly that many indexes, and a mismatch is
                // returned as an error token rather than thrown.
                if (_numberOfDimensions < parameterArray.Count)
                {
                    return new Token(ExpressionEvaluatorExceptionType.TooManyFunctionParameters, FormattableString.Invariant($"Array has {NumberOfDimensions} dimensions, {parameterArray.Count} was specified."));
                }
                else if (_numberOfDimensions > parameterArray.Count)
                {
                    return new Token(ExpressionEvaluatorExceptionType.MissingFunctionParameter, FormattableString.Invariant($"Array has {NumberOfDimensions} dimensions, {parameterArray.Count} was specified."));
                }
            }

            int[] indexValues = new int[parameterArray.Count];
            string[] indexStringValues = new string[parameterArray.Count];
            int index = 0;
            foreach (Token token in parameterArray)
            {
                // Index tokens are parsed with the evaluator's number format, but the key is
                // rebuilt in invariant culture, so "1.0" and "1" address the same element.
                if (!token.TryGetInteger(out int result, caller.NumberFormat))
                {
                    return token.GetErrorToken();
                }
                indexValues[index] = result;
                indexStringValues[index] = indexValues[index].ToString(System.Globalization.CultureInfo.InvariantCulture);
                index++;
            }
            string indexString = string.Join(",", indexStringValues);

            // When evaluating the left side of an assignment, no value is read. Only the bounds
            // are widened and the key is remembered in LastUsedIndexString.
            if (_evaluatingAssignmentTarget)
            {
                for (index = 0; index <= parameterArray.Count - 1; index++)
                {
                    if (isFirstelement)
                    {
                        _lowerBound[index] = indexValues[index];
                        _upperBound[index] = indexValues[index];
                    }
                    else
                    {
                        _lowerBound[index] = Math.Min(_lowerBound[index], indexValues[index]);
                        _upperBound[index] = Math.Max(_upperBound[index], indexValues[index]);
                    }
                }
                _lastUsedIndexString = indexString;
                return new Token(0);
            }

            if (_arrayValuesHashtable.ContainsKey(indexString)) return _arrayValuesHashtable[indexString].Clone();
            StringBuilder target = new StringBuilder(_name);
            target.Append('(');
            target.Append(indexString);
            target.Append(')');
            return Token.CreateNA(target.ToString());
        }

        /// <summary> Provides all values stored in an array instance, in random order. </summary>
        /// <returns>A collection of the values of all indexes that have been previously defined.</returns>
        public ICollection<Token> GetAllValues()
        {
            return _arrayValuesHashtable.Values;
        }

        /// <summary> Provides all values stored in an array instance, in sorted order of their indixes. </summary>
        /// <returns>A collection of the values of all indexes that have been previously defined.</returns>
        public ICollection<Token> GetAllValuesInSortedOrder()
        {
            // The keys are copied before sorting so that the dictionary itself is not reordered.
            var keyCollection = new List<string>(_arrayValuesHashtable.Keys);
            keyCollection.Sort(new IndexStringSorter());
            return keyCollection.Select(indexString => _arrayValuesHashtable[indexString]).ToList();
        }

        /// <summary> Returns the number of elements that contain a value. </summary>
        public int Count
        {
            get { return _arrayValuesHashtable.Count; }
        }

        /// <summary> Returns true, when values are available stored for the specified index string. Attention, it does not validate index strings. </summary>
        public bool IsValueAvailable(string indexString)
        {
            return _arrayValuesHashtable.ContainsKey(indexString);
        }

        /// <summary> Returns the lower bound of the specified dimension. </summary>
        public int LowerBound(int dimension)
        {
            return _lowerBound[dimension];
        }

        /// <summary> Returns the upper bound of the specified dimension. </summary>
        public int UpperBound(int dimension)
        {
            return _upperBound[dimension];
        }

        /// <summary>
        /// Implementation of IEnumerable for us in case an entire array is given as a parameter to a function.
        /// </summary>
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return _arrayValuesHashtable.GetEnumerator();
        }

        /// <summary>
        /// Implementation of IEnumerable for us in case an entire array is given as a parameter to a function.
        /// </summary>
        IEnumerator<KeyValuePair<string, Token>> IEnumerable<KeyValuePair<string, Token>>.GetEnumerator()
        {
            return _arrayValuesHashtable.GetEnumerator();
        }

        /// <summary> Sorter implementation for index strings. </summary>
        private class IndexStringSorter : IComparer<string>
        {
            /// <summary>
            /// Compares keys numerically part by part, so "2" sorts before "10", which plain string
            /// order would reverse.
            /// </summary>
            int IComparer<string>.Compare(string x, string y)
            {
                if (x == null) throw new ArgumentNullException(nameof(x));
                if (y == null) throw new ArgumentNullException(nameof(y));
                string[] nx = x.Split(',');
                string[] ny = y.Split(',');
                // The loop runs over the parts of x only; if y has fewer parts, indexing ny
                // throws, so keys are assumed to have the same number of dimensions.
                for (int i = 0; i <= nx.GetUpperBound(0); i++)
                {
                    // The difference of the two numbers is used as the result, so extreme index
                    // values can overflow and give the wrong sign.
                    int value = Int32.Parse(nx[i], System.Globalization.CultureInfo.InvariantCulture) - Int32.Parse(ny[i], System.Globalization.CultureInfo.InvariantCulture);
                    if (value != 0) return value;
                }
                return 0;
            }
        }
    }
}
