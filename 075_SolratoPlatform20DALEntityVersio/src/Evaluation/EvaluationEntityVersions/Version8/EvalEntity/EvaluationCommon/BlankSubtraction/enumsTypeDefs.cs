namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version8.EvalEntity.EvaluationCommon.BlankSubtraction
{
    /// <summary>
    /// Enumeration of BlankDefinitionType. Is used to specify the type of the blank.
    /// </summary>
    public enum BlankDefinitionTypeDal
    {
        /// <summary>
        /// Negative control.
        /// </summary>
        NegativeControl,

        /// <summary>
        /// Blank control.
        /// </summary>
        BlankControl,

        /// <summary>
        /// Sample with zero concentration.
        /// </summary>
        SampleWithZeroConcentration
    }

    /// <summary>
    /// Enumeration of BlankDefinitionSearchScope. Is used to specify the search direction 
    /// of report points and curves used by a BlankDefinition.
    /// </summary>
    public enum BlankDefinitionSearchScopeDal
    {
        /// <summary>
        /// All report points and curves preceding in time.
        /// </summary>
        Preceding,

        /// <summary>
        /// All report points and curves following in time.
        /// </summary>
        Following,

        /// <summary>
        /// The report points and curves nearest in time (preceding or following).
        /// </summary>
        Nearest,

        /// <summary>
        /// One curve constructed from the average of the curves nearest in time 
        /// (preceding and following).
        /// </summary>
        AverageOfNearest
    }

    /// <summary>
    /// Enumeration of BlankDefinitionSearchDimension. Is used to specify the dimension in 
    /// which the search scope statement is to be applied.
    /// </summary>
    public enum BlankDefinitionSearchDimensionDal
    {
        /// <summary>
        /// Within a channel.
        /// </summary>
        WithinChannel,

        /// <summary>
        /// Within a cycle.
        /// </summary>
        WithinCycle
    }
}
