/*
 * Exposes the right plot axis settings by reading and writing straight through to a
 * RightAxisSettingsEntity. The two grid line flags are the exception: they are auto-properties
 * held only on this model.
 */
using System.ComponentModel;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Plot;
using Solrato.Platform20.Common.CurveMath;
using Solrato.Platform20.Evaluation.EvaluationManagement.ChartSettings;

namespace Solrato.Platform20.Evaluation.PlotBusiness.Models
{
    /// <summary>
    /// A model that provides access to the plot axis controls.
    /// </summary>
    public class RightAxisSettingsModel : IAxisScaleModel, IAxisLogScaleProvider
    {
        #region Members

        private readonly RightAxisSettingsEntity _entity;

        #endregion Members

        [DisplayName("Logarithmic")]
        [Description("If checked, the actual axis will be displayed logarithmically")]
        public bool IsLogarithmic
        {
            get { return _entity.IsLogarithmic; }
            set { _entity.IsLogarithmic = value; }
        }

        [DisplayName("LogarithmicScale")]
        [Description("If checked, the actual axis will be displayed logarithmically")]        
        public bool IsLogarithmicScale
        {
            // Read-only mirror of IsLogarithmic, so both report the same entity value.
            get { return IsLogarithmic; }
        }

        [DisplayName("Auto scale")]
        [Description("Auto scales the axes so that the whole curve is visible")]        
        public bool IsAutoScale
        {
            get { return _entity.IsAutoscale; }
            set { _entity.IsAutoscale = value; }
        }

        public FloatRange Scale
        {
            // Builds a new FloatRange on each read, so changing the returned value does not reach
            // the entity; assigning Scale writes both bounds.
            get { return new FloatRange(_entity.MinScale, _entity.MaxScale); }
            set
            {
                _entity.MinScale = value.Min;
                _entity.MaxScale = value.Max;
            }
        }

        /// <summary>
        /// Not stored in the entity and defaults to false, so this flag and IsMinorGridLinesShown
        /// exist only on this instance.
        /// </summary>
        public bool IsMajorGridLinesShown
        {
            get; set;
        }

        public bool IsMinorGridLinesShown
        {
            get; set;
        }


        #region Constructors

        public RightAxisSettingsModel(RightAxisSettingsEntity entity)
        {
            // The entity is not null-checked here; any property access on a model built with null
            // throws.
            _entity = entity;
        }

        #endregion Constructors

    }
}
