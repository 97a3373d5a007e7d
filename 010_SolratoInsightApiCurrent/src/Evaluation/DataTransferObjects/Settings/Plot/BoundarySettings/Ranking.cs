/*
 * Ranking table for boundaries: named level columns, and per-group rows holding level values.
 */
using System.Collections.Generic;

namespace Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Settings.Plot.BoundarySettings
{
  public class Ranking
  {
    public List<RankingColumn> RankingLevelColumns { get; set; }

    public List<RankingSettings> RankingSettingRows { get; set; }
  }
}
