using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version8.EvalEntity.EvaluationCommon;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version8.EvalEntity.EvaluationCommon.ChartSettings;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version8.EvalEntity.EvaluationCommon.CurveFilter;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version8.EvalEntity.EvaluationCommon.CurveGrouping;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version8.EvalEntity.EvaluationCommon.CurveInjection;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version8.EvalEntity.EvaluationCommon.MarkerAssignment;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version8.EvalEntity.EvaluationCommon.RemoveRanges;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version8.EvalEntity.KineticsAffinity.ResultTable;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version8.EvalEntity.Plot.ReportPointAdjustment;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version8.EvalEntity.KineticsAffinity.Settings
{
    // WARNING the fields of following ENTITIES will be imported by DataTypeCompare.xml to
    // Solrato.Platform20.DAL.Entity.EvaluationEntity to automatically provide a list of all bindable values. So don't forget to update BindableValue.cs
    public class KineticsEntity : EvaluationItemEntity
    {
        // main body
        // ========= 

        public KineticsGuiStateEntity GuiState { get; set; }
        /// <summary>
        /// Purpose given to new series when they are created.
        /// </summary>
        public KineticsAffinityPurposeDal DefaultPurpose { get; set; }
        /// <summary>
        /// May be null after loading; callers must check before iterating.
        /// </summary>
        public List<SeriesEntity> SeriesList { get; set; }

        // Curve/series filter
        public CurveFilterEntity CurveFilter { get; set; }
        /// <summary>
        /// Grouping of curves into series; GroupingMode below decides how it is applied.
        /// </summary>
        public GroupingEntity Grouping { get; set; }

        // Samples settings
        // ----------------

        public ChartSettingsEntity SamplesChartSettings { get; set; }
        /// <summary>
        /// Each chart keeps its own settings and caption pair, so changing one chart never touches
        /// another.
        /// </summary>
        public ChartCaptionEntity SamplesChartCaption { get; set; }

        // Blanks settings
        // ---------------

        public ChartSettingsEntity BlanksChartSettings { get; set; }
        /// <summary>
        /// Blank-curve chart, kept apart from the sample chart settings.
        /// </summary>
        public ChartCaptionEntity BlanksChartCaption { get; set; }

        // residuals settings
        // ------------------

        public ChartSettingsEntity ResidualsChartSettings { get; set; }
        /// <summary>
        /// Residual chart of the fits.
        /// </summary>
        public ChartCaptionEntity ResidualsChartCaption { get; set; }

        // affinityChart settings
        // ---------------------
        public ChartSettingsEntity AffinityChartSettings { get; set; }
        /// <summary>
        /// Affinity chart; OnOffRateEntity holds a second affinity chart setting of its own.
        /// </summary>
        public ChartCaptionEntity AffinityChartCaption { get; set; }


        // Thumbnail settings
        // ------------------

        public KineticsThumbnailSettingsEntity ThumbnailSettings { get; set; }

        /// <summary>
        /// Marker per curve or series, restored with the evaluation.
        /// </summary>
        public MarkerAssignmentsEntity MarkerAssignments { get; set; }

        // Also populated directly during deserialization.
        public VariableAndResponseInjectionsEntity VariableAndResponseInjections { get; set; }


        // table settings
        // ------------------

        public ResultTableEntity ResultTable { get; set; }
        // This is a filter specified by the user in a sub-element.
        // As a result, the Bindable value shows whether the rejected
        // rows should be included in the calculation or not
        // Even if this value is at the top view model level,
        // it is based on the include/exclude mechanism of the
        // plot view model.
        public bool ShowRejected { get; set; }
        /// <summary>
        /// An evaluation saved without this value gets the enum default on load, which is why the
        /// default keeps older files working.
        /// </summary>
        public KineticGroupingModeDal GroupingMode { get; set; } //  Default is GroupingAndNumberingMode.GroupingMode for backwards-compatibility

        // Affinity interval
        public AffinityRangeAllSeriesSettingsEntity AffinityRangeSettingsEntity { get; set; }

        #region Fresh from post-6 to general entity

        /// <summary>
        /// Same adjustment structure as used by plots, so both kinds of evaluation share one
        /// format.
        /// </summary>
        public ReportPointAdjustmentEntity ReportPointAdjustmentEntity { get; set; }

        /// <summary>
        /// Axis ranges for the sample chart.
        /// </summary>
        public ChartRangesEntity SampleChartRanges { get; set; }

        #endregion

        #region In management service after refactoring (therefore new, was not there before)

        // In contrast to the original implementation the blank subtraction will not be applied in the GUI and
        // interpolated y-values anymore; instead it is applied and stored in similar form to the library structure. Hence, a marker attribute
        // for blank subtraction status and corrspnding blankId is not needed anymore in the plot xml structure.

        // Therefore the ReportPointModelEntity and its Backup class have been modified. The same applies to the curve storage model as stored in the .DB file.

        // But since we still want to store the settings for the controls in the evaluation, he have to store	
        // 1. the new states of the type IncludeControlState

        // Note: The fit settings for each control per window, in GUI called "ControlSettings" are now stored as well in the evaluation
        // but not as new evaluation items; instead the FormulaSubstitutionGraphItem observes the controls collection of the analysis model and gets restored in HandleXml

        public OnOffRateEntity OnOffRateEntity { get; set; }

        // For remove Injection, instead of flag IsRange in ReportPointModelEntity
        public RemoveRangesCurveSetEntity RemoveRangesCurveSetEntity { get; set; }

        #endregion
    }
}
