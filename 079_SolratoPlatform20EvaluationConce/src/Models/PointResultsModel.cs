/*
 * Wraps one PointResultsEntity and exposes its values, reading and writing most of them straight
 * through to the entity. Measured and calculated concentrations are each wrapped once in a
 * ConcentrationValueModel at construction, and new values are copied into those wrappers instead
 * of replacing them. Assigning concentrations resets the aggregate values and recomputes the
 * percent of the expected concentration, so aggregates have to be set after concentrations, not
 * before.
 */
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Concentration;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;

namespace Solrato.Platform20.Evaluation.ConcentrationBusiness.Models
{
    public class PointResultsModel
    {
        private readonly PointResultsEntity _pointResultsEntity;
        public double? MeasuredValue
        {
            get => _pointResultsEntity.MeasuredValue;
            // Public setter used for the normalized value; it writes into the entity with no
            // further checks.
            set => _pointResultsEntity.MeasuredValue = value;
        }

        public float? ExpectedConcentration => _pointResultsEntity.ExpectedConcentration;
        public int? CalibrationCurveNumber => _pointResultsEntity.CalibrationCurveNumber;
        public ConcentrationValueModel MeasuredConcentration { get; }

        public ConcentrationValueModel CalculatedConcentration { get; }

        public double? ComparedToExpectedPercent
        {
            get => _pointResultsEntity.ComparedToExpectedPercent;
            // The setter is private because the value is always derived in
            // CalculateComparedToExpectedPercent.
            private set => _pointResultsEntity.ComparedToExpectedPercent = value;
        }

        public float? AverageCalculatedConcentration => _pointResultsEntity.AverageCalculatedConcentration;
        public double? AverageComparedToExpectedPercent => _pointResultsEntity.AverageComparedToExpectedPercent;
        public double? CoefficientOfVariationPercent => _pointResultsEntity.CoefficientOfVariationPercent;

        public PointResultsModel(
            PointResultsEntity pointResultsEntity)
        {
            // The entity is not null-checked; a null entity throws NullReferenceException on the
            // next line.
            _pointResultsEntity = pointResultsEntity;
            MeasuredConcentration = new ConcentrationValueModel(_pointResultsEntity.MeasuredConcentration);
            CalculatedConcentration = new ConcentrationValueModel(_pointResultsEntity.CalculatedConcentration);
        }

        public void AssignConcentrations(
            ConcentrationValueModel measuredConcentration,
            ConcentrationValueModel calculatedConcentration,
            int? calibrationCurveNumber)
        {
            // CopyFrom is called on the wrappers built in the constructor, so those same instances
            // stay in place for anyone holding them.
            this.MeasuredConcentration.CopyFrom(measuredConcentration);
            this.CalculatedConcentration.CopyFrom(calculatedConcentration);
            this._pointResultsEntity.CalibrationCurveNumber = calibrationCurveNumber;
            // The old averages and CV came from earlier concentrations, so they are cleared before
            // anything else can read them as current.
            this.ClearAggregateValues();
            this.CalculateComparedToExpectedPercent();
        }

        public void ClearAggregateValues()
        {
            _pointResultsEntity.AverageCalculatedConcentration = null;
            _pointResultsEntity.AverageComparedToExpectedPercent = null;
            _pointResultsEntity.CoefficientOfVariationPercent = null;
        }

        public void AssignAggregateValues(
            float? averageCalculatedConcentration,
            double? averageComparedToExpectedPercent,
            double? coefficientOfVariationPercent)
        {
            this._pointResultsEntity.AverageCalculatedConcentration = averageCalculatedConcentration;
            this._pointResultsEntity.AverageComparedToExpectedPercent = averageComparedToExpectedPercent;
            this._pointResultsEntity.CoefficientOfVariationPercent = coefficientOfVariationPercent;
        }

        private void CalculateComparedToExpectedPercent()
        {
            // Null unless there is a positive expected concentration and a calculated equal-to
            // value; this also prevents division by zero.
            if (!this.ExpectedConcentration.HasValue ||
                this.ExpectedConcentration.Value <= 0 ||
                !this.CalculatedConcentration.EqualToValue.HasValue)
            {
                this.ComparedToExpectedPercent = null;
            }
            else
            {
                // Computed in double. For example, calculated 1.5 and expected 2.0 give 100.0 ×
                // 1.5 / 2.0 = 75.0, and 2.4 against 2.0 gives 120.0.
                this.ComparedToExpectedPercent = 100.0 *
                    this.CalculatedConcentration.EqualToValue.Value /
                    this.ExpectedConcentration.Value;
            }
        }

        public static PointResultsEntity CreateDefaultEntity(
            double? measuredValue,
            float? expectedConcentration)
        {
            // Both concentration entities come from the value model's default factory, and
            // aggregates and the compared percent are left unset.
            return new PointResultsEntity
            {
                MeasuredValue = measuredValue,
                ExpectedConcentration = expectedConcentration,
                MeasuredConcentration = ConcentrationValueModel.CreateDefaultEntity(),
                CalculatedConcentration = ConcentrationValueModel.CreateDefaultEntity()
            };
        }
    }
}
