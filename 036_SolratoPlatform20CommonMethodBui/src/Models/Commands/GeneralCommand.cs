using System.Runtime.Serialization;
using Solrato.Platform20.Common.MethodBuilderModel.Visitor;
using Solrato.Platform20.Common.Resources.Attributes;

namespace Solrato.Platform20.Common.MethodBuilderModel.Models.Commands
{
    /// <summary>
    /// Analyte injection whose defaults are set here; most behaviour comes from AnalyteCommand.
    /// </summary>
    [DataContract(Name = "GeneralCommand")]
    public sealed class GeneralCommand : AnalyteCommand
    {
        public GeneralCommand(string name, int nameIdentifier): base(CommandType.General, name, nameIdentifier)
        {
            InjectionType = InjectionType.HighPerformance;
            IsSolutionVariable = true;
            IsContactTimeVariable = false;
            ContactTime = 60;
            IsDissociationTimeVariable = false;
            DissociationTime = 60;
            IsFlowRateVariable = false;
            FlowRate = 30;
            FlowCellSelection = FlowCellSelectionType.Both;
            // MixFraction is given a value of 50 even though mixing starts off.
            MixFraction = 50;
            IsMix = false;
        }

        /// <summary>
        /// Kept only for object comparison compatibility and skipped by the comparer.
        /// </summary>
        [CompareIgnore]
        //This property is added to make sure the test to verify backward compatibility between 2.00 and 1.02 passes with the changes made regarding UsePredipPosition for analyte in 3.0.1.
        public string DummyProperty { get; set; }
    }
}
