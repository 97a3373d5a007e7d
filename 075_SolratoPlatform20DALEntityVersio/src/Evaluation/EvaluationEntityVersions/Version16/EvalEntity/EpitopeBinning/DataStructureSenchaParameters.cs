/*
 * Defines the Version16 epitope binning settings: how antibodies are named and ordered in the bin
 * chart, which bin acceptance rule applies, which table columns exist, how curves are grouped, how
 * uncertain results are treated, how the heat map is filtered, sorted and selected, and the string
 * keys of five dashboard elements.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EpitopeBinning
{
    public enum AntibodyNameSettingDal
    {
        FullName,
        ShortName
    }

    public enum BinChartAntibodyOrderDal
    {
        First,
        Second
    }

    public enum EpitopeBinningBinAcceptanceCriteria
    {
        Unidirectional,
        Bidirectional
    }

    /// <summary>
    /// Members take implicit values in declaration order, PrimaryAntibody 0 through
    /// MolarRatioValenceAg 15, so inserting a column shifts the numbers of every column after it.
    /// </summary>
    public enum EpitopeBinningColumnTypeDal
    {
        PrimaryAntibody,
        SecondaryAntibody,
        PrimaryAntibodyNumber,
        SecondaryAntibodyNumber,
        Antigen,
        ResponseSelectedAntibody,
        BlockingClass,
        BinNumberPrimaryAntibody,
        BinNumberSecondaryAntibody,
        SubtractedCurves,
        MolarRatioAgVsAb1,
        MolarRatioAb1VsAg,
        MolarRatioAb2VsAg,
        MolarRatioAb2VsAb1,
        MolarRatioValenceAb1,
        MolarRatioValenceAg
    }

    public enum EpitopeBinningCurveGroupingModeDal
    {
        Default,
        AllCurves
    }

    public static class EpitopeBinningDashboardElementIdentifiers
    {
        public const string ThumbnailsDashboardElementId = "EpitopeBinningThumbnails";
        
        public const string SensorgramChartDashboardElementId = "EpitopeBinningSensorgramChart";
        
        public const string HeatMapDashboardElementId = "EpitopeBinningHeatMap";
        
        public const string BinChartDashboardElementId = "EpitopeBinningBinChart";
        
        public const string TableDashboardElementId = "EpitopeBinningTable";        
    }
    
    public enum EpitopeBinningHeatMapFilteringSetting
    {
        None,
        RemoveEmptyRowsAndColumns
    }

    /// <summary>
    /// Has only None, so every value of this type is 0 unless a cast supplies another number.
    /// </summary>
    public enum EpitopeBinningHeatMapMetadataTypeDal
    {
        None
    }

    public enum EpitopeBinningHeatMapSelectionMirroringSetting
    {
        NoMirroring,
        Mirrored
    }

    public enum EpitopeBinningHeatMapSelectionToggleSetting
    {
        NoToggle,
        Toggle
    }

    public enum EpitopeBinningHeatMapSortingSetting
    {
        None,
        GroupByBin
    }

    public enum EpitopeBinningTreatUncertainAsOptionDal
    {
        Uncertain,
        Blocking,
        NonBlocking
    }
}
