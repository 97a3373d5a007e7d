/*
 * An immobilization command of type ImmobilizationLigandAimForInject that records the flow cell,
 * channel and target level to aim for. It also exposes settable overrides of the solution,
 * molecular weight and mix flags. The parameterless constructor only calls the base parameterless
 * constructor, so it sets no type or name itself.
 */
using Solrato.Platform20.Common.MethodBuilderModel.Models.Commands;

namespace Solrato.Platform20.Common.MethodBuilderModel.Models.Immobilization
{
    /// <summary>
    /// Class defining a part of the Immobilization Wizard: Aim for injection of ligands to be immobilized
    /// </summary>
    public sealed class LigandAimForImmobilizationCommand : BaseImmobilizationCommand
    {
        public LigandAimForImmobilizationCommand() { }

        public LigandAimForImmobilizationCommand(int nameIdentifier, string name)
            : base(CommandType.ImmobilizationLigandAimForInject, name, nameIdentifier)
        {
        }

        #region Properties (public)

        public int FlowCell { get; set; }

        public int Channel { get; set; }

        public int TargetLevel { get; set; }

        public override bool IsSolutionVariable { get; set; }

        public override bool IsMolecularWeightVariable { get; set; }

        public override bool IsMix { get; set; }

        #endregion Properties (public)
    }
}
