/*
 * Nine independent visibility flags for the kinetics view, covering thumbnails, charts, tables,
 * settings, the on/off-rate and Kd maps, excluded data and curve markers; nothing ties one flag to
 * another.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.KineticsAffinity.Settings
{
    public class KineticsGuiStateEntity
    {
        #region Properties

        public bool IsThumbnailsVisible { get; set; }

        public bool IsChartsVisible { get; set; }

        public bool IsTableVisible { get; set; }

        public bool IsSettingsVisible { get; set; }

        public bool IsExcludedDataShown { get; set; }

        public bool IsResultTableVisible { get; set; }

        public bool IsOnOffRateMapVisible { get; set; }

        public bool IsKdMapVisible { get; set; }

        public bool IsCurveMarkersShown { get; set; }

        #endregion
    }
}
