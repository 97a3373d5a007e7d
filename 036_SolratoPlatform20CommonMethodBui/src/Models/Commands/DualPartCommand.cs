/*
 * A command of type Dual that belongs to one injection part, with defaults of a variable solution,
 * a fixed contact time of 60 and no predip position. The injection part is folded into its id, its
 * display name and its group key, so two parts with the same name and identifier stay
 * distinguishable.
 */
using Solrato.Platform20.Common.MethodBuilderModel.Models;
namespace Solrato.Platform20.Common.MethodBuilderModel.Models.Commands
{
    public sealed class DualPartCommand : BaseCommand
    {
        #region Constructors

        public DualPartCommand(InjectionPart injectionPart, string name, int nameIdentifier)
            : base(CommandType.Dual, name, nameIdentifier)
        {
            InjectionPart = injectionPart;
            IsSolutionVariable = true;
            IsContactTimeVariable = false;
            ContactTime = 60;
            UsePredipPosition = false;

            // Runs last so the id includes InjectionPart, which is only assigned above.
            UpdateId();
        }
        #endregion Constructors

        #region Public properties

        public override string PartNameWithComment
        {
            get
            {
                // Example: name Cycle, a part printing as P and comment x give "Cycle (P) - x";
                // with an empty or null comment the result is "Cycle (P)".
                return string.IsNullOrEmpty(Comment)
                    ? Name + " (" + InjectionPart + ")"
                    : Name + " (" + InjectionPart + ") - " + Comment;
            }
        }

        #endregion

        #region Protected methods

        protected override void UpdateId()
        {
            // Example: command type Dual, identifier 3 and a part printing as P give "Dual_3_P",
            // since an enum prints its member name.
            Id = CommandType + "_" + NameIdentifier + "_" + InjectionPart;
        }
        #endregion Protected methods

        #region IMethodBuilderCommand Members

        public InjectionPart InjectionPart { get; }

        public override bool IsFlowRateVariable { get; set; }

        public override int FlowRate { get; set; }

        public override bool IsSolutionVariable { get; set; }

        public override string SolutionName { get; set; }

        public override bool IsConcentrationVariable { get; set; }

        public override double? Concentration { get; set; }

        public override double? MolecularWeight { get; set; }

        public override bool IsMolecularWeightVariable { get; set; }

        public override int ContactTime { get; set; }

        public override bool IsContactTimeVariable { get; set; }

        public override bool UsePredipPosition { get; set; }

        public override bool PreWash { get; set; }

        public override string NameAndIdForGroup()
        {
            // Appends the part to the base key with no separator, so commands that differ only by
            // part fall into separate groups.
            return base.NameAndIdForGroup() + InjectionPart;
        }
        #endregion IMethodBuilderCommand Members
    }
}
