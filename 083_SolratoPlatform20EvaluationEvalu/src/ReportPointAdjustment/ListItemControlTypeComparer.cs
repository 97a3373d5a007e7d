/*
 * Orders ListItemControlType objects through the non-generic IComparer by natural sort of their
 * ToString text; an argument of any other type fails the cast and throws.
 */
using System.Collections;
using Solrato.Platform20.Common.Comparer;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.ReportPointAdjustment
{
  public class ListItemControlTypeComparer : IComparer
  {
    public int Compare(object x, object y)
    {
      var xControlType = ((ListItemControlType) x).ToString();
      var yControlType = ((ListItemControlType) y).ToString();
      return NaturalSortComparer.Default.Compare(xControlType, yControlType);
    }
  }
}
