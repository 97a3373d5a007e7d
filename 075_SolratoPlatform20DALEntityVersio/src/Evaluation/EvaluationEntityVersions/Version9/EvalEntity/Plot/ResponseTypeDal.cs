namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version9.EvalEntity.Plot
{
    /// <summary>
    /// Specifies different values which are assigned to all model data points. The relative response values
    /// show the data relative to the start value. The adjusted response subtracts a fitted model from the
    /// relative response data. Absolute response shows the absolute response as measured. Prior to version 9,
    /// it also contained 'not specified' and an enum value for 'diffusion corrected', the latter of which is
    /// now part of method raw data.
    /// </summary>
    public enum ResponseTypeDal
    {
        /// <summary>
        /// The data points represent the relative response.
        /// </summary>
        RelativeResponse,
        /// <summary>
        /// The data points represent the absolute response.
        /// </summary>
        AbsoluteResponse,
        /// <summary>
        /// The data points represent the adjusted response.
        /// </summary>
        AdjustedResponse,
    }
}
