/*
 * Mutable character buffer for position-based substitutions in a formula string.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.ColumnCalculator.ViewModels
{
    internal class FormulaBuilder
    {
        private readonly char[] _array;
        public FormulaBuilder(string formula)
        {
            _array = formula.ToCharArray();
        }

        public IEnumerable<int> GetIndexes(char character)
        {
            // The indexes are copied into a list at once, so a later SetCharacters cannot change
            // which positions were found.
            return Enumerable.Range(0, _array.Length).Where(i => object.Equals(_array[i], character)).ToList();
        }

        public void SetCharacters(IEnumerable<int> indexes, char character)
        {
            foreach (int i in indexes)
            {
                _array[i] = character;
            }
        }

        public override string ToString()
        {
            return new string(_array);
        }
    }
}
