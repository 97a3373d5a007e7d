using System.Collections.Generic;
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version1.MethodBuilderEntity.Commands;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version1.PositioningEntity;

#region Code Documentation Rules
// Code documentation is provided in source file CodeDocumentationRules.cs in Platform namespace
#endregion

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version1.MethodBuilderEntity
{
    /// <summary>
    /// Entity class for base command.
    /// </summary>
    [DataContract]
    public abstract class BaseCommand
    {
        /// <summary>
        /// Gets or sets name.
        /// </summary>
        [DataMember]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets version.
        /// </summary>
        /// <remarks>Assigned by Control, ignored in AM entity definitions.</remarks>
        [DataMember]
        public string Version { get; set; }

        /// <summary>
        /// Backing field for CommandType.
        /// </summary>
        private CommandType _commandType;
        /// <summary>
        /// Gets or sets command Type.
        /// </summary>
        [DataMember(Name = "Type")]
        public CommandType CommandType
        {
            // This is serialized as "Type" through the DataMember name. The element name, not the
            // property name, must match the saved data.
            get { return _commandType; }
            set { _commandType = value; }
        }

        /// <summary>
        /// Backing field for NameIdentifier.
        /// </summary>
        private int _nameIdentifier;

        /// <summary>
        /// Gets or sets name identifier.
        /// </summary>
        [DataMember]
        public int NameIdentifier
        {
            get { return _nameIdentifier; }
            set { _nameIdentifier = value; }
        }

        /// <summary>
        /// Gets or sets flow Cell selection type.
        /// </summary>
        [DataMember]
        public FlowCellSelectionType FlowCellSelection { get; set; }

        //---------------------------------------------- CommandVariables --------------------------------------------------
        /// <summary>
        /// Gets or sets custom variables.
        /// </summary>
        [DataMember]
        public List<CustomVariable> CustomVariables { get; set; }

        /// <summary>
        /// Gets or sets positioning group.
        /// </summary>
        [DataMember]
        public PositioningGroup PositioningGroup { get; set; }

        //---------------------------------------------- Mix --------------------------------------------------

        /// <summary>
        /// Gets or sets mix solution.
        /// </summary>
        [DataMember]
        public string MixSolution { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether it is mix.
        /// </summary>
        /// <remarks>Assigned by Control, ignored in AM entity definitions.</remarks>
        [DataMember]
        public virtual bool IsMix
        {
            // In this base type the getter is fixed at false and the setter discards its value.
            // Reading stored data therefore never changes what this returns, and writing always
            // emits false unless a derived command overrides the property.
            get { return false; }
            set { }
        }

        /// <summary>
        /// Gets or sets a value indicating whether is mix solution variable
        /// </summary>
        /// <remarks>Assigned by Control, ignored in AM entity definitions.</remarks>
        [DataMember]
        public virtual bool IsMixSolutionVariable
        {
            // The same fixed-false pattern applies: the serialized value is dropped on read and
            // written back as false unless overridden.
            get { return false; }
            set { }
        }

        /// <summary>
        /// Gets or sets a value indicating whether is mix fraction variable.
        /// </summary>
        /// <remarks>Assigned by Control, ignored in AM entity definitions.</remarks>
        [DataMember]
        public virtual bool IsMixFractionVariable
        {
            // This stays false for the base type. Any stored flag is lost on a read-then-write
            // round trip through a type that does not override it.
            get { return false; }
            set { }
        }

        /// <summary>
        /// Gets or sets mix solution group.
        /// </summary>
        [DataMember]
        public PositioningGroup MixSolutionGroup { get; set; }

        /// <summary>
        /// Gets or sets mix well group.
        /// </summary>
        [DataMember]
        public PositioningGroup MixWellGroup { get; set; }

        //---------------------------------------------- Predip --------------------------------------------------

        /// <summary>
        /// Gets or sets pre-dip positioning group.
        /// </summary>
        [DataMember]
        public PositioningGroup PredipGroup { get; set; }

        //---------------------------------------------- Variables --------------------------------------------------

        /// <summary>
        /// Gets or sets a value indicating whether is solution variable.
        /// </summary>
        /// <remarks>Assigned by Control, ignored in AM entity definitions.</remarks>
        [DataMember]
        public virtual bool IsSolutionVariable
        {
            // This always reports false here, and a stored value is accepted by the setter and
            // ignored.
            get { return false; }
            set { }
        }

        /// <summary>
        /// Gets or sets a value indicating whether it is solution flanking variable.
        /// </summary>
        /// <remarks>Assigned by Control, ignored in AM entity definitions.</remarks>
        [DataMember]
        public virtual bool IsSolutionFlankingVariable
        {
            // This is fixed at false in the base type, and the setter discards input.
            get { return false; }
            set { }
        }

        /// <summary>
        /// Gets or sets solution name.
        /// </summary>
        /// <remarks>Assigned by Control, ignored in AM entity definitions.</remarks>
        [DataMember]
        public virtual string SolutionName
        {
            // This always returns an empty string, never null, so serialization writes an empty
            // element. A stored name is discarded on read unless a derived type overrides the
            // property.
            get { return ""; }
            set { }
        }

        /// <summary>
        /// Gets or sets flanking solution name.
        /// </summary>
        /// <remarks>Assigned by Control, ignored in AM entity definitions.</remarks>
        [DataMember]
        public virtual string SolutionNameFlanking
        {
            // As with SolutionName, this is always empty in the base type and incoming names are
            // dropped.
            get { return ""; }
            set { }
        }

        /// <summary>
        /// Gets or sets a value indicating whether it is flanking contact time variable.
        /// </summary>
        /// <remarks>Assigned by Control, ignored in AM entity definitions.</remarks>
        [DataMember]
        public virtual bool IsFlankingContactTimeVariable
        {
            // This is fixed at false. Note that FlankingContactTime below is a real auto-property
            // and does keep its value.
            get { return false; }
            set { }
        }

        /// <summary>
        /// Gets or sets flanking contact time.
        /// </summary>
        [DataMember]
        public virtual int FlankingContactTime { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether it is concentration variable.
        /// </summary>
        /// <remarks>Assigned by Control, ignored in AM entity definitions.</remarks>
        [DataMember]
        public virtual bool IsConcentrationVariable
        {
            // This is fixed at false, with input discarded.
            get { return false; }
            set { }
        }

        /// <summary>
        /// Gets or sets a value indicating whether it is dilution variable.
        /// </summary>
        /// <remarks>Assigned by Control, ignored in AM entity definitions.</remarks>
        [DataMember]
        public virtual bool IsDilutionVariable
        {
            // This is fixed at false, while Dilution below stores its value normally.
            get { return false; }
            set { }
        }

        /// <summary>
        /// Gets or sets dilution.
        /// </summary>
        [DataMember]
        public virtual double Dilution { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether it is molecular weight variable.
        /// </summary>
        /// <remarks>Assigned by Control, ignored in AM entity definitions.</remarks>
        [DataMember]
        public virtual bool IsMolecularWeightVariable
        {
            // This is fixed at false. MolecularWeight below is a stored auto-property.
            get { return false; }
            set { }
        }

        /// <summary>
        /// Gets or sets molecular weight.
        /// </summary>
        /// <remarks>Assigned by Control, ignored in AM entity definitions.</remarks>
        [DataMember]
        public virtual int MolecularWeight { get; set; }

        /// <summary>
        /// Gets or sets mix fraction.
        /// </summary>
        /// <remarks>Assigned by Control, ignored in AM entity definitions.</remarks>
        [DataMember(Name = "Fraction")]
        public virtual int MixFraction { get; set; }

        /// <summary>
        /// Gets or sets stabilization period.
        /// </summary>
        /// <remarks>Assigned by Control, ignored in AM entity definitions.</remarks>
        [DataMember]
        public virtual int StabilizationPeriod { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether it is stabilization period.
        /// </summary>
        /// <remarks>Assigned by Control, ignored in AM entity definitions.</remarks>
        [DataMember]
        public virtual bool IsStabilizationPeriod
        {
            // This is fixed at false, although StabilizationPeriod above stores its value. The
            // flag and the period can therefore disagree after loading.
            get { return false; }
            set { }
        }

        /// <summary>
        /// Gets or sets flow rate.
        /// </summary>
        [DataMember]
        public virtual int FlowRate { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether it is flow rate variable.
        /// </summary>
        /// <remarks>Assigned by Control, ignored in AM entity definitions.</remarks>
        [DataMember]
        public virtual bool IsFlowRateVariable
        {
            // This is fixed at false in the base type, and the stored flag is ignored.
            get { return false; }
            set { }
        }

        /// <summary>
        /// Gets or sets dissociation time.
        /// </summary>
        [DataMember]
        public virtual int DissociationTime { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether it is dissociation time variable.
        /// </summary>
        /// <remarks>Assigned by Control, ignored in AM entity definitions.</remarks>
        [DataMember]
        public virtual bool IsDissociationTimeVariable { get; set; }

        /// <summary>
        /// Gets or sets contact time.
        /// </summary>
        [DataMember]
        public virtual int ContactTime { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether it is contact time variable.
        /// </summary>
        /// <remarks>Assigned by Control, ignored in AM entity definitions.</remarks>
        [DataMember]
        public virtual bool IsContactTimeVariable
        {
            // This is fixed at false, unlike IsDissociationTimeVariable above, which is an
            // auto-property and keeps its stored value.
            get { return false; }
            set { }
        }

        /// <summary>
        /// Gets or sets wait time.
        /// </summary>
        [DataMember]
        public virtual double WaitTime { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether it is wait time variable.
        /// </summary>
        /// <remarks>Assigned by Control, ignored in AM entity definitions.</remarks>
        [DataMember]
        public virtual bool IsWaitTimeVariable
        {
            // This is fixed at false, with input discarded.
            get { return false; }
            set { }
        }

        /// <summary>
        /// Gets or sets a value indicating whether it is using pre-dip position.
        /// </summary>
        [DataMember]
        public virtual bool UsePredipPosition { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether it is high viscosity.
        /// </summary>
        /// <remarks>Assigned by Control, ignored in AM entity definitions.</remarks>
        [DataMember]
        public virtual bool IsHighViscosity
        {
            // This is fixed at false in the base type, and a stored value never survives a read
            // unless overridden.
            get { return false; }
            set { }
        }

        /// <summary>
        /// Gets or sets mix well volume.
        /// </summary>
        /// <remarks>Assigned by Control, ignored in AM entity definitions.</remarks>
        [DataMember]
        public virtual int MixWellVolume { get; set; }
    }//class BaseCommand
}
