using System;
using System.Runtime.Serialization;


namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version6.MethodBuilderEntity.Commands
{
    /// <summary>
    /// Class that represents an Analyte command in the method builder interface.
    /// </summary>
    [DataContract]
    public class AnalyteCommand : BaseCommand
    {
        /// <summary>
        /// Gets or sets the type of injection 
        /// </summary>
        [DataMember]
        public InjectionType InjectionType
        {
            // Not declared in BaseCommand, so only this class and GeneralCommand, which derives
            // from it, carry it.
            get;
            set;
        }
        /// <summary>
        /// Gets or sets a value indicating whether the solution is variable.
        /// </summary>
        /// <value>
        /// true if the solution is variable; otherwise, false.
        /// </value>
        [DataMember]
        public sealed override bool IsSolutionVariable
        {
            // Sealed so that GeneralCommand, which derives from this class, cannot change how it
            // is stored.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the name of the Solution.
        /// </summary>
        /// <value>
        /// The name of the Solution, or null if variable.
        /// </value>
        [DataMember]
        public override string SolutionName
        {
            // The documentation gives null here when the solution is variable; the setter does not
            // enforce it.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets if Concentration is variable.
        /// </summary>
        [DataMember]
        public override bool IsConcentrationVariable { get; set; }

        /// <summary>
        /// Gets or sets the concentration of the solution to used for this command.
        /// </summary>
        [DataMember]
        public double? Concentration { get; set; }

        /// <summary>
        /// Gets or sets if Dilution is variable.
        /// </summary>
        [DataMember]
        public override bool IsDilutionVariable { get; set; }

        /// <summary>
        /// Gets or sets the dilution of the solution to used for this command.
        /// </summary>
        [DataMember]
        public override double? Dilution { get; set; }

        /// <summary>
        /// Gets or sets if MolecularWeight is variable.
        /// </summary>
        [DataMember]
        public override bool IsMolecularWeightVariable { get; set; }

        /// <summary>
        /// Gets or sets the Molecular Weight of the solution to used for this command.
        /// </summary>
        [DataMember]
        public double? MolecularWeight { get; set; }

        /// <summary>
        /// Gets or sets a boolean indicating whether Mix will be used.
        /// </summary>
        /// <value>
        /// true if Mix is used; otherwise, false.
        /// </value>
        [DataMember]
        public sealed override bool IsMix
        {
            // IsMix, MixWellVolume and MixFraction are stored without any check between them.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the Mix well volume.
        /// </summary>
        /// <value>
        /// The 96 well plate volume for mixing.
        /// </value>
        [DataMember]
        public override int MixWellVolume
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the mix fraction.
        /// </summary>
        /// <value>
        /// The fraction of analyte pushed into the well for mixing.
        /// </value>
        [DataMember(Name = "Fraction")]
        public sealed override int MixFraction
        {
            // Stored under the element name "Fraction", unlike the property name.
            get;
            set;
        }

        /// <summary>
        ///  Gets or sets the stabilization period.
        /// </summary>
        [DataMember]
        public override int StabilizationPeriod
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets if Stabilization Period is variable.
        /// </summary>
        [DataMember]
        public override bool IsStabilizationPeriod { get; set; }

        /// <summary>
        /// Gets or sets the flow rate used for this command.
        /// </summary>
        [DataMember]
        public sealed override int FlowRate
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a bool indicating if the flow rate is variable.
        /// </summary>
        [DataMember]
        public sealed override bool IsFlowRateVariable
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets what the dissociation time is set to.
        /// </summary>
        [DataMember]
        public sealed override int DissociationTime
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a bool indicating if  the dissociation time is variable
        /// </summary>
        [DataMember]
        public sealed override bool IsDissociationTimeVariable
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the contact Time for injecting the analyte sample to flow over the sensor surface to produce a binding response. 
        /// </summary>
        [DataMember]
        public sealed override int ContactTime
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a bool indicating if the contact time is variable.
        /// </summary>
        [DataMember]
        public sealed override bool IsContactTimeVariable
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a bool indicating if the command fills a whole plate rack and there is no predip station in order to create a predip position.
        /// </summary>
        [DataMember]
        public override bool UsePredipPosition
        {
            // Left overridable, unlike the timing members, so a subclass may change it.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets if MixSolution is variable.
        /// </summary>
        [DataMember]
        public override bool IsMixSolutionVariable
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets if MixFraction is variable.
        /// </summary>
        [DataMember]
        public override bool IsMixFractionVariable
        {
            get;
            set;
        }
    }
}
