namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.Plot
{
  /// <summary>
  /// A boundry has a value and a type that tells if its an absolute or percenbtage value.
  /// </summary>
  public class BoundaryEntity
  {
    /// <summary>
    /// The default value used for binding level.
    /// </summary>
    public const int DefaultBindingLevelPercent = 10;

    /// <summary>
    /// The id of the GroupList that the boundary belongs to.
    /// </summary>
    public string GroupId { get; set; }
    /// <summary>
    /// The type of value. Either value for submitted boundary value or percentage of the largest value in the list.
    /// </summary>
    public BoundaryValueTypeDal ValueType { get; set; }
    /// <summary>
    /// The limit value to be considered.
    /// </summary>
    public double Value { get; set; }
    /// <summary>
    /// The selected control to rank according to this boundary.
    /// </summary>
    public string SelectedControl { get; set; }
    /// <summary>
    /// The id of the ranking.
    /// </summary>
    public int RankingId { get; set; }
    /// <summary>
    /// Percent of total number of curves in feedback plot that must accept a boundary 
    /// (means a result above "boundary limit").
    /// </summary>
    public int PercentHits { get; set; }
  }
}
