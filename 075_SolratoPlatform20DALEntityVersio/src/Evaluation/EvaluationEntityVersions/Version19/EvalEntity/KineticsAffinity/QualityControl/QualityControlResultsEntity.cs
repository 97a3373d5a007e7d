/*
 * Records the quality-control outcome for a fit: an overall IsValid flag, a color and message for
 * each check (instrument limits, U-value, RI, curvature and residuals), and the residual limits.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.KineticsAffinity.QualityControl
{
    public class QualityControlResultsEntity
    {
        /// <summary>
        /// IsValid is stored on its own; this class does not derive it from the colors below.
        /// </summary>
        public bool IsValid { get; set; }

        public QualityControlResultColorDal InstrumentLimitsColor { get; set; }
        public QualityControlMessageDal InstrumentLimitsMessage { get; set; }

        public QualityControlResultColorDal UValueColor { get; set; }
        public QualityControlMessageDal UValueMessage { get; set; }
        /// <summary>
        /// The U-value check is the only one that carries a separate advice message.
        /// </summary>
        public QualityControlMessageDal UValueAdvice { get; set; }

        public QualityControlResultColorDal RIColor { get; set; }
        public QualityControlMessageDal RIMessage { get; set; }

        public QualityControlResultColorDal CurvatureColor { get; set; }
        public QualityControlMessageDal CurvatureMessage { get; set; }

        public QualityControlResultColorDal ResidualsColor { get; set; }
        public QualityControlMessageDal ResidualsMessage { get; set; }

        /// <summary>
        /// Both limits default to 0 until set, and nothing here enforces that ResidualLimitHigh is
        /// above ResidualLimitLow.
        /// </summary>
        public double ResidualLimitHigh { get; set; }
        public double ResidualLimitLow { get; set; }
    }
}
