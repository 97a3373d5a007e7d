using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version12.MethodBuilderEntity.Commands;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version12.PositioningEntity;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version12.MethodBuilderEntity
{
    /// <summary>
    /// The base command.
    /// </summary>
    [DataContract]
    [KnownType(typeof(DualPartACommand))]
    public abstract class BaseCommand
    {
        /// <summary>
        /// The backing field is serialized through the CommandType property under the member name
        /// "Type", so renaming the property does not change the stored name, but changing that Name
        /// does.
        /// </summary>
        private CommandType m_CommandType;
        /// <summary>
        /// Serialized through NameIdentifier; older files keep the value under that property name,
        /// so renaming the property would stop it being read.
        /// </summary>
        private int m_NameIdentifier;

        #region Properties

        /// <summary>
        /// Gets the list of child commands.
        /// </summary>
        [DataMember]
        public List<BaseCommand> ChildCommands { get; private set; }

        /// <summary>
        /// Gets or sets a value indicating whether command is using running buffer
        /// </summary>
        [DataMember]
        public bool UseRunningBuffer { get; set; }

        /// <summary>
        /// Gets a unique random identifier that is assigned when the command is created.
        /// </summary>
        /// <value>The assigned unique random identfier of the command.</value>
        [DataMember]
        public Guid UniqueId { get; private set; }

        /// <summary>
        /// Gets or sets the name of the command. This value can be seen in the Command Palette.
        /// </summary>
        /// <value>The name of the command.</value>
        [DataMember]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the comment of the command. This field can be set by the user.
        /// </summary>
        /// <value>The comment of the command.</value>
        [DataMember]
        public string Comment { get; set; }

        /// <summary>
        /// Gets or sets the version of the command.
        /// </summary>
        [DataMember]
        public string Version { get; set; }

        /// <summary>
        /// Gets or sets the command type of the command.
        /// </summary>
        /// <value>The type of the command.</value>
        [DataMember(Name = "Type")]
        public CommandType CommandType
        {
            get { return m_CommandType; }
            set { m_CommandType = value; }
        }

        /// <summary>
        /// Gets or sets the number of the command when the type is set to dynamic dual command (A+B,A+S+B). It is 1 in 
        /// the other cases.
        /// </summary>
        [DataMember]
        public int NameIdentifier
        {
            get { return m_NameIdentifier; }
            set { m_NameIdentifier = value; }
        }

        /// <summary>
        /// Gets or sets the flow cell selection type.
        /// </summary>
        [DataMember]
        public FlowCellSelectionType FlowCellSelection { get; set; }

        /// <summary>
        /// Gets or sets the parameters (<see cref="CustomVariable"/>) which are used by this command. This includes also the calculation of values.
        /// </summary>
        [DataMember]
        public List<CustomVariable> CustomVariables { get; set; }

        /// <summary>
        /// Gets or sets the positioning group of the command.
        /// </summary>
        [DataMember]
        public PositioningGroup PositioningGroup { get; set; }

        /// <summary>
        /// Gets or sets first solution of the Mix command.
        /// </summary>
        [DataMember]
        public string MixSolution { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the command is a mix command.
        /// </summary>
        [DataMember]
        public virtual bool IsMix
        {
            // The base getter always returns false and the setter discards the value, so a stored
            // true is lost unless a derived command overrides this member.
            get { return false; }
            set { }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the solution (<see cref="MixSolution"/> or <see cref="MixSolutionGroup"/>) is a variable.
        /// </summary>
        [DataMember]
        public virtual bool IsMixSolutionVariable
        {
            // Always false in the base class; the member stays in the contract so files that
            // contain it still load, and only an override keeps the stored value.
            get { return false; }
            set { }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the mix fraction (<see cref="MixFraction"/>) is a variable.
        /// </summary>
        [DataMember]
        public virtual bool IsMixFractionVariable
        {
            // Always false here; the value read from a file is dropped unless a derived command
            // overrides this.
            get { return false; }
            set { }
        }

        /// <summary>
        /// Gets or sets first solution position group of the Mix command.
        /// </summary>
        [DataMember]
        public PositioningGroup MixSolutionGroup { get; set; }

        /// <summary>
        /// Gets or sets second solution position group of the Mix command.
        /// </summary>
        [DataMember]
        public PositioningGroup MixWellGroup { get; set; }

        /// <summary>
        /// Gets or sets the predip position group.
        /// </summary>
        [DataMember]
        public PositioningGroup PredipGroup { get; set; }

        /// <summary>
        /// Gets or sets the predip mix solution.
        /// </summary>
        [DataMember]
        public PositioningGroup PredipMixSolutionGroup { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether Solution Position is CustomVariable.
        /// </summary>
        [DataMember]
        public virtual bool IsSolutionVariable
        {
            // The base class always reports false and ignores the stored value; only a derived
            // command that overrides this can keep it.
            get { return false; }
            set { }
        }


        /// <summary>
        /// Gets or sets a value indicating whether IsSolutionFlankingVariable is CustomVariable.
        /// </summary>
        [DataMember]
        public virtual bool IsSolutionFlankingVariable
        {
            // Always false in the base class, and a stored value is discarded when no override
            // exists.
            get { return false; }
            set { }
        }

        /// <summary>
        /// Gets or sets the name of the solution. This is the solution which is used in the command.
        /// </summary>
        /// <value>The command solution name.</value>
        [DataMember]
        public virtual string SolutionName
        {
            // The base getter always returns an empty string and the setter ignores input, so a
            // solution name read from a file survives only in a derived command that overrides
            // this.
            get { return ""; }
            set { }
        }

        /// <summary>
        /// Gets or sets the name of the solution flanking cycles. This is the solution which is used in the command.
        /// </summary>
        /// <value>The command solution name.</value>
        [DataMember]
        public virtual string SolutionNameFlanking
        {
            // Always an empty string here; a stored flanking solution name is kept only by an
            // override.
            get { return ""; }
            set { }
        }

        /// <summary>
        /// Gets or sets a value indicating whether contact time is a variable.
        /// </summary>
        [DataMember]
        public virtual bool IsFlankingContactTimeVariable
        {
            // Always false in the base class, unlike FlankingContactTime, which is an
            // auto-property and keeps its stored value.
            get { return false; }
            set { }
        }

        /// <summary>
        /// Gets or sets flanking contact time for multiple cycles.
        /// </summary>
        [DataMember]
        public virtual int FlankingContactTime { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the concentration of the command is a variable.
        /// </summary>
        [DataMember]
        public virtual bool IsConcentrationVariable
        {
            // Always false here; a stored value is dropped unless overridden.
            get { return false; }
            set { }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the dilution of the command is variable.
        /// </summary>
        [DataMember]
        public virtual bool IsDilutionVariable
        {
            // Always false in the base class, while Dilution itself is an auto-property and keeps
            // its stored value, including null.
            get { return false; }
            set { }
        }

        /// <summary>
        /// Gets or sets the dilution of the command. 
        /// </summary>
        [DataMember]
        public virtual double? Dilution { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the molecular weight of the command is variable.
        /// </summary>
        [DataMember]
        public virtual bool IsMolecularWeightVariable
        {
            // Always false here; a stored value is dropped unless overridden.
            get { return false; }
            set { }
        }

        /// <summary>
        /// Gets or sets fraction for Mix command
        /// </summary>
        [DataMember(Name = "Fraction")]
        public virtual int MixFraction { get; set; }

        /// <summary>
        /// Gets or sets the stabilization period. This is the time between the first two cycle reports which are zero.
        /// </summary>
        [DataMember]
        public virtual int StabilizationPeriod { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the stabilization period is a variable.
        /// </summary>
        [DataMember]
        public virtual bool IsStabilizationPeriod
        {
            // Despite its name this is the variable flag for StabilizationPeriod; it is always
            // false in the base class and ignores the stored value.
            get { return false; }
            set { }
        }

        /// <summary>
        /// Gets or sets flow rate.
        /// </summary>
        [DataMember]
        public virtual int FlowRate { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the flow rate is a variable.
        /// </summary>
        [DataMember]
        public virtual bool IsFlowRateVariable
        {
            // Always false in the base class, while FlowRate keeps its stored value.
            get { return false; }
            set { }
        }

        /// <summary>
        /// Gets or sets the dissociation time.
        /// </summary>
        /// <value>The dissociation time.</value>
        [DataMember]
        public virtual int DissociationTime { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the dissociation time is a variable.
        /// <value><c>true</c> if the dissociation time is a variable; otherwise, <c>false</c>.</value>
        /// </summary>
        [DataMember]
        public virtual bool IsDissociationTimeVariable { get; set; }

        /// <summary>
        /// Gets or sets the contact time.
        /// <value>The contact time.</value>
        /// </summary>
        [DataMember]
        public virtual int ContactTime { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the contact time is a variable.
        /// </summary>
        [DataMember]
        public virtual bool IsContactTimeVariable
        {
            // Always false in the base class; compare IsDissociationTimeVariable, which is an
            // auto-property and does keep its stored value.
            get { return false; }
            set { }
        }

        /// <summary>
        /// Gets or sets fraction (Wait time in minutes) for Wait command
        /// </summary>
        [DataMember]
        public virtual double WaitTime { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the wait time is a variable.
        /// </summary>
        [DataMember]
        public virtual bool IsWaitTimeVariable
        {
            // Always false here; WaitTime itself keeps its stored value.
            get { return false; }
            set { }
        }

        /// <summary>
        /// Gets or sets a value indicating whether command is using predip position.
        /// </summary>
        [DataMember]
        public virtual bool UsePredipPosition { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether command is using predip mix solution.
        /// </summary>
        [DataMember]
        public virtual bool UsePredipMixSolutionPosition { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether is a high viscosity command
        /// </summary>
        [DataMember]
        public virtual bool IsHighViscosity
        {
            // Always false in the base class; a stored high-viscosity flag is kept only by a
            // derived command that overrides this.
            get { return false; }
            set { }
        }

        /// <summary>
        /// Gets or sets fraction for Mix Volume for Mix command
        /// </summary>
        [DataMember]
        public virtual int MixWellVolume { get; set; }

        #endregion
    }
}
