namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.KineticsAffinity.QualityControl
{
    /// <summary>
    /// Represents the <see cref="QualityControlResultsEntity"/> class.
    /// </summary>
    public class QualityControlResultsEntity
    {
        /// <summary>
        /// Gets or sets a value indicating whether the result of the quality control is valid.
        /// </summary>
        /// <value><c>true</c> if the result of the quality control is valid; otherwise, <c>false</c>.</value>
        public bool IsValid { get; set; }

        /// <summary>
        /// Gets or sets the color of the RMax instrument limit.
        /// </summary>
        /// <value>The color of the RMax instrument limit.</value>
        public QualityControlResultColorDal InstrumentLimitsColor { get; set; }

        /// <summary>
        /// Gets or sets the RMax instrument limit message.
        /// </summary>
        /// <value>The RMax instrument limit message.</value>
        public QualityControlMessageDal InstrumentLimitsMessage { get; set; }

        /// <summary>
        /// Gets or sets the color of the u value.
        /// </summary>
        /// <value>The color of the u value.</value>
        public QualityControlResultColorDal UValueColor { get; set; }

        /// <summary>
        /// Gets or sets the u value message.
        /// </summary>
        /// <value>The u value message.</value>
        public QualityControlMessageDal UValueMessage { get; set; }

        /// <summary>
        /// Gets or sets the u value advice.
        /// </summary>
        /// <value>The u value advice.</value>
        public QualityControlMessageDal UValueAdvice { get; set; }

        /// <summary>
        /// Gets or sets the color of the RI.
        /// </summary>
        /// <value>The color of the RI.</value>
        public QualityControlResultColorDal RIColor { get; set; }

        /// <summary>
        /// Gets or sets the RI message.
        /// </summary>
        /// <value>The RI message.</value>
        public QualityControlMessageDal RIMessage { get; set; }

        /// <summary>
        /// Gets or sets the color of the curvature.
        /// </summary>
        /// <value>The color of the curvature.</value>
        public QualityControlResultColorDal CurvatureColor { get; set; }

        /// <summary>
        /// Gets or sets the curvature message.
        /// </summary>
        /// <value>The curvature message.</value>
        public QualityControlMessageDal CurvatureMessage { get; set; }

        /// <summary>
        /// Gets or sets the color of the residuals.
        /// </summary>
        /// <value>The color of the residuals.</value>
        public QualityControlResultColorDal ResidualsColor { get; set; }

        /// <summary>
        /// Gets or sets the residuals message.
        /// </summary>
        /// <value>The residuals message.</value>
        public QualityControlMessageDal ResidualsMessage { get; set; }

        /// <summary>
        /// Gets or sets the residual limit high.
        /// </summary>
        /// <value>The residual limit high.</value>
        public double ResidualLimitHigh { get; set; }

        /// <summary>
        /// Gets or sets the residual limit low.
        /// </summary>
        /// <value>The residual limit low.</value>
        public double ResidualLimitLow { get; set; }
    }
}
