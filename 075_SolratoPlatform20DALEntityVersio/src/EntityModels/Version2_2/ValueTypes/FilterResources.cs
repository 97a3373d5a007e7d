/*
 * Returns fixed English titles for the sections of a filter, one property per section. Each
 * property returns the same literal on every read, without culture lookup. The order of the
 * declarations has no effect on lookup, because each text is reached by its property name.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.EntityModels.Version2_2.ValueTypes
{
    /// <summary>
    /// Display texts of the version 18 evaluation enumerations; each property is named by the key its
    /// Display or DisplayEnumeration attribute gives.
    /// </summary>
    public static class FilterResources
    {
        public static string RunFilterSection => "Run";
        public static string ChannelFilterSection => "Channel";
        public static string CycleFilterSection => "Cycle";
        public static string AnalysisStepPurposeFilterSection => "Analysis step purpose";
        public static string AnalysisStepNameFilterSection => "Analysis step name";
        public static string CurveTypeFilterSection => "Curve type";
        public static string FlowCellFilterSection => "Flow cell";
        public static string TemperatureFilterSection => "Temperature";
        public static string ImmobilizedLigandFilterSection => "Immobilized ligand";
        public static string ControlTypeFilterSection => "Control type";
        public static string SolutionFilterSection => "Solution";
        public static string ConcentrationFilterSection => "Concentration";
        public static string ContactTimeFilterSection => "Contact time";
        public static string DissociationTimeFilterSection => "Dissociation time";
        public static string FlowRateFilterSection => "Flow rate";
        public static string MolecularWeightFilterSection => "Molecular weight";
        public static string LigandFilterSection => "Ligand";
        /// <summary>
        /// Both Aba keys keep the abbreviation in the shown text as it is written.
        /// </summary>
        public static string AbaFlankingSolutionFilterSection => "Aba flanking solution";
        public static string AbaPreAnalyteContactTimeFilterSection => "Aba pre analyte contact time";
        /// <summary>
        /// This is one shared title for all user-defined variables, not one per variable.
        /// </summary>
        public static string UserDefinedVariableFilterSection => "User defined variable";
        public static string MixSolutionFilterSection => "Mix solution";
        public static string MixFractionFilterSection => "Mix fraction";
        public static string DilutionFilterSection => "Dilution";
        /// <summary>
        /// From here on, the A and B sections each repeat solution, concentration, molecular
        /// weight, contact time and control type, told apart only by the trailing letter in the key
        /// and the text. The B set is declared in a different order from the A set, which does not
        /// matter for lookup.
        /// </summary>
        public static string SolutionAFilterSection => "Solution A";
        public static string ConcentrationAFilterSection => "Concentration A";
        public static string MolecularWeightAFilterSection => "Molecular weight A";
        public static string ContactTimeAFilterSection => "Contact time A";
        public static string ControlTypeAFilterSection => "Control type A";
        public static string ControlTypeBFilterSection => "Control type B";
        public static string ContactTimeBFilterSection => "Contact time B";
        public static string SolutionBFilterSection => "Solution B";
        public static string ConcentrationBFilterSection => "Concentration B";
        public static string MolecularWeightBFilterSection => "Molecular weight B";
    }
}
