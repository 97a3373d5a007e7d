/*
 * Holds index and y value lists of equal length together with a non-negative original count. The
 * constructor rejects null lists, lists of different lengths and a negative count.
 */
namespace Solrato.Platform20.Evaluation.EvaluationManagement.DataModels
{
  using System;
  using System.Collections.Generic;

  internal sealed class IndexYValues
  {
    public IReadOnlyList<int> IndexValues { get; }

    public IReadOnlyList<double> YValues { get; }

    /// <summary>
    /// This value is not checked against the list lengths, so it may be smaller or larger than
    /// them.
    /// </summary>
    public int OriginalCount { get; }

    public IndexYValues(IReadOnlyList<int> indexValues, IReadOnlyList<double> yValues, int originalCount)
    {
      IndexValues = indexValues ?? throw new ArgumentNullException(nameof(indexValues));
      YValues = yValues ?? throw new ArgumentNullException(nameof(yValues));
      if (indexValues.Count != yValues.Count)
      {
        throw new ArgumentException("indexValues.Count != yValues.Count.", nameof(indexValues));
      }

      if (originalCount < 0)
      {
        throw new ArgumentException("originalCount < 0.", nameof(originalCount));
      }

      OriginalCount = originalCount;
    }
  }
}
