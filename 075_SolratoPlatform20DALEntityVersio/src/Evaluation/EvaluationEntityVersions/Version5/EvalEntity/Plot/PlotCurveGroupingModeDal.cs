namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version5.EvalEntity.Plot
{
    /// <summary>
    /// Channel is 0 and is the default mode; keep declaration order to preserve stored numbers.
    /// </summary>
    public enum PlotCurveGroupingModeDal
    {
        Channel,
        AllCurves,
        ChannelByChannel, // analogous to assay version "ChannelGroupingChoice"  equivalent to ResponseInjectionGroupingType.VariableInjection 
        Custom,
    }
}
