/*
 * Holds the fixed identifiers of the Version16 concentration evaluation: string keys for five
 * dashboard elements and enums for grouping mode, value qualifiers and measured value type.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.Concentration
{
    /// <summary>
    /// As const fields these strings are copied into each assembly that reads them when that
    /// assembly is compiled, so changing a value needs those assemblies rebuilt.
    /// </summary>
    public static class ConcentrationDashboardElementIdentifiers
    {
        public const string ThumbnailsDashboardElementId = "ConcentrationThumbnails";
        
        public const string PlotsDashboardElementId = "ConcentrationPlots";
        
        public const string SensorgramChartDashboardElementId = "ConcentrationSensorgramChart";
        
        public const string ParametersTableDashboardElementId = "ConcentrationParametersTable";
        
        public const string TableDashboardElementId = "ConcentrationTable";        
    }

    public enum ConcentrationGroupingModeDal
    {
        Serial,
        Parallel
    }

    public enum ConcentrationValueTypeDal
    {
        NotAvailable,
        EqualTo,
        GreaterThan,
        LessThan
    }

    public enum MeasuredValueTypeDal
    {
        RelativeResponse,
        Slope
    }
}
