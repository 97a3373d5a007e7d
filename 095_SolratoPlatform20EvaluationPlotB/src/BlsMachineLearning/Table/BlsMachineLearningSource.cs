/*
 * Exposes one machine-learning result column of a curve table, backed by a persisted source entity
 * and a shared BlsMachineLearningModel. The stored column type drives everything else: display
 * name, tooltip, header, unit, numeric formatting and which model query ValueFor runs for a given
 * curve. Text getters derive from each other, so HeaderNameAndUnit builds on HeaderAndName, which
 * builds on HeaderName and Name. Equality and hashing depend only on the column type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Plot.BlsMachineLearning;
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurvePointSource;

namespace Solrato.Platform20.Evaluation.PlotBusiness.Models.BlsMachineLearning.Table
{
    /// <summary>
    /// Real value wrapper on the <see cref="BlsMachineLearningCurveSourceEntity"/>
    /// </summary>
    public class BlsMachineLearningSource : ICurvePointSourceWithLimit
    {
        /// <summary>
        /// Only the column type is read from or written to this entity; the getter and setter of
        /// Type convert on every access, with nothing cached.
        /// </summary>
        private readonly BlsMachineLearningCurveSourceEntity _entity;
        /// <summary>
        /// Shared model that answers all per-curve queries; ValueFor and the Tooltip text depend on
        /// its current state.
        /// </summary>
        private readonly BlsMachineLearningModel _model;

        public BlsMachineLearningColumnType Type
        {
            get { return EnumConverter.MapByNameFast<BlsMachineLearningColumnType>(_entity.Type); }
            set { _entity.Type = EnumConverter.MapByNameFast<BlsMachineLearningColumnTypeDal>(value); }
        }

        public BlsMachineLearningSource(BlsMachineLearningModel model, BlsMachineLearningCurveSourceEntity entity)
        {
            _model = model;
            _entity = entity;
        }

        public string Name
        {
            get
            {
                // Types missing from this switch throw, as in HeaderName and ValueFor, so a new
                // column type must be added to all three or those members fail at runtime.
                switch (Type)
                {
                    case BlsMachineLearningColumnType.PredictCertainty:
                        return "Certainty";
                    case BlsMachineLearningColumnType.ShapeQuality:
                        return "Quality";
                    case BlsMachineLearningColumnType.Classification:
                        return "Classification";
                    case BlsMachineLearningColumnType.BaselineShift:
                        return "Baseline difference";
                    case BlsMachineLearningColumnType.RelativeBindingToReference:
                        return "Binding to reference";
                    default:
                        throw new NotImplementedException();
                }
            }
        }

        public string Tooltip
        {
            get
            {
                switch (Type)
                {
                    case BlsMachineLearningColumnType.BaselineShift:
                        return "Baseline for next cycle - baseline";
                    case BlsMachineLearningColumnType.RelativeBindingToReference:
                        // The tooltip wording follows the model's blank-adjustment flag, which is
                        // read on each access rather than fixed at construction.
                        return _model.IsBlankAdjustmentsActive
                            ? "100*adjusted stability early for reference / adjusted binding early"
                            : "100*relative stability early for reference / relative binding early";
                    default:
                        return string.Empty;
                }
            }
        }

        public string HeaderName
        {
            get
            {
                switch (Type)
                {
                    // The three prediction columns share one header, while the two derived columns
                    // return an empty header so that HeaderAndName falls back to Name alone.
                    case BlsMachineLearningColumnType.PredictCertainty:
                        return "Binder prediction";
                    case BlsMachineLearningColumnType.ShapeQuality:
                        return "Binder prediction";
                    case BlsMachineLearningColumnType.Classification:
                        return "Binder prediction";
                    case BlsMachineLearningColumnType.BaselineShift:
                        return "";
                    case BlsMachineLearningColumnType.RelativeBindingToReference:
                        return "";
                    default:
                        throw new NotImplementedException();
                }
            }
        }

        /// <summary>
        /// Example: ShapeQuality gives "Binder prediction" plus "quality", that is "Binder
        /// prediction quality", while BaselineShift has no header and gives just "Baseline
        /// difference".
        /// </summary>
        public string HeaderAndName => string.IsNullOrEmpty(HeaderName)
            ? Name
            : HeaderName + " " + Name.ToLower(System.Globalization.CultureInfo.CurrentCulture);

        public string Unit
        {
            get
            {
                switch (Type)
                {
                    case BlsMachineLearningColumnType.PredictCertainty:
                        return "%";
                    case BlsMachineLearningColumnType.BaselineShift:
                        return "RU";
                    case BlsMachineLearningColumnType.RelativeBindingToReference:
                        return "%";
                    default:
                        return string.Empty;
                }
            }
        }

        /// <summary>
        /// Example: PredictCertainty gives "Certainty (%)", while ShapeQuality has an empty unit
        /// and gives just "Quality".
        /// </summary>
        public string NameAndUnit => string.IsNullOrEmpty(Unit)
            ? Name
            : Name + " (" + Unit + ")";

        /// <summary>
        /// Example: PredictCertainty gives "Binder prediction certainty (%)", and Classification
        /// has no unit, so it gives "Binder prediction classification".
        /// </summary>
        public string HeaderNameAndUnit => string.IsNullOrEmpty(Unit)
            ? HeaderAndName
            : HeaderAndName + " (" + Unit + ")";

        /// <summary>
        /// Same limit and text for every column type; nothing here reads Type or the model.
        /// </summary>
        public int LimitValue => 4;

        public string LimitText => "(4 or more classifications)";

        /// <summary>
        /// Numeric column types return a float? and the others return a string, boxed as object, so
        /// callers should check IsNumeric or ValueFormatType before treating the value as a number.
        /// </summary>
        public object ValueFor(ICurveModel curve)
        {
            switch (Type)
            {
                case BlsMachineLearningColumnType.PredictCertainty:
                    return GetCertainty(curve.CurveKey);
                case BlsMachineLearningColumnType.ShapeQuality:
                    return GetAnnotationName(curve.CurveKey);
                case BlsMachineLearningColumnType.Classification:
                    return GetClassificationNames(curve.CurveKey);
                case BlsMachineLearningColumnType.BaselineShift:
                    return BaselineShift(curve);
                case BlsMachineLearningColumnType.RelativeBindingToReference:
                    return RelativeBindingToReference(curve);
                default:
                    throw new NotImplementedException();
            }
        }

        private float? GetCertainty(IKey key)
        {
            const float convertToPercentage = 100;
            var certainty = _model.GetProbability(key);
            // The model's probability is scaled to percent, so 0.87 becomes 87, matching the "%"
            // unit.
            return convertToPercentage*certainty;
        }

        private string GetAnnotationName(IKey curveKey)
        {
            var annotation = _model.GetAnnotation(curveKey);
            return BlsAnnotationDisplayName.ToDisplayName(annotation);
        }

        /// <summary>
        /// Static helper that uses no instance state and only delegates to the annotation
        /// display-name mapping.
        /// </summary>
        public static BlsCurveShape ConvertToCurveShape(string id)
        {
            return BlsAnnotationDisplayName.ToShape(id);
        }

        private float? RelativeBindingToReference(ICurveModel curve)
        {
            const float convertToPercentage = 100;
            var relativeBindingToReference = _model.CalculateAdjustedBindingToReference(curve);
            // Ratio scaled to percent: a model ratio of 0.25 becomes 25, shown with the "%" unit.
            return convertToPercentage*relativeBindingToReference;
        }

        private float? BaselineShift(ICurveModel curve)
        {
            return _model.CalculateBaselineShift(curve);
        }

        private string GetClassificationNames(IKey curveKey)
        {
            // Returns null for both a null and an empty classification collection, so the table
            // shows no value; otherwise the display names are joined, for example two
            // classifications become "A, B".
            return _model.GetClassifications(curveKey)?.Any() != true
                ? null
                : string.Join(", ", _model.GetClassifications(curveKey).Select(BlsClassificationDisplayName.ToDisplayName));
        }

        public object ValueForNullToEmpty(ICurveModel curve)
        {
            var value = ValueFor(curve);
            // Replaces a null from ValueFor with the empty annotation placeholder, so callers get
            // a non-null object for any supported type.
            return value ?? BlsAnnotationDisplayName.Empty;
        }

        public List<string> GetClassificationNamesInList(IKey curveKey)
        {
            // Unlike GetClassificationNames, only null yields the single placeholder entry; an
            // empty collection yields an empty list.
            return this._model.GetClassifications(curveKey) == null
                ? new List<string> { BlsAnnotationDisplayName.Empty }
                : this._model.GetClassifications(curveKey).Select(BlsClassificationDisplayName.ToDisplayName).ToList();
        }


        /// <summary>
        /// Lists the same three types as the numeric branch of ValueFormatType; both must change
        /// together.
        /// </summary>
        public bool IsNumeric => Type == BlsMachineLearningColumnType.PredictCertainty ||
                                 Type == BlsMachineLearningColumnType.BaselineShift ||
                                 Type == BlsMachineLearningColumnType.RelativeBindingToReference;

        public ValueFormatType ValueFormatType
        {
            get
            {
                switch (Type)
                {
                    case BlsMachineLearningColumnType.PredictCertainty:
                    case BlsMachineLearningColumnType.BaselineShift:
                    case BlsMachineLearningColumnType.RelativeBindingToReference:
                        return ValueFormatType.ThreeDigitsFixedPointOrScientific;
                }

                // All remaining types, including any that Name would reject, fall through to text
                // formatting.
                return ValueFormatType.Text;
            }
        }

        /// <summary>
        /// Two sources with the same column type compare equal even if they wrap different entities
        /// or models.
        /// </summary>
        protected bool Equals(BlsMachineLearningSource other) => Equals(Type, other.Type);

        public override bool Equals(Object obj)
        {
            if (obj == null) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (obj.GetType() != GetType()) return false;
            return Equals((BlsMachineLearningSource) obj);
        }

        /// <summary>
        /// The hash reads Type from the entity, so changing Type on a source already stored in a
        /// hash set or dictionary makes it unreachable there.
        /// </summary>
        public override int GetHashCode() => Type.GetHashCode();

        /// <summary>
        /// Static object.Equals handles reference identity and a null on either side before calling
        /// the overridden Equals.
        /// </summary>
        public static bool operator ==(BlsMachineLearningSource left, BlsMachineLearningSource right) => Equals(left, right);
        public static bool operator !=(BlsMachineLearningSource left, BlsMachineLearningSource right) => !Equals(left, right);
    }
}
