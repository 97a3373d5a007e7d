/*
 * Records the quality-control outcome of one fit. It keeps an overall validity flag and, for each
 * check (instrument limits, U-value, RI, curvature, residuals), a result color paired with a
 * message. It also stores an extra U-value advice message and the high and low residual limits.
 */
using System;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.KineticsAffinity.QualityControl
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
