/*
 * Supplies fixed English display texts for the chart colour-by choices and the legend placements.
 * Each expression-bodied property returns the same literal on every read, with no lookup by
 * culture, so changing a text here changes it wherever that key is shown.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.EntityModels.Version2_2.ValueTypes
{
    /// <summary>
    /// Display texts of the version 18 evaluation enumerations; each property is named by the key its
    /// Display or DisplayEnumeration attribute gives.
    /// </summary>
    public static class ChartSettingsCommonResources
    {
        /// <summary>
        /// The ColorBy keys form one set of choices. The LegendPlacementLocationEnum keys below
        /// form a second set of five, ending with Hidden.
        /// </summary>
        public static string ColorByAnalysisStepPurposeChoice => "Analysis step purpose";
        public static string ColorByChannelChoice => "Channel";
        public static string ColorByCurveChoice => "Curve";
        public static string ColorByCurveTypeChoice => "Curve type";
        public static string ColorByControlTypeChoice => "Control type";
        public static string ColorByCycleChoice => "Cycle";
        public static string ColorByLigandChoice => "Ligand";
        public static string ColorBySampleChoice => "Sample";
        public static string ColorByConcentration => "Concentration";
        public static string ColorByMolecularWeight => "Molecular weight";
        public static string ColorByBindingBehavior => "Binding behavior markers";
        public static string LegendPlacementLocationEnumLeft => "Left";
        public static string LegendPlacementLocationEnumRight => "Right";
        public static string LegendPlacementLocationEnumTop => "Top";
        public static string LegendPlacementLocationEnumBottom => "Bottom";
        public static string LegendPlacementLocationEnumHidden => "Hidden";
    }
}
