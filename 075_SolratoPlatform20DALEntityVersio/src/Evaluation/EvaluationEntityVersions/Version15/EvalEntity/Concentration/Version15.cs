using System;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.Concentration;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.Plot;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EpitopeBinning;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.Concentration
{
    /// <summary>
    /// The members are the same as the Version14 CalibrationCurveTypeDal: Preceding is 0.
    /// </summary>
    public enum CalibrationCurveTypeDal
    {
        Preceding,
        Average,
        Trends,
    }

    /// <summary>
    /// FourParameter is 0 and LinearRegression is 1, the same as in Version14.
    /// </summary>
    public enum CalibrationExpressionTypeDal
    {
        FourParameter,
        LinearRegression,
    }

    /// <summary>
    /// NoFitPerformed is 0 and CalculationError is 3, the same as in Version14.
    /// </summary>
    public enum CalibrationTrendTypeDal
    {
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
        /// <summary>
        /// Formula is new in this version and takes 11. Every earlier column keeps its Version14
        /// number.
        /// </summary>
        Formula,
    }

    /// <summary>
    /// Specifies fixed IDs of dashboard elements in the Concentration evaluation result page.
    /// These are used for letting other elements indentify them and communicate directly.
    /// </summary>
    public static class ConcentrationDashboardElementIdentifiers
    {
        /// <summary>
        /// contains all concentration thumbnails
        /// </summary>
        public const string ThumbnailsDashboardElementId = "ConcentrationThumbnails";

        /// <summary>
        /// contains all concentration plots
        /// </summary>
        public const string PlotsDashboardElementId = "ConcentrationPlots";

        /// <summary>
        /// contains concentration sensorgram
        /// </summary>
        public const string SensorgramChartDashboardElementId = "ConcentrationSensorgramChart";

        /// <summary>
        /// contains concentration parameters table
        /// </summary>
        public const string ParametersTableDashboardElementId = "ConcentrationParametersTable";

        /// <summary>
        /// contains concentration table
        /// </summary>
        public const string TableDashboardElementId = "ConcentrationTable";
    }

    /// <summary>
    /// Serial is 0 and Parallel is 1, the same as in Version14.
    /// </summary>
    public enum ConcentrationGroupingModeDal
    {
        Serial,
        Parallel,
    }

    /// <summary>
    /// NotAvailable is 0, the same as in Version14.
    /// </summary>
    public enum ConcentrationValueTypeDal
    {
        NotAvailable,
        EqualTo,
        GreaterThan,
        LessThan,
    }

    /// <summary>
    /// RelativeResponse is 0 and Slope is 1, the same as in Version14.
    /// </summary>
    public enum MeasuredValueTypeDal
    {
        RelativeResponse,
        Slope,
    }
}

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EpitopeBinning
{
    /// <summary>
    /// How antibody names will be written in the pair column
    /// </summary>
    public enum AntibodyNameSettingDal
    {
        /// <summary>
        /// Antibody names in complete form, eg. "Antibody 1"
        /// </summary>
        FullName,

        /// <summary>
        /// Only number part of antibody names, eg. "1"
        /// </summary>
        ShortName
    }

    /// <summary>
    /// Antibody order to use in Bin Chart
    /// </summary>
    public enum BinChartAntibodyOrderDal
    {
        /// <summary>
        /// Use first antibody of a pair
        /// </summary>
        First,

        /// <summary>
        /// Use second antibody of a pair
        /// </summary>
        Second
    }

    /// <summary>
    /// When assigning the bin
    /// </summary>
    public enum EpitopeBinningBinAcceptanceCriteria
    {
        /// <summary>
        /// Checks only unidirectional binning
        /// </summary>
        Unidirectional,

        /// <summary>
        /// Checks unidirectional AND bidirectional binning
        /// </summary>
        Bidirectional
    }
}
