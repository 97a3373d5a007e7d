namespace Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models
{
    /// <summary>
    /// How curves are grouped; member names match EpitopeBinningCurveGroupingModeDal.
    /// </summary>
    public enum EpitopeBinningCurveGroupingMode
    {
        Default,
        AllCurves
    }
}
