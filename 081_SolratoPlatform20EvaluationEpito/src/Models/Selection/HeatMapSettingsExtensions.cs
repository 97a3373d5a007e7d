/*
 * Maps the two heat-map selection enums, mirroring and toggle, to labels shown to the user,
 * through extension methods. Each method switches on the value and throws ArgumentException for
 * anything outside its two named cases, so a new enum member needs its own case here before it can
 * be displayed.
 */
using System;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EpitopeBinning;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.HeatMap.Filtering;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.HeatMap.Sorting;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.HeatMap;

namespace Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models.Selection
{
	public static class HeatMapSettingsExtensions
	{
		public static string DisplayName(this EpitopeBinningHeatMapSelectionMirroringSetting setting)
		{
			switch ( setting )
			{
				case EpitopeBinningHeatMapSelectionMirroringSetting.NoMirroring:
					return "Not mirrored";
				case EpitopeBinningHeatMapSelectionMirroringSetting.Mirrored:
					return "Mirrored";
			}
			// Reached only for a value with no case above, such as an integer cast to the enum
			// type.
			throw new ArgumentException("Unknown enum value", nameof(setting));
		}


		public static string DisplayName(this EpitopeBinningHeatMapSelectionToggleSetting setting)
		{
			switch ( setting )
			{
				case EpitopeBinningHeatMapSelectionToggleSetting.NoToggle:
					return "Don't toggle on selection";
				case EpitopeBinningHeatMapSelectionToggleSetting.Toggle:
					return "Toggle selection";
			}
			throw new ArgumentException("Unknown enum value", nameof(setting));
		}
	}
}
