namespace Solrato.Platform20.DAL.Entity.Version.Old.EntityModels.Version2_2.ValueTypes
{
    /// <summary>
    /// Display texts of the version 18 evaluation enumerations; each property is named by the key its
    /// Display or DisplayEnumeration attribute gives.
    /// </summary>
    public static class GroupingResources
    {
        public static string AllCurvesGroupingChoice => "All curves";
        public static string RunGroupingChoice => "Run";
        public static string AnalysisStepPurposeGroupingChoice => "Analysis step purpose";
        public static string AnalysisStepNameGroupingChoice => "Analysis step name";
        public static string TemperatureGroupingChoice => "Temperature";
        public static string CurveTypeGroupingChoice => "Curve type";
        public static string FlowCellGroupingChoice => "Flow cell";
        public static string ChannelGroupingChoice => "Channel";
        public static string ChannelByChannelGroupingChoice => "Channel by channel";
        public static string CycleGroupingChoice => "Cycle";
        public static string ImmobilizedLigandGroupingChoice => "Immobilized ligand";
        public static string SolutionGroupingChoice => "Solution";
        public static string ConcentrationGroupingChoice => "Concentration";
        public static string ContactTimeGroupingChoice => "Contact time";
        public static string DissociationTimeGroupingChoice => "Dissociation time";
        public static string FlowRateGroupingChoice => "Flow rate";
        public static string MolecularWeightGroupingChoice => "Molecular weight";
        public static string LigandGroupingChoice => "Ligand";
        public static string ControlTypeGroupingChoice => "Control type";
        public static string AbaFlankingSolutionGroupingChoice => "Aba flanking solution";
        public static string AbaPreAnalyteContactTimeGroupingChoice => "Aba pre analyte contact time";
        public static string UserDefinedVariableGroupingChoice => "User defined variable";
        public static string MixSolutionGroupingChoice => "Mix solution";
        public static string MixFractionGroupingChoice => "Mix fraction";
        public static string DilutionGroupingChoice => "Dilution";
        public static string SolutionAGroupingChoice => "Solution A";
        public static string ConcentrationAGroupingChoice => "Concentration A";
        public static string MolecularWeightAGroupingChoice => "Molecular weight A";
        public static string ContactTimeAGroupingChoice => "Contact time A";
        public static string ControlTypeAGroupingChoice => "Control type A";
        public static string ControlTypeBGroupingChoice => "Control type B";
        public static string ContactTimeBGroupingChoice => "Contact time B";
        public static string SolutionBGroupingChoice => "Solution B";
        public static string ConcentrationBGroupingChoice => "Concentration B";
        public static string MolecularWeightBGroupingChoice => "Molecular weight B";
    }
}
