namespace Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models.Selection
{
    /// <summary>
    /// Tells a heat-map selection whether it is mirrored across the diagonal; member names match
    /// the stored setting.
    /// </summary>
    public enum EpitopeBinningHeatMapSelectionMirroringSetting
    {
        NoMirroring,
        Mirrored
    }
}
