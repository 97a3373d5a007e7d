/*
 * Exposes text and flags for showing a plot group template's boundary, sensitivity and PLA
 * settings. Every property reads the model on each get, so nothing is cached. The boundary label
 * and value properties work as a pair. Ranking mode overrides the boundary value type and shows
 * PercentHits. Otherwise the value type picks both the label and the number format, and a null
 * Value is formatted as NaN.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Solrato.Platform20.Common.Formatting;
using Solrato.Platform20.Evaluation.EvaluationManagement.EvaluationMethods;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.CutoffRanking;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.Template;
using Solrato.Platform20.Evaluation.PlotPresentation.ViewModels.CurveAnalysis;

namespace Solrato.Platform20.Evaluation.PlotPresentation.ViewModels.Template
{
	public class PlotGroupTemplateViewModel : EvaluationMethodGroupViewModel
	{
		PlotGroupTemplateModel Model { get; set; }

		public string BoundariesModeText { get { return ToDisplayName(Model.BoundariesMode); } }

		public string BoundaryValueTypeText {
			get
			{
				// Ranking is checked before the value type, so in that mode the value type is
				// ignored.
				if (Model.BoundariesMode == BoundariesMode.Ranking) {
					return "% Hits Entered:";
				}
				switch (Model.BoundaryValueType)
				{
					case BoundaryValueType.Undefined:
						// An undefined value type has text only under manual cut-off, where it
						// pairs with "(Empty)" from BoundaryValueText. In other modes both
						// properties return null.
						return Model.BoundariesMode == BoundariesMode.CutOffManual ? "Response:" : null;
					case BoundaryValueType.Response:
						return "Response:";
					case BoundaryValueType.StandardDeviation:
						return "No. of SD:";
					case BoundaryValueType.PercentWithoutBindingBehaviorMarkerAboveCutOff:
						return "Percent:";
					case BoundaryValueType.BindingLevel:
						return "% Hits Entered:";
					default:
						return null;
				}
			}
		}

		public string BoundaryValueText
		{
			get
			{
				if (Model.BoundariesMode == BoundariesMode.Ranking)
				{
					return Formatter.WithNoDecimals(Model.PercentHits);
				}
				switch (Model.BoundaryValueType)
				{
					case BoundaryValueType.Undefined:
						return Model.BoundariesMode == BoundariesMode.CutOffManual ? "(Empty)" : null;
					case BoundaryValueType.Response:
						// A missing Value is passed to the formatter as double.NaN rather than
						// null.
						return Formatter.WithTwoDecimals(Model.Value ?? double.NaN);
					case BoundaryValueType.StandardDeviation:
						return Formatter.WithThreeSignificantDigits(Model.Value ?? double.NaN);
					case BoundaryValueType.PercentWithoutBindingBehaviorMarkerAboveCutOff:
						return Formatter.WithTwoDecimals(Model.Value ?? double.NaN);
					case BoundaryValueType.BindingLevel:
						return Formatter.WithNoDecimals(Model.Value ?? double.NaN);
					default:
						return null;
				}
			}
		}
	
		public bool IsBoundariesActive { get { return Model.BoundariesMode != BoundariesMode.None; } }
		public bool IsBindingLevelScreen { get { return Model.BoundariesMode == BoundariesMode.Ranking; } }

		public string SlopeSetting { get { return GetText(Model.SlopeSettingIndex); } }
		public string SlowDissociationSetting { get { return GetText(Model.SlowDissociationSettingIndex); } }
		public string RLargerThanRmaxSetting { get { return GetText(Model.RLargerThanRmaxSettingIndex); } }

		/// <summary>
		/// PassThroughNonNull runs inside the base-constructor argument. A null model therefore
		/// throws ArgumentNullException before GroupId is read from it.
		/// </summary>
		public PlotGroupTemplateViewModel(string name, PlotGroupTemplateModel model) : base(name, PassThroughNonNull(model).GroupId)
		{
			if (model == null)
			{
				throw new ArgumentNullException(nameof(model));
			}
			Model = model;
		}

		static PlotGroupTemplateModel PassThroughNonNull(PlotGroupTemplateModel model)
		{
			if (model == null)
			{
				throw new ArgumentNullException(nameof(model));
			}
			return model;
		}

		/// <summary>
		/// The index is zero-based for display: 0 gives "Sensitivity 1" and 2 gives "Sensitivity
		/// 3", formatted with the current culture.
		/// </summary>
		static string GetText(int settingIndex)
		{
			return string.Format(CultureInfo.CurrentCulture, "Sensitivity {0}", 1 + settingIndex);
		}

		/// <summary>
		/// Labels for the five boundary modes. ToDisplayName indexes this directly, so a mode
		/// missing here throws KeyNotFoundException.
		/// </summary>
		static readonly Dictionary<BoundariesMode, string> BoundaryMode = new Dictionary<BoundariesMode, string>
		{
			{BoundariesMode.None, "None"},
			{BoundariesMode.Ranking, "Ranking"},
			{BoundariesMode.CutOffControlBased, "Control based cut-off"},
			{BoundariesMode.CutOffManual, "Manual cut-off"},
			{BoundariesMode.CutOffBindingLevelScreen, "Binding level screen cut-off"}
		};

		public bool IsPla { get {return Model.IsPlaActive; } }
		/// <summary>
		/// Declared with new, hiding base members of the same name. The value is formatted through
		/// the curve-analysis table display helper.
		/// </summary>
		public new string PlaLow { get { return CurveAnalysisValueDisplay.TableValueDouble2String(Model.PlaLow); } }
		public new string PlaHigh { get { return CurveAnalysisValueDisplay.TableValueDouble2String(Model.PlaHigh); } }

		public static string ToDisplayName(BoundariesMode boundaryMode)
		{
			return BoundaryMode[boundaryMode];
		}
	}
}
