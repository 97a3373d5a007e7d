namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EpitopeBinning
{
    /// <summary>
    /// How to group curves in the curve set:
    ///    * Default - behaves as in the classic view and does not exclude unnecessary curves
    ///        * clean screen and low sample consumption no curves
    ///        * high performance: blank control curves are excluded 
    ///    * AllCurves - Blank control, empty cells and clean screen curves are included in the curve set
    /// </summary>
    public enum EpitopeBinningCurveGroupingModeDal
    {
        /// <summary>
        /// Default keeps the classic behaviour described above; AllCurves keeps every curve.
        /// </summary>
        Default,
        AllCurves
    }
}
