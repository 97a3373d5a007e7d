using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.Plot.CurveAnalysis;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.Plot.CurvePointSource;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.Plot.ReportPointAdjustment;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.Sensorgram;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.Sensorgram.CurveSubtraction;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.Concentration;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.BlankSubtraction;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.ChartSettings;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.CurveFilter;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.CurveGrouping;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.Enums;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.EvaluationExport;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.EvaluationTemplate;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.Expressions;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.MarkerDefinitions;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.SensorgramChart.Alignments;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.SensorgramChart.ShowReportPointSettings;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.Table;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.VariableEdit;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.KineticsAffinity.BlankSubtraction;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.KineticsAffinity.FitModels;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.KineticsAffinity.Parameters;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.KineticsAffinity.ResultTable;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.KineticsAffinity.Settings;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.Plot;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.Concentration;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EpitopeBinning;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.Plot
{
    /// <summary>
    /// Enum for interpreting CombinationOrderType
    /// </summary>
    public enum CombinationOrderDal
    {
        /// <summary>
        /// Members have no explicit values, so each one's number is its position, counting from 0.
        /// Inserting, removing or reordering a member shifts every number after it and changes how
        /// already saved values read back. The same rule holds for every enum without explicit
        /// values in this namespace.
        /// </summary>
        RunCycleChannelCurve,
        RunChannelCycleCurve,
        RunFlowcellCycleCurve,
        RunCycleFlowcellCurve
    }

    /// <summary>
    ///     The PlotCurveGroupingModeDal is an Enum type with string representation. <br />
    ///     It is equivalent to the PlotCurveGroupingModeDal type from Solrato-EvaluationEntity.dll, the only
    ///     differences are within the use of the string type for easier readability and different usage of different
    ///     DataModelAttributes to control de-/serialization.
    /// </summary>
    public enum PlotCurveGroupingModeDal
    {
        /// <summary>
        /// Channel is 0, AllCurves 1, ChannelByChannel 2 and Custom 3. New members belong after
        /// Custom, not between existing ones.
        /// </summary>
        Channel,
        AllCurves,
        ChannelByChannel,
        Custom
    }

    /// <summary>
    ///     The ResponseTypeDal is an Enum type with string representation. <br />
    ///     It is equivalent to the ResponseTypeDal type from Solrato-EvaluationEntity.dll, the only
    ///     differences are within the use of the string type for easier readability and different usage of different
    ///     DataModelAttributes to control de-/serialization.
    /// </summary>
    public enum ResponseTypeDal
    {
        /// <summary>
        /// RelativeResponse is 0, so a zero or default value reads back as a relative response.
        /// </summary>
        RelativeResponse,
        AbsoluteResponse,
        AdjustedResponse
    }

    /// <summary>
    ///     The VariableTypeDal is an Enum type with string representation. <br />
    ///     It is equivalent to the VariableTypeDal type from Solrato-EvaluationEntity.dll, the only
    ///     differences are within the use of the string type for easier readability and different usage of different
    ///     DataModelAttributes to control de-/serialization.
    /// </summary>
    public enum VariableTypeDal
    {
        /// <summary>
        /// The fourteen members map to 0 through 13. This list matches the Version14
        /// VariableTypeDal member for member, so a value keeps its meaning when it is carried from
        /// one version to the next by number.
        /// </summary>
        CurveId,
        RunNumber,
        CycleId,
        Ligand,
        AnalysisStepPurpose,
        InjectionType,
        ControlType,
        InjectMetadata,
        Channel,
        Type,
        Solution,
        Concentration,
        Excluded,
        Markers
    }
}


namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.Plot.CurveAnalysis
{
    /// <summary>
    ///     The CurveAnalysisModeDal is an Enum type with string representation. <br />
    ///     It is equivalent to the CurveAnalysisModeDal type from Solrato-EvaluationEntity.dll, the only
    ///     differences are within the use of the string type for easier readability and different usage of different
    ///     DataModelAttributes to control de-/serialization.
    /// </summary>
    public enum CurveAnalysisModeDal
    {
        /// <summary>
        /// None is 0, so a zero or default value means that no curve analysis is selected.
        /// </summary>
        None,
        Pla,
        Ec50
    }

    /// <summary>
    ///     Type of EC50 result column.<br />
    ///     It is equivalent to the EC50ResultsColumnTypeDal type from Solrato-EvaluationEntity.dll, the only
    ///     differences are within the use of the string type for easier readability and different usage of different
    ///     DataModelAttributes to control de-/serialization. <br />
    /// </summary>
    public enum Ec50ResultsColumnTypeDal
    {
        /// <summary>
        /// In this version the confidence interval is a single column at position 5. The Version14
        /// enum puts ConfidenceIntervalLow at 5 and adds ConfidenceIntervalHigh at 6, so a stored 5
        /// gets a different name in each version.
        /// </summary>
        GroupName,
        ControlName,
        NonControlName,
        RelativePotency,
        FitMessage,
        /// <summary>
        /// The member name is kept as written. Renaming it changes its name text wherever the value
        /// is written as a name.
        /// </summary>
        RelativePotencyConfidenceInteval,
    }

    /// <summary>
    ///     Column type of EC50 settings result table.<br />
    ///     It is equivalent to the EC50SettingsColumnTypeDal type from Solrato-EvaluationEntity.dll, the only
    ///     differences are within the use of the string type for easier readability and different usage of different
    ///     DataModelAttributes to control de-/serialization. <br />
    /// </summary>
    public enum Ec50SettingsColumnTypeDal
    {
        /// <summary>
        /// This enum has the same members in the same order as the Version14
        /// Ec50SettingsColumnTypeDal, so GroupName is 0 and FitMessage is 8 in both.
        /// </summary>
        GroupName,
        SeriesName,
        RelativePotency,
        Rlo,
        Rhi,
        A2,
        Chi2,
        Function,
        FitMessage,
    }

    /// <summary>
    ///     The NormalizationTypeDal is an Enum type with string representation. <br />
    ///     It is equivalent to the NormalizationTypeDal type from Solrato-EvaluationEntity.dll, the only
    ///     differences are within the use of the string type for easier readability and different usage of different
    ///     DataModelAttributes to control de-/serialization.
    /// </summary>
    public enum NormalizationTypeDal
    {
        /// <summary>
        /// None is 0, so a zero or default value means no normalization.
        /// </summary>
        None,
        Normalized,
        Restricted,
    }

    /// <summary>
    ///     Column type of PLA result table.<br />
    ///     It is equivalent to the PLAResultsColumnTypeDal type from Solrato-EvaluationEntity.dll, the only
    ///     differences are within the use of the string type for easier readability and different usage of different
    ///     DataModelAttributes to control de-/serialization. <br />
    /// </summary>
    public enum PlaResultsColumnTypeDal
    {
        /// <summary>
        /// GroupName is 0 and FitMessage is 11.
        /// </summary>
        GroupName,
        Control,
        Sample,
        RelativePotency,
        CommonSlope,
        CommonR2,
        ControlSlope,
        SampleSlope,
        ControlR2,
        SampleR2,
        SlopeRatio,
        FitMessage,
        /// <summary>
        /// At position 12 this single member stands where the Version14 enum has
        /// ConfidenceIntervalLow. Version14 then adds ConfidenceIntervalHigh at 13, a number this
        /// version does not define.
        /// </summary>
        RelativePotencyConfidenceInteval,
    }

    /// <summary>
    ///     Column type of PLA settings result table.<br />
    ///     It is equivalent to the PLASettingsColumnTypeDal type from Solrato-EvaluationEntity.dll, the only
    ///     differences are within the use of the string type for easier readability and different usage of different
    ///     DataModelAttributes to control de-/serialization. <br />
    /// </summary>
    public enum PlaSettingsColumnTypeDal
    {
        /// <summary>
        /// GroupName is 0 and FitMessage is 5.
        /// </summary>
        GroupName,
        Low,
        High,
        LowPercent,
        HighPercent,
        FitMessage,
    }

    /// <summary>
    ///     Type of relative potency calculation. <br />
    ///     It is equivalent to the RelativePotencyTypeDal type from Solrato-EvaluationEntity.dll, the only
    ///     differences are within the use of the string type for easier readability and different usage of different
    ///     DataModelAttributes to control de-/serialization.
    /// </summary>
    public enum RelativePotencyTypeDal
    {
        /// <summary>
        /// Factor is 0, Logarithmic 1 and FactorPercent 2.
        /// </summary>
        Factor,
        Logarithmic,
        FactorPercent,
    }
}


namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.Plot.CurvePointSource
{
    /// <summary>
    ///     The BoundaryColumnTypeDal is an Enum type with string representation. <br />
    ///     It is equivalent to the BoundaryColumnTypeDal type from Solrato-EvaluationEntity.dll, the only
    ///     differences are within the use of the string type for easier readability and different usage of different
    ///     DataModelAttributes to control de-/serialization.
    /// </summary>
    public enum BoundaryColumnTypeDal
    {
        /// <summary>
        /// None is last here, at 8, not at 0. A zero or default value therefore reads back as
        /// CutOff rather than as "no boundary column".
        /// </summary>
        CutOff,
        Ranking,
        RankingValue,
        Slope,
        SlowDissociation,
        RLargerThanRmax,
        BindingBehaviorMarker,
        Multiple,
        None
    }
}


namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.Plot.ReportPointAdjustment
{
    /// <summary>
    ///     Defines an enum for denoting a control type of a specific point in a result table
    /// </summary>
    public enum ReportPointControlTypeDal
    {
        /// <summary>
        /// Sample is 0 and None is last, at 5, so a zero or default value reads back as Sample.
        /// </summary>
        Sample, // normal samples
        PositiveControl, // control samples
        NegativeControl, // negative control samples
        Blank, // blank control samples
        Conc0, //control samples with concentration 0
        None,
    }
}

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.Sensorgram
{
    /// <summary>
    ///     The SensorgramCurveGroupingModeDal is an Enum type with string representation. <br />
    ///     It is equivalent to the SensorgramCurveGroupingModeDal type from Solrato-EvaluationEntity.dll, the only
    ///     differences are within the use of the string type for easier readability and different usage of different
    ///     DataModelAttributes to control de-/serialization.
    /// </summary>
    public enum SensorgramCurveGroupingModeDal
    {
        /// <summary>
        /// None sits at 2, so a zero or default value reads back as Channel grouping rather than as
        /// no grouping.
        /// </summary>
        Channel,
        Cycle,
        None,
        Custom,
    }
}


namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.Sensorgram.CurveSubtraction
{
    /// <summary>
    ///     Current mode of the curve subtraction.
    /// </summary>
    public enum CurveSubtractionModeDal
    {
        /// <summary>
        /// NoSubtraction is 0, so a zero or default value means that no curve subtraction applies.
        /// </summary>
        NoSubtraction,
        SubtractBlankDefinition,
        SubtractCycle,
    }
}
