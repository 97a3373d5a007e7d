namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.Plot
{
    /// <summary>
    /// Implicit numbering; ChannelByChannel must stay at 2 so older files keep their grouping.
    /// </summary>
    public enum PlotCurveGroupingModeDal
    {
        Channel,
        AllCurves,
        /// <summary>
        /// This mode was first only available for an multi channel per curve evaluation item. To keep file
        /// compatibility it is still preserved. A group marker is only allowed to use curves with the same channel.
        /// This leads to a behavior where some group markers are not used for calculation in general. And statistic results
        /// are based on only a part of the plot.
        /// In this mode, the results of the previous mode are mixed together and are not sortable.
        /// </summary>
        ChannelByChannel,
        /// <summary>
        /// Grouping is defined by group markers
        /// </summary>
        Custom
    }
}
