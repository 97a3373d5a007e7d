namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.EpitopeBinning
{
    /// <summary>
    /// Defines which antibody name is displayed.
    /// </summary>
    public enum AntibodyNameSettingDal
    {
        /// <summary>
        /// Only 0 and 1 are defined. Any other stored number casts to an unnamed value.
        /// </summary>
        FullName = 0,
        ShortName = 1
    }

    /// <summary>
    /// Defines the antibody order used in the bin chart.
    /// </summary>
    public enum BinChartAntibodyOrderDal
    {
        First = 0,
        Second = 1
    }

    /// <summary>
    /// Defines the criteria for accepting antibodies into a bin.
    /// </summary>
    public enum EpitopeBinningBinAcceptanceCriteria
    {
        /// <summary>
        /// Stored numeric value. Unidirectional is 0, so it is also the value an unset field reads
        /// as.
        /// </summary>
        Unidirectional = 0,
        Bidirectional = 1
    }

    /// <summary>
    /// Defines the columns of the epitope binning table.
    /// </summary>
    public enum EpitopeBinningColumnTypeDal
    {
        /// <summary>
        /// Column ids 0 to 15 are stored values. New columns must be added after 15.
        /// </summary>
        PrimaryAntibody = 0,
        SecondaryAntibody = 1,
        PrimaryAntibodyNumber = 2,
        SecondaryAntibodyNumber = 3,
        Antigen = 4,
        ResponseSelectedAntibody = 5,
        BlockingClass = 6,
        BinNumberPrimaryAntibody = 7,
        BinNumberSecondaryAntibody = 8,
        SubtractedCurves = 9,
        MolarRatioAgVsAb1 = 10,
        MolarRatioAb1VsAg = 11,
        MolarRatioAb2VsAg = 12,
        MolarRatioAb2VsAb1 = 13,
        MolarRatioValenceAb1 = 14,
        MolarRatioValenceAg = 15
    }

    /// <summary>
    /// Defines how curves are grouped in epitope binning.
    /// </summary>
    public enum EpitopeBinningCurveGroupingModeDal
    {
        /// <summary>
        /// Default is 0, which is also what an unset stored field gives.
        /// </summary>
        Default = 0,
        AllCurves = 1
    }

    /// <summary>
    /// Dashboard ids are matched as exact strings, so renaming one breaks the match with any stored
    /// layout that refers to it.
    /// </summary>
    public static class EpitopeBinningDashboardElementIdentifiers
    {
        /// <summary>
        /// Gets a constant reflecting the id assigned to the thumbnails dashboard element.
        /// </summary>
        public const string ThumbnailsDashboardElementId = "EpitopeBinningThumbnails";

        /// <summary>
        /// Gets a constant reflecting the id assigned to the sensorgram chart dashboard element.
        /// </summary>
        public const string SensorgramChartDashboardElementId = "EpitopeBinningSensorgramChart";

        /// <summary>
        /// Gets a constant reflecting the id assigned to the heat map dashboard element.
        /// </summary>
        public const string HeatMapDashboardElementId = "EpitopeBinningHeatMap";

        /// <summary>
        /// Gets a constant reflecting the id assigned to the bin chart dashboard element.
        /// </summary>
        public const string BinChartDashboardElementId = "EpitopeBinningBinChart";

        /// <summary>
        /// Gets a constant reflecting the id assigned to the table dashboard element.
        /// </summary>
        public const string TableDashboardElementId = "EpitopeBinningTable";
    }

    /// <summary>
    /// Defines the filtering applied to the heat map.
    /// </summary>
    public enum EpitopeBinningHeatMapFilteringSetting
    {
        None = 0,
        RemoveEmptyRowsAndColumns = 1
    }

    /// <summary>
    /// Defines the metadata shown in the heat map.
    /// </summary>
    public enum EpitopeBinningHeatMapMetadataTypeDal
    {
        /// <summary>
        /// Has only None, so any other stored value casts to an unnamed member.
        /// </summary>
        None = 0
    }

    /// <summary>
    /// Defines whether a heat map selection is mirrored.
    /// </summary>
    public enum EpitopeBinningHeatMapSelectionMirroringSetting
    {
        /// <summary>
        /// Zero means no mirroring, which is what an unset field reads as.
        /// </summary>
        NoMirroring = 0,
        Mirrored = 1
    }

    /// <summary>
    /// Defines whether a heat map selection toggles.
    /// </summary>
    public enum EpitopeBinningHeatMapSelectionToggleSetting
    {
        /// <summary>
        /// Zero means no toggle, which is what an unset field reads as.
        /// </summary>
        NoToggle = 0,
        Toggle = 1
    }

    /// <summary>
    /// Defines the sorting applied to the heat map.
    /// </summary>
    public enum EpitopeBinningHeatMapSortingSetting
    {
        /// <summary>
        /// Zero means no sorting, which is what an unset field reads as.
        /// </summary>
        None = 0,
        GroupByBin = 1
    }

    /// <summary>
    /// Defines how uncertain results are treated.
    /// </summary>
    public enum EpitopeBinningTreatUncertainAsOptionDal
    {
        /// <summary>
        /// Zero is Uncertain, so an unset field keeps uncertain results as uncertain rather than
        /// counting them as blocking.
        /// </summary>
        Uncertain = 0,
        Blocking = 1,
        NonBlocking = 2
    }
}
