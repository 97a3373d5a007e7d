/*
 * Sealed immobilization command that overrides flow rate, contact time and solution name and
 * serializes them, together with optional mix, solution-variable and molecular-weight flags and a
 * baseline report point flag of its own. ReportPointDefinition and SupportsAlternativePath come
 * from BaseImmobilizationCommand, so they sit in this contract too.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version17.MethodBuilderEntity.Immobilization
{
    [DataContract(Name = @"InjectImmobilizationCommand")]
    public sealed class InjectImmobilizationCommand : BaseImmobilizationCommand
    {
        #region Properties
        /// <summary>
        /// Flow rate
        /// </summary>
        [DataMember]
        public override int FlowRate { get; set; }

        /// <summary>
        /// Contact time
        /// </summary>
        [DataMember]
        public override int ContactTime { get; set; }

        /// <summary>
        /// Name of solution.
        /// </summary>
        [DataMember]
        public override string SolutionName { get; set; }

        #region Overrides

        /// <summary>
        /// Optional overrides: data lacking them leaves false.
        /// </summary>
        [DataMember(IsRequired = false)]
        public override bool IsMix { get; set; }

        [DataMember(IsRequired = false)]
        public override bool IsSolutionVariable { get; set; }

        [DataMember(IsRequired = false)]
        public override bool IsMolecularWeightVariable { get; set; }

        #endregion Overrides

        /// <summary>
        /// Baseline reportpoint
        /// </summary>
        [DataMember(IsRequired = false)]
        public bool BaselineReportPoint { get; set; }
        #endregion Properties
    }
}
