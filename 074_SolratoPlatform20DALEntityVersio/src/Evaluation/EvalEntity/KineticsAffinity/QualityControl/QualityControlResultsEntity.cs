/*
 * Records the outcome of quality control for a fit: an overall IsValid flag and, for each of five
 * checks (instrument limits, U-value, RI, curvature, residuals), a result color and a message,
 * with an extra advice message for the U-value check. Two doubles keep the high and low residual
 * limits beside those results. Nothing in the entity ties IsValid to the colors, so whoever fills
 * it sets every value.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.KineticsAffinity.QualityControl
{
    public class QualityControlResultsEntity
    {
        public bool IsValid { get; set; }
        public QualityControlResultColorDal InstrumentLimitsColor { get; set; }
        public QualityControlMessageDal InstrumentLimitsMessage { get; set; }
        public QualityControlResultColorDal UValueColor { get; set; }
        public QualityControlMessageDal UValueMessage { get; set; }
        public QualityControlMessageDal UValueAdvice { get; set; }
        public QualityControlResultColorDal RIColor { get; set; }
        public QualityControlMessageDal RIMessage { get; set; }
        public QualityControlResultColorDal CurvatureColor { get; set; }
        public QualityControlMessageDal CurvatureMessage { get; set; }
        public QualityControlResultColorDal ResidualsColor { get; set; }
        public QualityControlMessageDal ResidualsMessage { get; set; }
        public double ResidualLimitHigh { get; set; }
        public double ResidualLimitLow { get; set; }
    }
}
