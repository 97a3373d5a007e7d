namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.KineticsAffinity.QualityControl
{
    /// <summary>
    /// Serialization partner for the <see cref="QualityControlResults"/> contract.
    /// Needs to be manually maintained whenever the ValueObject class  <see cref="QualityControlResults"/> changes.
    /// An instance of this class is persisted by the FitEntity.
    /// </summary>
    public class QualityControlResultsEntity
    {
        /// <summary>
        /// Gets or sets a value indicating whether the fit quality control results are valid.
        /// </summary>
        public bool IsValid { get; set; }

        /// <summary>
        /// Gets or sets the color of the InstrumentLimits.
        /// </summary>
        public QualityControlResultColorDal InstrumentLimitsColor { get; set; }

        /// <summary>
        /// Gets or sets the message of the InstrumentLimits.
        /// </summary>
        public QualityControlMessageDal InstrumentLimitsMessage { get; set; }

        /// <summary>
        /// Gets or sets the color of the UValue.
        /// </summary>
        public QualityControlResultColorDal UValueColor { get; set; }

        /// <summary>
        /// Gets or sets the message of the UValue.
        /// </summary>
        public QualityControlMessageDal UValueMessage { get; set; }

        /// <summary>
        /// Gets or sets the advice string.
        /// </summary>
        public QualityControlMessageDal UValueAdvice { get; set; }

        /// <summary>
        /// Gets or sets the color of the RI.
        /// </summary>
        public QualityControlResultColorDal RIColor { get; set; }

        /// <summary>
        /// Gets or sets the message of the RI.
        /// </summary>
        public QualityControlMessageDal RIMessage { get; set; }

        /// <summary>
        /// Gets or sets the color of the Curvature.
        /// </summary>
        public QualityControlResultColorDal CurvatureColor { get; set; }

        /// <summary>
        /// Gets or sets the message of the Curvature.
        /// </summary>
        public QualityControlMessageDal CurvatureMessage { get; set; }

        /// <summary>
        /// Gets or sets the Residuals Color - DAL.
        /// </summary>
        public QualityControlResultColorDal ResidualsColor { get; set; }

        /// <summary>
        /// Gets or sets the Residuals Message - DAL.
        /// </summary>
        public QualityControlMessageDal ResidualsMessage { get; set; }

        /// <summary>
        /// Gets or sets the ResidualHigh - DAL.
        /// </summary>
        public double ResidualLimitHigh { get; set; }

        /// <summary>
        /// Gets or sets the ResidualLimitLow - DAL.
        /// </summary>
        public double ResidualLimitLow { get; set; }
    }
}
