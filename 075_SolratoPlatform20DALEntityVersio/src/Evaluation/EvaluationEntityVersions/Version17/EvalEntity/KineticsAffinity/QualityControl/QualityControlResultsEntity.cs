/*
 * Stores quality-check outcomes: an overall validity flag, then a colour and message for each
 * check (instrument limits, UValue, RI, curvature and residuals), plus a high and low residual
 * limit.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.KineticsAffinity.QualityControl
{
    public class QualityControlResultsEntity
    {
        public bool IsValid { get; set; }

        public QualityControlResultColorDal InstrumentLimitsColor { get; set; }

        public QualityControlMessageDal InstrumentLimitsMessage { get; set; }

        public QualityControlResultColorDal UValueColor { get; set; }

        public QualityControlMessageDal UValueMessage { get; set; }

        /// <summary>
        /// Only the UValue check carries an extra advice message beside its colour and message.
        /// </summary>
        public QualityControlMessageDal UValueAdvice { get; set; }

        public QualityControlResultColorDal RIColor { get; set; }

        public QualityControlMessageDal RIMessage { get; set; }

        public QualityControlResultColorDal CurvatureColor { get; set; }

        public QualityControlMessageDal CurvatureMessage { get; set; }

        public QualityControlResultColorDal ResidualsColor { get; set; }

        public QualityControlMessageDal ResidualsMessage { get; set; }

        /// <summary>
        /// The residual band is stored as two separate doubles, both 0 by default; nothing here
        /// keeps low below high.
        /// </summary>
        public double ResidualLimitHigh { get; set; }

        public double ResidualLimitLow { get; set; }
    }
}
