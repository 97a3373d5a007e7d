namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.ChartSettings
{
    /// <summary>
    /// Left to Bottom (0 to 3) are kept so that older saved values still read back. Hidden = 4 must
    /// keep its position after them.
    /// </summary>
    public enum LegendPlacementLocationEnumDal
    {
        /// <summary>
        /// Hidden option for backwards compatibility
        /// </summary>
        Left,

        /// <summary>
        /// Hidden option for backwards compatibility
        /// </summary>
        Right,

        /// <summary>
        /// Hidden option for backwards compatibility
        /// </summary>
        Top,

        /// <summary>
        /// Hidden option for backwards compatibility
        /// </summary>
        Bottom,

        Hidden
    }
}
