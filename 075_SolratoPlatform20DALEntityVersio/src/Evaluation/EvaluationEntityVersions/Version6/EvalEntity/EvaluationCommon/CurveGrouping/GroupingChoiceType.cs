/*
 * Curve grouping options: all curves together, or one group for each value of a property such as
 * run, step, temperature, curve type, flow cell, channel, cycle, ligand, solution, concentration,
 * times, flow rate, control type, Aba entries or user-defined variables.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version6.EvalEntity.EvaluationCommon.CurveGrouping
{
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
        /// <summary>
        /// Distinct from ChannelGroupingChoice, which has value 7; this one has value 8.
        /// </summary>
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
    }
}
