/*
 * Exposes a persisted ChartSettingsEntity to the chart settings UI, forwarding nearly every
 * property straight to an entity field without keeping a copy. The legend placement is converted
 * between the DAL enum and the model enum by matching member names. The X and Y axis models wrap
 * the same entity behind a common axis interface, so grid-line flags set through an axis model or
 * through ChartSettingsModel land in the same field. The reference-line curve number is the
 * exception: the model keeps its own copy and writes it to the entity only while the line is
 * shown.
 */
using Solrato.Platform20.Common.CurveMath;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.ChartSettings;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.ChartSettings
{
    public class ChartSettingsModel
    {
        public ChartSettingsModel(ChartSettingsEntity entity)
        {
            Entity = entity;
            XAxisScale = new XAxisScaleModel(Entity);
            YAxisScale = new YAxisScaleModel(Entity);
            // Seeds the model copy from the stored number, so a saved number is kept even if the
            // line is currently hidden.
            _referenceLineCurveNumberInModel = Entity.ReferenceLineCurveNumber;
        }

        /// <summary>
        /// Defaults for a new chart: both axes auto-scaled and an empty color name. All other
        /// fields keep their type defaults.
        /// </summary>
        public static ChartSettingsEntity CreateDefaultEntity()
        {
            return new ChartSettingsEntity
            {
                IsXAutoScale = true,
                IsYAutoScale = true,
                SelectedColorByName = ""
            };
        }

        private ChartSettingsEntity Entity { get; }

        public LegendPlacementLocation LegendPlacementLocation
        {
            // Converted by enum member name in both directions, so the two enums must share the
            // names in use.
            get => Entity.LegendPlacementLocation.MapByName<LegendPlacementLocation>();
            set => Entity.LegendPlacementLocation = value.MapByName<LegendPlacementLocationEnumDal>();
        }

        public bool IsReferenceLineShown
        {
            get => Entity.IsReferenceLineShown;
            // Setting true also copies the model's current curve number into the entity. Setting
            // false leaves the entity's last number untouched.
            set
            {
                Entity.IsReferenceLineShown = value;
                UpdateCurveNumberInEntityIfShown();
            }
        }

        /// <summary>
        /// The getter returns the model copy, which can differ from the entity while the line is
        /// hidden.
        /// </summary>
        public int ReferenceLineCurveNumber
        {
            get => _referenceLineCurveNumberInModel;
            set
            {
                _referenceLineCurveNumberInModel = value;
                UpdateCurveNumberInEntityIfShown();
            }
        }

        /// <summary>
        /// Example: with the line shown and number 2, hide the line and set the number to 5. The
        /// entity keeps 2 while the model returns 5. Showing the line again writes 5.
        /// </summary>
        private void UpdateCurveNumberInEntityIfShown()
        {
            if (Entity.IsReferenceLineShown)
            {
                // only keep last curve number as long as line is being shown
                Entity.ReferenceLineCurveNumber = _referenceLineCurveNumberInModel;
            }
        }

        public double ReferenceLineXValue
        {
            get => Entity.ReferenceLineXValue;
            set => Entity.ReferenceLineXValue = value;
        }

        public bool IsMajorXGridLinesShown
        {
            get => Entity.IsMajorXGridLinesShown;
            set => Entity.IsMajorXGridLinesShown = value;
        }

        public bool IsMinorXGridLinesShown
        {
            get => Entity.IsMinorXGridLinesShown;
            set => Entity.IsMinorXGridLinesShown = value;
        }

        public bool IsMajorYGridLinesShown
        {
            get => Entity.IsMajorYGridLinesShown;
            set => Entity.IsMajorYGridLinesShown = value;
        }

        public bool IsMinorYGridLinesShown
        {
            get => Entity.IsMinorYGridLinesShown;
            set => Entity.IsMinorYGridLinesShown = value;
        }

        public IAxisScaleModel XAxisScale { get; }
        public IAxisScaleModel YAxisScale { get; }

        public string SelectedColorByName
        {
            get => Entity.SelectedColorByName;
            set => Entity.SelectedColorByName = value;
        }

        /// <summary>
        /// Holds the latest curve number even while the entity is not being updated.
        /// </summary>
        private int _referenceLineCurveNumberInModel;
    }

    /// <summary>
    /// X-axis view of the shared entity. IsLogarithmicScale is a read-only alias of IsLogarithmic
    /// for the log-scale provider interface.
    /// </summary>
    internal class XAxisScaleModel : IAxisScaleModel, IAxisLogScaleProvider
    {
        private readonly ChartSettingsEntity _entity;

        public bool IsAutoScale
        {
            get => _entity.IsXAutoScale;
            set => _entity.IsXAutoScale = value;
        }

        public bool IsLogarithmic
        {
            get => _entity.IsXLogarithmic;
            set => _entity.IsXLogarithmic = value;
        }

        public bool IsLogarithmicScale => IsLogarithmic;

        public FloatRange Scale
        {
            // A new FloatRange is built on every get, so changing the returned value does not
            // touch the entity. Assigning Scale stores its Min and Max as given.
            get => new FloatRange(_entity.MinXScale, _entity.MaxXScale);
            set
            {
                _entity.MinXScale = value.Min;
                _entity.MaxXScale = value.Max;
            }
        }

        public bool IsMajorGridLinesShown
        {
            get => _entity.IsMajorXGridLinesShown;
            set => _entity.IsMajorXGridLinesShown = value;
        }

        public bool IsMinorGridLinesShown
        {
            get => _entity.IsMinorXGridLinesShown;
            set => _entity.IsMinorXGridLinesShown = value;
        }

        internal XAxisScaleModel(ChartSettingsEntity entity)
        {
            _entity = entity;
        }
    }

    /// <summary>
    /// Y-axis counterpart of XAxisScaleModel, mapped to the Y fields of the same entity.
    /// </summary>
    internal class YAxisScaleModel : IAxisScaleModel, IAxisLogScaleProvider
    {
        private readonly ChartSettingsEntity _entity;

        public bool IsAutoScale
        {
            get => _entity.IsYAutoScale;
            set => _entity.IsYAutoScale = value;
        }

        public bool IsLogarithmic
        {
            get => _entity.IsYLogarithmic;
            set => _entity.IsYLogarithmic = value;
        }

        public bool IsLogarithmicScale => IsLogarithmic;

        public FloatRange Scale
        {
            get => new FloatRange(_entity.MinYScale, _entity.MaxYScale);
            set
            {
                _entity.MinYScale = value.Min;
                _entity.MaxYScale = value.Max;
            }
        }

        public bool IsMajorGridLinesShown
        {
            get => _entity.IsMajorYGridLinesShown;
            set => _entity.IsMajorYGridLinesShown = value;
        }

        public bool IsMinorGridLinesShown
        {
            get => _entity.IsMinorYGridLinesShown;
            set => _entity.IsMinorYGridLinesShown = value;
        }

        internal YAxisScaleModel(ChartSettingsEntity entity)
        {
            _entity = entity;
        }
    }
}
