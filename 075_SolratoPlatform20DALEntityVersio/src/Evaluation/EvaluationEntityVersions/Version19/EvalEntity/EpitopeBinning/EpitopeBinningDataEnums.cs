namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EpitopeBinning
{
    /// <summary>
    /// Stored option values are their positions: Uncertain = 0, Blocking = 1, NonBlocking = 2.
    /// Reordering would change how older saved evaluations read back.
    /// </summary>
    public enum EpitopeBinningTreatUncertainAsOptionDal
    {
	    Uncertain,

        ///<summary>
        /// Treated as blocking
        /// </summary>
        Blocking,

        ///<summary>
        /// Treated as nonblocking
        /// </summary>
        NonBlocking
    }

    /// <summary>
    /// None = 0 is also the default when a stored value is absent, so it should stay first.
    /// </summary>
    public enum EpitopeBinningHeatMapSortingSetting
    {
        None,
        GroupByBin
    }
}
