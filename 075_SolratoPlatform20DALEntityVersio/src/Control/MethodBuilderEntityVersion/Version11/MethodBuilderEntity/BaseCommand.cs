/*
 * Abstract serialization base for a method command. It carries identity (UniqueId, Name,
 * NameIdentifier, CommandType), flow cell selection, custom variables, several positioning groups
 * and many solution, mix, timing and flow settings. Many flags, and both solution names, are
 * virtual properties whose base getter returns a fixed false or empty string and whose setter
 * ignores its value. On any type that does not override them, serialization writes the constant
 * and deserialization discards the stored value. DualPartACommand is registered so that it can
 * appear where a BaseCommand is declared.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version11.MethodBuilderEntity
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.Serialization;
    using Commands;
    using PositioningEntity;

    [DataContract]
    [KnownType(typeof(DualPartACommand))]
    public abstract class BaseCommand
    {
        private CommandType _commandType;

        private int _nameIdentifier;

        /// <summary>
        /// A private setter with no initializer means a command read without this element, or
        /// created in code, keeps ChildCommands null until this class or a subclass assigns it.
        /// </summary>
        [DataMember]
        public List<BaseCommand> ChildCommands { get; private set; }

        [DataMember]
        public bool UseRunningBuffer { get; set; }

        /// <summary>
        /// Only this class and the serializer can assign UniqueId; other code can read it but not
        /// change it.
        /// </summary>
        [DataMember]
        public Guid UniqueId { get; private set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Comment { get; set; }

        [DataMember]
        public string Version { get; set; }

        /// <summary>
        /// Stored under the element name "Type", independent of the property name.
        /// </summary>
        [DataMember(Name = "Type")]
        public CommandType CommandType
        {
            get
            {
                return _commandType;
            }
            set
            {
                _commandType = value;
            }
        }

        [DataMember]
        public int NameIdentifier
        {
            get
            {
                return _nameIdentifier;
            }
            set
            {
                _nameIdentifier = value;
            }
        }

        [DataMember]
        public FlowCellSelectionType FlowCellSelection { get; set; }

        [DataMember]
        public List<CustomVariable> CustomVariables { get; set; }

        [DataMember]
        public PositioningGroup PositioningGroup { get; set; }

        [DataMember]
        public string MixSolution { get; set; }

        /// <summary>
        /// Example: a command that does not override IsMix writes false, and if stored data holds
        /// true, the ignoring setter drops it on read, so it reads back false.
        /// </summary>
        [DataMember]
        public virtual bool IsMix
        {
            get
            {
                return false;
            }
            set
            {
            }
        }

        [DataMember]
        public virtual bool IsMixSolutionVariable
        {
            get
            {
                return false;
            }
            set
            {
            }
        }

        [DataMember]
        public virtual bool IsMixFractionVariable
        {
            get
            {
                return false;
            }
            set
            {
            }
        }

        [DataMember]
        public PositioningGroup MixSolutionGroup { get; set; }
        
        [DataMember]
        public PositioningGroup MixWellGroup { get; set; }

        [DataMember]
        public PositioningGroup PredipGroup { get; set; }

        [DataMember]
        public PositioningGroup PredipMixSolutionGroup { get; set; }

        [DataMember]
        public virtual bool IsSolutionVariable
        {
            get
            {
                return false;
            }
            set
            {
            }
        }

        [DataMember]
        public virtual bool IsSolutionFlankingVariable
        {
            get
            {
                return false;
            }
            set
            {
            }
        }

        /// <summary>
        /// Without an override, every command writes an empty SolutionName, and a name present in
        /// stored data is not kept.
        /// </summary>
        [DataMember]
        public virtual string SolutionName
        {
            get
            {
                return "";
            }
            set
            {
            }
        }

        [DataMember]
        public virtual string SolutionNameFlanking
        {
            get
            {
                return "";
            }
            set
            {
            }
        }

        [DataMember]
        public virtual bool IsFlankingContactTimeVariable
        {
            get
            {
                return false;
            }
            set
            {
            }
        }

        /// <summary>
        /// Unlike the flag properties above, FlankingContactTime and the other numeric virtuals are
        /// auto-properties with real storage, defaulting to 0 until set or read.
        /// </summary>
        [DataMember]
        public virtual int FlankingContactTime { get; set; } = 0;

        [DataMember]
        public virtual bool IsConcentrationVariable
        {
            get
            {
                return false;
            }
            set
            {
            }
        }

        [DataMember]
        public virtual bool IsDilutionVariable
        {
            get
            {
                return false;
            }
            set
            {
            }
        }

        /// <summary>
        /// A null Dilution means no value; the nullable type lets the serializer write an explicit
        /// nil instead of 0.
        /// </summary>
        [DataMember]
        public virtual double? Dilution { get; set; } = null;

        [DataMember]
        public virtual bool IsMolecularWeightVariable
        {
            get
            {
                return false;
            }
            set
            {
            }
        }

        /// <summary>
        /// Stored data uses the element name "Fraction" for MixFraction.
        /// </summary>
        [DataMember(Name = "Fraction")]
        public virtual int MixFraction { get; set; } = 0;

        [DataMember]
        public virtual int StabilizationPeriod { get; set; } = 0;

        [DataMember]
        public virtual bool IsStabilizationPeriod
        {
            get
            {
                return false;
            }
            set
            {
            }
        }

        [DataMember]
        public virtual int FlowRate { get; set; } = 0;

        [DataMember]
        public virtual bool IsFlowRateVariable
        {
            get
            {
                return false;
            }
            set
            {
            }
        }

        [DataMember]
        public virtual int DissociationTime { get; set; } = 0;

        /// <summary>
        /// IsDissociationTimeVariable is an auto-property, so unlike the neighbouring Is...Variable
        /// flags, a value set on it survives a serialization round trip.
        /// </summary>
        [DataMember]
        public virtual bool IsDissociationTimeVariable { get; set; } = false;

        [DataMember]
        public virtual int ContactTime { get; set; } = 0;

        [DataMember]
        public virtual bool IsContactTimeVariable
        {
            get
            {
                return false;
            }
            set
            {
            }
        }

        /// <summary>
        /// WaitTime is a double while the other times are int, so a wait of 2.5 keeps its fraction,
        /// whereas ContactTime can only hold whole numbers.
        /// </summary>
        [DataMember]
        public virtual double WaitTime { get; set; } = 0.0;

        [DataMember]
        public virtual bool IsWaitTimeVariable
        {
            get
            {
                return false;
            }
            set
            {
            }
        }
        
        /// <summary>
        /// UsePredipPosition and UsePredipMixSolutionPosition are stored auto-properties defaulting
        /// to false, not fixed getters.
        /// </summary>
        [DataMember]
        public virtual bool UsePredipPosition { get; set; } = false;

        [DataMember]
        public virtual bool UsePredipMixSolutionPosition { get; set; } = false;

        /// <summary>
        /// Fixed false like the other getter-only flags, so on this type a stored true is lost on
        /// read.
        /// </summary>
        [DataMember]
        public virtual bool IsHighViscosity
        {
            get
            {
                return false;
            }
            set
            {
            }
        }

        [DataMember]
        public virtual int MixWellVolume { get; set; } = 0;
    }
}
