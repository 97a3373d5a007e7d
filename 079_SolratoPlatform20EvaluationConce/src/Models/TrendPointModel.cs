/*
 * Wraps a stored trend point and exposes its expected concentration and interpolated measured
 * value, which CalibrationTrendCurveModel.Fit reads as x and y. Both values are copied in the
 * constructor, so later changes to the entity do not show here. AddTo adds the wrapped entity
 * object itself, and CreateDefaultEntity builds a new entity from the two values.
 */
using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Concentration;

// ReSharper disable InconsistentNaming

namespace Solrato.Platform20.Evaluation.ConcentrationBusiness.Models
{
    public class TrendPointModel
    {
        private readonly TrendPointEntity _trendPointEntity;

        public float ExpectedConcentration { get; }
        public double InterpolatedMeasuredValue { get; }

        public TrendPointModel(TrendPointEntity trendPointEntity)
        {
            _trendPointEntity = trendPointEntity;

            ExpectedConcentration = trendPointEntity.ExpectedConcentration;
            InterpolatedMeasuredValue = trendPointEntity.InterpolatedMeasuredValue;
        }

        public void AddTo(ICollection<TrendPointEntity> trendPoints)
        {
            trendPoints.Add(_trendPointEntity);
        }

        public static TrendPointEntity CreateDefaultEntity(float expectedConcentration, double interpolatedMeasuredValue)
        {
            return new TrendPointEntity
            {
                ExpectedConcentration = expectedConcentration,
                InterpolatedMeasuredValue = interpolatedMeasuredValue
            };
        }
    }
}
