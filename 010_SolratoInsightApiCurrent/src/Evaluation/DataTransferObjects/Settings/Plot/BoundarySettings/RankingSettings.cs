/*
 * One ranking row: a group key and a list of level values, any of which may be null.
 */
using System.Collections.Generic;
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Converters;

namespace Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Settings.Plot.BoundarySettings
{
  public class RankingSettings
  {
    public string GroupKey { get; set; }

    public List<NullableDoubleBase64> RankingLevels { get; set; }
  }
}
