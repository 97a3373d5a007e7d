/*
 * Orders classification info models by a compare index that
 * PredefinedClassificationInfoProvider.Instance returns for each model's classification type under
 * the application version fixed at construction, with null models sorting before non-null ones.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using System.Collections.Generic;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.MachineLearning.Model
{
  public sealed class ClassificationInfoModelComparer : IComparer<ClassificationInfoModel>
  {
    private readonly int _applicationVersion;

    public ClassificationInfoModelComparer(int applicationVersion)
    {
      _applicationVersion = applicationVersion;
    }

    public int Compare(ClassificationInfoModel x, ClassificationInfoModel y)
    {
      // Reference equality catches two nulls as equal before the one-sided null checks run.
      if (ReferenceEquals(x, y))
      {
        return 0;
      }
      if (y == null)
      {
        return 1;
      }
      if (x == null)
      {
        return -1;
      }

      return GetCompareIndex(x).CompareTo(GetCompareIndex(y));
    }

    private int GetCompareIndex(ClassificationInfoModel infoModel)
    {
      return PredefinedClassificationInfoProvider.Instance.GetCompareIndex(infoModel.ClassificationType, _applicationVersion);
    }
  }
}
