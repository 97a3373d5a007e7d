/*
 * Compares group template models by deep, property-by-property equality that ignores GroupId, so
 * two templates differing only in group still match; two nulls are equal, and one null never
 * equals a model.
 */
using System.Collections.Generic;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using DeepEqual.Syntax;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.EvaluationMethods
{
    public class GroupTemplateModelComparer<T> : IEqualityComparer<T> where T : class, IGroupTemplateModel
    {
        public bool Equals(T x, T y)
        {
            if (x == null && y == null)
            {
                return true;
            }

            if (x == null || y == null)
            {
                return false;
            }

            return x.WithDeepEqual(y).IgnoreSourceProperty(s => s.GroupId).Compare();
        }

        public int GetHashCode(T obj)
        {
            return 0;
        }
    }

}
