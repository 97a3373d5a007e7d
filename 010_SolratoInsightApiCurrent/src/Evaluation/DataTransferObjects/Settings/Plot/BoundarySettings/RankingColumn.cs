/*
 * Holds only the name of one ranking level column.
 */
namespace Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Settings.Plot.BoundarySettings
{
  public class RankingColumn
  {
    public string ColumnName { get; set; }
  }
}
