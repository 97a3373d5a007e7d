/*
 * Declares only enumerations, with no methods or shared state, so nothing here runs and no call
 * order applies; the types name fixed value sets for concentration, blank subtraction, charts,
 * filters, grouping, export, template messages, expressions, markers, sensorgram alignment,
 * tables, kinetics and affinity fits, plots and curve analysis. Members without an explicit value
 * are numbered from 0 in declaration order, and only InjectionTypeDal sets one, so inserting or
 * reordering a member changes the underlying number of every member after it. The enums marked
 * DataContract have EnumMember on each member, so DataContractSerializer writes them by name; the
 * rest carry no serialization attributes.
 */
using System.Runtime.Serialization;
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

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.Concentration
{
    /// <summary>
    /// Enum for the different ways the calibration curves can be displayed.
    /// </summary>
    public enum CalibrationCurveTypeDal
    {
        /// <summary>
        /// Preceding is 0, Average 1 and Trends 2; a field of this type that is never assigned
        /// reads as Preceding, because the default of any enum is its 0 value.
        /// </summary>
        Preceding,
        Average,
        Trends,
    }

    /// <summary>
    /// Defines the different results of the expression-type.
    /// </summary>
    public enum CalibrationExpressionTypeDal
    {
        /// <summary>
        /// FourParameter is 0, so it is the default expression type; LinearRegression is 1.
        /// </summary>
        FourParameter,
        LinearRegression,
    }

    /// <summary>
    /// Reason for failing of the fit operation.
    /// </summary>
    public enum CalibrationTrendTypeDal
    {
        /// <summary>
        /// NoFitPerformed is 0 and the default, while CalculationError is 3 here but 2 in
        /// ExpressionMessageDal and FitModelMessageDal, so these outcome types cannot be converted
        /// into one another by numeric cast.
        /// </summary>
        NoFitPerformed,
        SecondDegreePolynomialFitSuccessful,
        LinearRegressionFitSuccessful,
        CalculationError,
    }

    /// <summary>
    /// Indicates the column type in a Concentration result table.
    /// </summary>
    public enum ConcentrationColumnTypeDal
    {
        /// <summary>
        /// Eleven column kinds numbered 0 to 10, ending with AverageComparedToExpected at 10;
        /// members placed after it leave the existing values unchanged, members inserted earlier do
        /// not.
        /// </summary>
        CalibrationCurve,
        CalculatedConcentration,
        MeasuredConcentration,
        MeasuredResponse,
        AverageCalculatedConcentration,
        CV,
        ComparedToExpected,
        NormalizationFactor,
        NormalizationRun,
        NormalizationCycle,
        AverageComparedToExpected,
    }

    /// <summary>
    /// Shares the member names Serial and Parallel with KineticGroupingModeDal, but the two are
    /// distinct types with no implicit conversion, so moving a value between them needs an explicit
    /// cast or a lookup by name.
    /// </summary>
    public enum ConcentrationGroupingModeDal
    {
        Serial,
        Parallel,
    }

    /// <summary>
    /// Type of the value of a concentration data point.
    /// </summary>
    public enum ConcentrationValueTypeDal
    {
        /// <summary>
        /// NotAvailable is 0, so a value never assigned reads as not calculable rather than as
        /// EqualTo.
        /// </summary>
        NotAvailable, // point cannot be calculated
        EqualTo, // point is on the line
        GreaterThan, // "least detectable dose"
        LessThan // "maximum detectable dose"
    }

    /// <summary>
    /// Indicates what's the source of the measured value. 
    /// </summary>
    public enum MeasuredValueTypeDal
    {
        RelativeResponse,
        Slope,
    }
}

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.BlankSubtraction
{
    /// <summary>
    /// Only two search dimensions exist; WithinChannel is 0 and therefore the default.
    /// </summary>
    public enum BlankDefinitionSearchDimensionDal
    {
        WithinChannel,
        WithinCycle,
    }

    /// <summary>
    /// Uses names close to those of BlankSubtractionTypeDal but in a different order: here
    /// Preceding is 0 and Nearest is 2, there Nearest is 0 and Preceding is 2, so a numeric cast
    /// between the two turns Nearest into Preceding.
    /// </summary>
    public enum BlankDefinitionSearchScopeDal
    {
        Preceding,
        Following,
        Nearest,
        AverageOfNearest,
    }

    /// <summary>
    /// NegativeControl is 0 and the default here, whereas in ControlTypeDal NegativeControl is 2
    /// and BlankControl is 3, so the two types match by name only.
    /// </summary>
    public enum BlankDefinitionTypeDal
    {
        NegativeControl,
        BlankControl,
        SampleWithZeroConcentration,
    }
}

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.ChartSettings
{
    /// <summary>
    /// ColorByAnalysisStepPurposeChoice is 0 and the default; ColorByConcentration,
    /// ColorByMolecularWeight and ColorByBindingBehaviorMarkers, at 8 to 10, lack the Choice suffix
    /// the other eight carry, which matters wherever these names are matched as text.
    /// </summary>
    public enum ColorByChoiceType
    {
        ColorByAnalysisStepPurposeChoice,
        ColorByChannelChoice,
        ColorByCurveChoice,
        ColorByCurveTypeChoice,
        ColorByControlTypeChoice,
        ColorByCycleChoice,
        ColorByLigandChoice,
        ColorBySampleChoice,
        ColorByConcentration,
        ColorByMolecularWeight,
        ColorByBindingBehaviorMarkers,
    }

    /// <summary>
    /// Left is 0 and the default; Hidden sits at 4, after the four sides.
    /// </summary>
    public enum LegendPlacementLocationEnumDal
    {
        Left,
        Right,
        Top,
        Bottom,
        Hidden,
    }
}

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.CurveFilter
{
    /// <summary>
    /// Twenty-three sections numbered 0 (RunFilterSection) to 22 (DilutionFilterSection); many have
    /// a GroupingChoiceType counterpart, but the numbers differ, for example ChannelFilterSection
    /// is 1 while ChannelGroupingChoice is 7.
    /// </summary>
    public enum CurveFilterSectionType
    {
        RunFilterSection,
        ChannelFilterSection,
        CycleFilterSection,
        AnalysisStepPurposeFilterSection,
        AnalysisStepNameFilterSection,
        CurveTypeFilterSection,
        FlowCellFilterSection,
        TemperatureFilterSection,
        ImmobilizedLigandFilterSection,
        ControlTypeFilterSection,
        SolutionFilterSection,
        ConcentrationFilterSection,
        ContactTimeFilterSection,
        DissociationTimeFilterSection,
        FlowRateFilterSection,
        MolecularWeightFilterSection,
        LigandFilterSection,
        AbaFlankingSolutionFilterSection,
        AbaPreAnalyteContactTimeFilterSection,
        UserDefinedVariableFilterSection,
        MixSolutionFilterSection,
        MixFractionFilterSection,
        DilutionFilterSection,
    }
}

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.CurveGrouping
{
    /// <summary>
    /// Twenty-five choices from AllCurvesGroupingChoice (0, the default) to DilutionGroupingChoice
    /// (24); because equal names sit at different numbers than in CurveFilterSectionType, a numeric
    /// cast from a filter section lands on an unrelated grouping choice.
    /// </summary>
    public enum GroupingChoiceType
    {
        AllCurvesGroupingChoice,
        RunGroupingChoice,
        AnalysisStepPurposeGroupingChoice,
        AnalysisStepNameGroupingChoice,
        TemperatureGroupingChoice,
        CurveTypeGroupingChoice,
        FlowCellGroupingChoice,
        ChannelGroupingChoice,
        ChannelByChannelGroupingChoice,
        CycleGroupingChoice,
        ImmobilizedLigandGroupingChoice,
        SolutionGroupingChoice,
        ConcentrationGroupingChoice,
        ContactTimeGroupingChoice,
        DissociationTimeGroupingChoice,
        FlowRateGroupingChoice,
        MolecularWeightGroupingChoice,
        LigandGroupingChoice,
        ControlTypeGroupingChoice,
        AbaFlankingSolutionGroupingChoice,
        AbaPreAnalyteContactTimeGroupingChoice,
        UserDefinedVariableGroupingChoice,
        MixSolutionGroupingChoice,
        MixFractionGroupingChoice,
        DilutionGroupingChoice,
    }

    public enum InjectionGroupingType
    {
        VariableInjection,
        ResponseInjection,
    }

    /// <summary>
    /// Individual is 0 and the default scale mode; Manual is 2.
    /// </summary>
    public enum ScaleModeDal
    {
        Individual,
        Same,
        Manual,
    }

    public enum ThumbnailSizeDal
    {
        Standard,
        Small,
        Detailed,
    }
}

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.Enums
{
    /// <summary>
    /// Nearest is 0 and the default here; see BlankDefinitionSearchScopeDal for the same kind of
    /// names in a different numeric order.
    /// </summary>
    public enum BlankSubtractionTypeDal
    {
        Nearest,
        AverageNearest,
        Preceding,
        Following,
    }

    /// <summary>
    /// None is 0, so an unset unit reads as None. Names are case-sensitive identifiers, so M, mM,
    /// uM, nM and pM are five distinct members, and a name-based parse has to keep that exact
    /// casing.
    /// </summary>
    public enum ConcentrationUnitTypeDal
    {
        None,
        uM,
        ug_per_ml,
        g_per_l,
        ng_per_ml,
        mM,
        nM,
        mg_per_ml,
        M,
        pM,
        pg_per_ml,
        Unit,
        Percent,
    }

    /// <summary>
    /// Every member carries EnumMember, so DataContractSerializer writes each value by name; a
    /// member added without EnumMember cannot be serialized by it. None (0) is the default.
    /// </summary>
    [DataContract]
    public enum ControlTypeDal
    {
        [EnumMember]
        None,
        [EnumMember]
        PositiveControl,
        [EnumMember]
        NegativeControl,
        [EnumMember]
        BlankControl,
    }

    /// <summary>
    /// Linear is 0 and None is 2, so default(FitTypeDal) is Linear, not None; an unset field
    /// therefore reads as a linear fit type.
    /// </summary>
    public enum FitTypeDal
    {
        Linear,
        Polynomial,
        None,
    }

    /// <summary>
    /// Serialized by name through EnumMember. The numbers do not follow the digits in the names:
    /// One is 0, Two is 1, Three is 3 and Four is 4, while the subtracted pairs sit at 2, 5, 6 and
    /// 7, so a numeric value cannot be read as a flow cell number.
    /// </summary>
    [DataContract]
    public enum FlowCellTypeDal
    {
        [EnumMember]
        One,
        [EnumMember]
        Two,
        [EnumMember]
        TwoSubtractedWithOne,
        [EnumMember]
        Three,
        [EnumMember]
        Four,
        [EnumMember]
        FourSubtractedWithThree,
        [EnumMember]
        ThreeSubtractedWithOne,
        [EnumMember]
        FourSubtractedWithOne,
    }

    /// <summary>
    /// None is 0 up to SolventCorrectionStepwise at 7; Wash is set to 9, so no member has the value
    /// 8, and the members after it continue from there: CarryOverControl 10, General 11, Aba 12,
    /// Ligand 13, Dual 14. Casting 8 to this type still compiles and gives an unnamed value for
    /// which Enum.IsDefined returns false.
    /// </summary>
    public enum InjectionTypeDal
    {
        None,
        Capture,
        Analyte,
        Enhancement,
        Regeneration,
        SingleCycleKinetics,
        SolventCorrectionClassic,
        SolventCorrectionStepwise,
        /// <summary>
        /// The explicit 9 fixes the numbering of every member below it; changing it shifts
        /// CarryOverControl through Dual by the same amount.
        /// </summary>
        Wash = 9,
        CarryOverControl,
        General,
        Aba,
        Ligand,
        Dual,
    }

    /// <summary>
    /// Six members combining After and Before with Start, End and DissociationEnd, the same three
    /// event names InjectionEvent holds as its own members; AfterStart (0) is the default.
    /// </summary>
    public enum RelativePositionDal
    {
        AfterStart,
        BeforeStart,
        AfterEnd,
        BeforeEnd,
        AfterDissociationEnd,
        BeforeDissociationEnd,
    }

    /// <summary>
    /// Serialized by name through EnumMember; None (0) is the default and Corr is 4.
    /// </summary>
    [DataContract]
    public enum SensorgramTypeDal
    {
        [EnumMember]
        None,
        [EnumMember]
        Act,
        [EnumMember]
        Ref,
        [EnumMember]
        RefSub,
        [EnumMember]
        Corr,
    }

    /// <summary>
    /// Ten members, None (0) to Calibration (9), each marked EnumMember so DataContractSerializer
    /// writes it by name.
    /// </summary>
    [DataContract]
    public enum StepPurposeTypeDal
    {
        [EnumMember]
        None,
        [EnumMember]
        Startup,
        [EnumMember]
        Analysis,
        [EnumMember]
        SolventCorrection,
        [EnumMember]
        RmaxControl,
        [EnumMember]
        ChannelNormalization,
        [EnumMember]
        Conditioning,
        [EnumMember]
        General,
        [EnumMember]
        Immobilization,
        [EnumMember]
        Calibration,
    }
}

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.EvaluationExport
{
    public enum ExportImagePositionDal
    {
        OneRow,
        MultipleRows,
        TableColumn,
    }

    public enum ExportImageSizeDal
    {
        Small,
        Medium,
        Large,
    }

    /// <summary>
    /// Only two sort orders exist; SortByChannel (0) is the default.
    /// </summary>
    public enum ExportSortByChannelCycleDal
    {
        SortByChannel,
        SortByCycle,
    }

    public enum ExportTableColumnOptionDal
    {
        All,
        CurrentlyDisplayed,
    }
}

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.EvaluationTemplate
{
    /// <summary>
    /// None is 0 and the default; the other twenty-six members run from EvaluationItemNotCreated
    /// (1) to ReportPointOptionNotAvailable (26).
    /// </summary>
    public enum EvaluationTemplateMessageTypeDal
    {
        None,
        EvaluationItemNotCreated,
        XAdjustmentInjectionNotAvailable,
        YAdjustmentInjectionNotAvailable,
        XAdjustmentReportPointNotAvailable,
        YAdjustmentReportPointNotAvailable,
        ResponseInjectionNotAvailable,
        VariableInjectionNotAvailable,
        BlankSubtractionBlankNotAvailable,
        CycleSubtractionCycleNotSupported,
        ColumnsNotAvailable,
        BlankSubtractionAdjustmentNotAvailable,
        MolecularWeightAdjustmentNotAvailable,
        CaptureAdjustmentNotAvailable,
        AdjustmentForControlsNotAvailable,
        LeftYAxisReportPointNotAvailable,
        LeftYAxisVariableNotAvailable,
        XAxisReportPointNotAvailable,
        XAxisVariableNotAvailable,
        RightYAxisReportPointNotAvailable,
        RightYAxisVariableNotAvailable,
        SolventCorrectionNotAvailable,
        FilterNotAvailable,
        FilterOptionNotAvailable,
        GroupingNotAvailable,
        ColorByOptionNotAvailable,
        ReportPointOptionNotAvailable,
    }
}

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.Expressions
{
    /// <summary>
    /// NoFitPerformed (0) is the default. TwoUniqueValuesRequired, ThreeUniqueValuesRequired and
    /// FourUniqueValuesRequired sit at 3, 4 and 5, each one more than the count in its name.
    /// </summary>
    public enum ExpressionMessageDal
    {
        NoFitPerformed,
        FitSuccessful,
        CalculationError,
        TwoUniqueValuesRequired,
        ThreeUniqueValuesRequired,
        FourUniqueValuesRequired,
        TooFewUniqueValues,
    }

    /// <summary>
    /// FitLocal is 0, FitGlobal 1 and Constant 2, whereas ParameterFitDal has Fixed 0, FitLocal 1
    /// and FitGlobal 2; a numeric cast from this type to ParameterFitDal turns FitLocal into Fixed,
    /// so conversion between them has to go by name or by switch.
    /// </summary>
    public enum ParameterFitTypeDal
    {
        FitLocal,
        FitGlobal,
        Constant,
    }
}

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.MarkerDefinitions
{
    /// <summary>
    /// CurveMarker (0) is the default; the two exclusion kinds follow at 2 and 3.
    /// </summary>
    public enum MarkerDefinitionEntityType
    {
        CurveMarker,
        CurveGroupMarker,
        ExcludeCurveGlobal,
        ExcludeCurveLocal,
    }
}

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.SensorgramChart.Alignments
{
    public enum AlignmentDetailType
    {
        ReportPointDetail,
        InjectionDetail,
    }

    /// <summary>
    /// NoAlignment is 0, so an unset alignment reads as none; InjectionAlignment is 1 and
    /// ReportPointAlignment 2.
    /// </summary>
    public enum AlignmentType
    {
        NoAlignment,
        InjectionAlignment,
        ReportPointAlignment,
    }

    public enum InjectionEvent
    {
        Start,
        End,
        DissociationEnd,
    }
}

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.SensorgramChart.ShowReportPointSettings
{
    /// <summary>
    /// ShowNoReportPoints is 0 and therefore the default choice.
    /// </summary>
    public enum ShowReportPointChoiceType
    {
        ShowNoReportPoints,
        ShowReportPointMarkers,
        ShowReportPointMarkersAndLabels,
    }
}

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.Table
{
    /// <summary>
    /// Thirteen variables numbered 0 (CurveId) to 12 (ImmobilizedLigandLevel); Channel is 5 here
    /// but 8 in VariableTypeDal, so values move between these types only by name.
    /// </summary>
    public enum GeneralVariableTypeDal
    {
        CurveId,
        RunNumber,
        CycleId,
        AnalysisStepPurpose,
        AnalysisStepName,
        Channel,
        FlowCell,
        Type,
        Temperature,
        Excluded,
        Markers,
        ImmobilizedLigand,
        ImmobilizedLigandLevel,
    }

    /// <summary>
    /// Fourteen members, Solution (0) to Dilution (13); Solution and Concentration also appear in
    /// VariableTypeDal, at 10 and 11.
    /// </summary>
    public enum InjectVariableTypeDal
    {
        Solution,
        Concentration,
        InjectionType,
        ControlType,
        MolecularWeight,
        ContactTime,
        DissociationTime,
        PreAnalyteSolution,
        PreAnalyteContactTime,
        SckConcentration,
        MixSolution,
        MixRatio,
        FlowRate,
        Dilution,
    }
}

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.VariableEdit
{
    public enum VariableEditType
    {
        Solution,
        Concentration,
        MolecularWeight,
        UserDefined,
        AddedUserDefined,
        ControlType,
        MixSolution,
        Dilution,
    }
}

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.KineticsAffinity.BlankSubtraction
{
    /// <summary>
    /// NoSubtraction is 0, so an unset mode reads as NoSubtraction.
    /// </summary>
    public enum BlankSubtractionModeDal
    {
        NoSubtraction,
        SubtractSameSolutionBlanks,
        SubtractBlanksInSearchScope,
        SubtractManualSelectedBlanks,
    }
}

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.KineticsAffinity.FitModels
{
    /// <summary>
    /// None (0) is the default; the three ThreeConcentrationsRequired members occupy 7 to 9.
    /// </summary>
    public enum FitModelMessageDal
    {
        None,
        InitialValueMissing,
        CalculationError,
        NoCurvesIncluded,
        TooManyParameters,
        TooManyCurves,
        TooManyIterations,
        ThreeConcentrationsRequired,
        ThreeConcentrationsRequiredForEachRmax,
        ThreeConcentrationsRequiredForEachCycle,
    }

    public enum FitPurposeDal
    {
        None,
        Affinity,
        Kinetics,
    }

    /// <summary>
    /// None (0) is the default mapping; the other seven members run from InjectionStartTime (1) to
    /// Flow (7).
    /// </summary>
    public enum MapParameterTo
    {
        None,
        InjectionStartTime,
        InjectionStopTime,
        TimeOfFirstPointAfterInjectionStop,
        YMaxAfterInjectionStop,
        MolarConcentration,
        MW,
        Flow,
    }

    public enum ModelTypeDal
    {
        Expression,
        DLL,
        ODE,
        RIODE,
    }

    /// <summary>
    /// Declared with an explicit Namespace argument and EnumMember on each member, so
    /// DataContractSerializer writes Fixed, FitLocal or FitGlobal by name; see ParameterFitTypeDal
    /// for the differing order.
    /// </summary>
    [DataContract(Namespace = "")]
    public enum ParameterFitDal
    {
        [EnumMember]
        Fixed,
        [EnumMember]
        FitLocal,
        [EnumMember]
        FitGlobal,
    }

    /// <summary>
    /// Unknown is 0, so a format that is never set reads as Unknown.
    /// </summary>
    public enum ParameterFormat
    {
        Unknown,
        Fitted,
        Time,
        Response,
        User,
        StdErr,
    }

    public enum ParameterInjection
    {
        Always,
        OnlyAssociation,
        OnlyDissociation,
    }
}

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.KineticsAffinity.Parameters
{
    public enum FittedParameterTypeDal
    {
        Value,
        Tvalue,
        StandardError,
    }
}

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.KineticsAffinity.ResultTable
{
    /// <summary>
    /// Fourteen columns, Run (0) to FlowCell (13), each marked EnumMember so DataContractSerializer
    /// writes the name.
    /// </summary>
    [DataContract(Namespace = "")]
    public enum GeneralColumnDal
    {
        [EnumMember]
        Run,
        [EnumMember]
        SeriesName,
        [EnumMember]
        Channel,
        [EnumMember]
        KineticsModelName,
        [EnumMember]
        AffinityModelName,
        [EnumMember]
        CurveMarkers,
        [EnumMember]
        ImmobilizedLigand,
        [EnumMember]
        ImmobilizedLigandLevel,
        [EnumMember]
        Temperature,
        [EnumMember]
        CyclePurpose,
        [EnumMember]
        AcceptState,
        [EnumMember]
        ControlRmax,
        [EnumMember]
        ControlMolecularWeight,
        [EnumMember]
        FlowCell,
    }

    /// <summary>
    /// Two columns, KineticsChi2 (0) and AffinityChi2 (1), serialized by name like
    /// GeneralColumnDal.
    /// </summary>
    [DataContract(Namespace = "")]
    public enum QualityColumnDal
    {
        [EnumMember]
        KineticsChi2,
        [EnumMember]
        AffinityChi2,
    }
}

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.KineticsAffinity.Settings
{
    /// <summary>
    /// Undecided is 0, so a state never assigned reads as Undecided.
    /// </summary>
    public enum AcceptanceStateDal
    {
        Undecided,
        Accepted,
        Rejected,
    }

    /// <summary>
    /// Same member names as ConcentrationGroupingModeDal, but a distinct type.
    /// </summary>
    public enum KineticGroupingModeDal
    {
        Serial,
        Parallel,
    }

    /// <summary>
    /// Kinetics is 1 and Affinity 2 here, 0 and 1 in ThumbnailTypeDal, and 2 and 1 in
    /// FitPurposeDal, so these three types cannot be converted by numeric cast.
    /// </summary>
    public enum KineticsAffinityPurposeDal
    {
        KineticsAffinity,
        Kinetics,
        Affinity,
    }

    public enum ThumbnailTypeDal
    {
        Kinetics,
        Affinity,
    }
}

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.Plot
{
    public enum AxisSourceDal
    {
        ReportPoint,
        TableColumn,
        Combined,
    }

    /// <summary>
    /// None (0) is the default; the three CutOff modes are 1 to 3 and Ranking is 4.
    /// </summary>
    public enum BoundariesModeDal
    {
        None,
        CutOffControlBased,
        CutOffBindingLevelScreen,
        CutOffManual,
        Ranking,
    }

    /// <summary>
    /// Undefined is 0, so a boundary value whose type was never assigned reads as Undefined.
    /// </summary>
    public enum BoundaryValueTypeDal
    {
        Undefined,
        Response,
        StandardDeviation,
        BindingLevel,
        PercentWithoutBindingBehaviorMarkerAboveCutOff,
    }

    public enum CombinationOrderDal
    {
        RunCycleChannelCurve,
        RunChannelCycleCurve,
        RunFlowcellCycleCurve,
        RunCycleFlowcellCurve,
    }

    /// <summary>
    /// Channel and Custom have the same numbers, 0 and 3, as in SensorgramCurveGroupingModeDal, but
    /// 1 and 2 differ (AllCurves and ChannelByChannel here, Cycle and None there), so a numeric
    /// cast between the two keeps only those two members.
    /// </summary>
    public enum PlotCurveGroupingModeDal
    {
        Channel,
        AllCurves,
        ChannelByChannel,
        Custom,
    }

    public enum ResponseTypeDal
    {
        RelativeResponse,
        AbsoluteResponse,
        AdjustedResponse,
    }

    public enum VariableTypeDal
    {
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
        Markers,
    }
}

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.Plot.CurveAnalysis
{
    public enum CurveAnalysisModeDal
    {
        None,
        Pla,
        Ec50,
    }

    /// <summary>
    /// ConfidenceIntervalLow and ConfidenceIntervalHigh are 5 and 6, after FitMessage at 4.
    /// </summary>
    public enum Ec50ResultsColumnTypeDal
    {
        GroupName,
        ControlName,
        NonControlName,
        RelativePotency,
        FitMessage,
        ConfidenceIntervalLow,
        ConfidenceIntervalHigh,
    }

    public enum Ec50SettingsColumnTypeDal
    {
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

    public enum NormalizationTypeDal
    {
        None,
        Normalized,
        Restricted,
    }

    /// <summary>
    /// Fourteen columns, GroupName (0) to ConfidenceIntervalHigh (13); FitMessage is 11 here but 4
    /// in Ec50ResultsColumnTypeDal and 5 in PlaSettingsColumnTypeDal.
    /// </summary>
    public enum PlaResultsColumnTypeDal
    {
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
        ConfidenceIntervalLow,
        ConfidenceIntervalHigh,
    }

    public enum PlaSettingsColumnTypeDal
    {
        GroupName,
        Low,
        High,
        LowPercent,
        HighPercent,
        FitMessage,
    }

    /// <summary>
    /// Factor (0) is the default; FactorPercent is 2.
    /// </summary>
    public enum RelativePotencyTypeDal
    {
        Factor,
        Logarithmic,
        FactorPercent,
    }
}

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.Plot.CurvePointSource
{
    /// <summary>
    /// None is 8, the last member, so default(BoundaryColumnTypeDal) is CutOff, not None.
    /// </summary>
    public enum BoundaryColumnTypeDal
    {
        CutOff,
        Ranking,
        RankingValue,
        Slope,
        SlowDissociation,
        RLargerThanRmax,
        BindingBehaviorMarker,
        Multiple,
        None,
    }
}

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.Plot.ReportPointAdjustment
{
    /// <summary>
    /// None is 5 and last, so an unset value reads as Sample (0), not None.
    /// </summary>
    public enum ReportPointControlTypeDal
    {
        Sample,
        PositiveControl,
        NegativeControl,
        Blank,
        Conc0,
        None,
    }
}

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.Sensorgram
{
    /// <summary>
    /// Channel (0) is the default; None is 2, not 0.
    /// </summary>
    public enum SensorgramCurveGroupingModeDal
    {
        Channel,
        Cycle,
        None,
        Custom,
    }
}

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.Sensorgram.CurveSubtraction
{
    /// <summary>
    /// NoSubtraction (0) is the default; SubtractCycle is 2.
    /// </summary>
    public enum CurveSubtractionModeDal
    {
        NoSubtraction,
        SubtractBlankDefinition,
        SubtractCycle,
    }
}
