using Solrato.Platform20.DAL.Entity.Version.Old.EntityModels.Version2_2.ValueTypes;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.Concentration;
using System;
using System.ComponentModel.DataAnnotations;
using System.Linq;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.Concentration
{
    /// <summary>
    /// The values 0 to 10 identify table columns in stored evaluations. Keep them fixed even if the
    /// display order changes.
    /// </summary>
    public enum ConcentrationColumnTypeDal
    {
        /// <summary>
        /// The name of the calibration curve on which the calculated concentration value is based.
        /// </summary>
        [Display(Name = "ConcentrationColumnTypeDal", ResourceType = typeof(ConcentrationResources))]
        CalibrationCurve = 0,

        /// <summary>
        /// The calculated concentration values of the sample attachment levels.
        /// </summary>
        [Display(Name = "CalculatedConcentrationColumnTypeDal", ResourceType = typeof(ConcentrationResources))]
        CalculatedConcentration = 1,

        /// <summary>
        /// The measured concentrations are generated from dilution protocol templates.
        /// </summary>
        [Display(Name = "MeasuredConcentrationColumnTypeDal", ResourceType = typeof(ConcentrationResources))]
        MeasuredConcentration = 2,

        /// <summary>
        /// The measured responses are passed on from the selected response points.
        /// </summary>
        [Display(Name = "MeasuredResponseColumnTypeDal", ResourceType = typeof(ConcentrationResources))]
        MeasuredResponse = 3,

        /// <summary>
        /// The real, i.e. not relative, concentration values of the sample attachment levels.
        /// </summary>
        [Display(Name = "AverageCalculatedConcentrationColumnTypeDal", ResourceType = typeof(ConcentrationResources))]
        AverageCalculatedConcentration = 4,

        /// <summary>
        /// The CVs of the calculated concentrations measured in detection channels 
        /// or used detection channels as defined in concentration setup.
        /// </summary>
        [Display(Name = "CVColumnTypeDal", ResourceType = typeof(ConcentrationResources))]
        CV = 5,

        /// <summary>
        /// The Column where the curve and compared to expected value will be shown next.
        /// </summary>
        [Display(Name = "ComparedToExpectedColumnTypeDal", ResourceType = typeof(ConcentrationResources))]
        ComparedToExpected = 6,

        /// <summary>
        /// The selected approach for correction of vial heights
        /// </summary>
        [Display(Name = "NormalizationFactorDal", ResourceType = typeof(ConcentrationResources))]
        NormalizationFactor = 7,

        /// <summary>
        /// The run in which reference measurements have been performed for the vial-to-vial normalisation.
        /// </summary>
        [Display(Name = "NormalizationRunDal", ResourceType = typeof(ConcentrationResources))]
        NormalizationRun = 8,

        /// <summary>
        /// The cycle in which reference measurements have been performed for the vial-to-vial normalisation.
        /// </summary>
        [Display(Name = "NormalizationCycleDal", ResourceType = typeof(ConcentrationResources))]
        NormalizationCycle = 9,

        /// <summary>
        /// The Column where the rolled up curve and compared to expected value will be shown next.
        /// </summary>
        [Display(Name = "AverageComparedToExpectedColumnTypeDal", ResourceType = typeof(ConcentrationResources))]
        AverageComparedToExpected = 10
    }
    /// <summary>
    /// These ids are compared as plain strings, so renaming one breaks the match with any setting
    /// that has already stored it.
    /// </summary>
    public static class ConcentrationDashboardElementIdentifiers
    {
        /// <summary>
        /// Gets a constant reflecting the id assigned to dashboard element that 
        /// will provide curve thumbnails for the specified list of anaylytes.
        /// </summary>
        public const string ThumbnailsDashboardElementId = "ConcentrationThumbnails";

        /// <summary>
        /// Gets a constant reflecting the id assigned to dashboard element that 
        /// will provide a set of plots for the given analytes.
        /// </summary>
        public const string PlotsDashboardElementId = "ConcentrationPlots";

        /// <summary>
        /// Gets a constant reflecting the id assigned to dashboard element that 
        /// will provide a sensorgram chart for the given analyte.
        /// </summary>
        public const string SensorgramChartDashboardElementId = "ConcentrationSensorgramChart";

        /// <summary>
        /// Gets a constant reflecting the id assigned to dashboard element that 
        /// will provide a parameters table for the given analyte.
        /// </summary>
        public const string ParametersTableDashboardElementId = "ConcentrationParametersTable";

        /// <summary>
        /// Gets a constant reflecting the id assigned to dashboard element that 
        /// will provide a table for the given analyte.
        /// </summary>
        public const string TableDashboardElementId = "ConcentrationTable";
    }
    /// <summary>
    /// Defines how measured values should be interpeted, .e.g serial or parallel
    /// </summary>
    public enum ConcentrationGroupingModeDal
    {
        /// <summary>
        /// Serial binding analysis. This should be interpeted one after another. Levels should yield
        /// a sequential response pattern hence curve grouping will employ serial mode.
        /// </summary>
        [Display(Name = "ConcentrationValueTypeSerial", ResourceType = typeof(ConcentrationResources))]
        Serial = 0,

        /// <summary>
        /// Parallel interaction analysis where multiple ligands are immobilized on the sensor surface and
        /// two or more are independently bound by the analyte. Levels could yield independent responses
        /// that are tracked indpendently so they should all converge at the binding level hence
        /// the curve grouping will employ parallel mode
        /// </summary>
        [Display(Name = "ConcentrationValueTypeParallel", ResourceType = typeof(ConcentrationResources))]
        Parallel = 1,
    }
    /// <summary>
    /// Defines the numeric value with sign or if it is unavailable
    /// </summary>
    public enum ConcentrationValueTypeDal
    {
        /// <summary>
        /// The numeric value is unavailable. 
        /// </summary>
        [Display(Name = "ConcentrationValueUnavailable", ResourceType = typeof(ConcentrationResources))]
        NotAvailable = 0,

        /// <summary>
        /// The numeric value is equal to.
        /// </summary>
        [Display(Name = "ConcentrationValueEqual", ResourceType = typeof(ConcentrationResources))]
        EqualTo = 1,

        /// <summary>
        /// The numeric value is greater than.
        /// </summary>
        [Display(Name = "ConcentrationValueGreater", ResourceType = typeof(ConcentrationResources))]
        GreaterThan = 2,

        /// <summary>
        /// The numeric value is less than.
        /// </summary>
        [Display(Name = "ConcentrationValueLess", ResourceType = typeof(ConcentrationResources))]
        LessThan = 3
    }
    /// <summary>
    /// Defines whether the measured value should be interpeted as raw relative response or collapsed into level response via slope calculation
    /// using predefined settings.
    /// </summary>
    public enum MeasuredValueTypeDal
    {
        /// <summary>
        /// The measured value should be the slope of the curve defined by N data points as specified in the 
        /// injection feature over the levels as arranged in the sample plate.
        /// </summary>
        [Display(Name = "MeasuredValueTypeSlopeDal", ResourceType = typeof(ConcentrationResources))]
        RelativeResponse = 0,

        /// <summary>
        /// The measured value should be the taken from the response of the curve at the response point
        /// specified in the injection feature
        /// </summary>
        [Display(Name = "MeasuredValueTypeResponseDal", ResourceType = typeof(ConcentrationResources))]
        Slope = 1
    }
}
