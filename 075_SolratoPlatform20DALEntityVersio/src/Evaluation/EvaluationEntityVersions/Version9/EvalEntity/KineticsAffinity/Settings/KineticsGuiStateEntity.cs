/*
 * Holds nine flags for the kinetics view. Seven record which parts of the view are visible, and
 * two record whether excluded data and curve markers are shown.
 */
using System; 
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version9.EvalEntity.KineticsAffinity.Settings
{
	public class KineticsGuiStateEntity
	{
		public bool IsThumbnailsVisible { get; set; }

		public bool IsChartsVisible { get; set; }

		public bool IsTableVisible { get; set;}

		public bool IsSettingsVisible { get; set; }

		public bool IsExcludedDataShown { get; set; }

		public bool IsResultTableVisible { get; set; }

		public bool IsOnOffRateMapVisible { get; set; }

		public bool IsKdMapVisible { get; set; }

        public bool IsCurveMarkersShown { get; set; }
	}
}
