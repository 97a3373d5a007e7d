/*
 * Defines BaseCommand, the abstract serialized base for commands, and ChannelSelection, which
 * pairs a channel number with a use flag. BaseCommand stores name, version, type, identifier,
 * flow-cell selection, custom variables and positioning groups as ordinary data. Most Is flags and
 * both solution names are virtual, with a fixed getter (false or empty) and a setter that drops
 * the value. In the base class they are therefore written as false or empty, and anything read
 * back is lost unless a derived command overrides them. IsDissociationTimeVariable and
 * UsePredipPosition are auto-properties and keep their value.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version2.MethodBuilderEntity.Commands;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version2.PositioningEntity;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version2.MethodBuilderEntity
{
	//===========================================================================
	[DataContract]

	public abstract class BaseCommand
	{
		/// <summary>
		/// Plain text with no checks: null and empty are stored and serialized as given, and
		/// nothing ties the name to NameIdentifier.
		/// </summary>
		[DataMember]
		public string Name { get; set; }
		/// <summary>
		/// Version is a free string; nothing here parses or compares it.
		/// </summary>
		[DataMember]
		public string Version { get; set; }
		//---------------------------------------------------------------------------
		private CommandType _commandType;
		/// <summary>
		/// Written under the element name Type. The property can be renamed without affecting
		/// stored data, but the Name string must stay Type for existing data to load.
		/// </summary>
		[DataMember(Name = "Type")]
		public CommandType CommandType
		{
			// The getter and setter only pass the value through _commandType. If data omits Type,
			// the enum's zero value remains.
			get { return _commandType; }
			set { _commandType = value; }
		}
		//---------------------------------------------------------------------------
		private int _nameIdentifier;
		/// <summary>
		/// Backed by a private field with no validation, so any int is accepted. Only the property
		/// carries DataMember, so the field is not serialized separately.
		/// </summary>
		[DataMember]
		public int NameIdentifier
		{
			get { return _nameIdentifier; }
			set { _nameIdentifier = value; }
		}
		//---------------------------------------------------------------------------
		[DataMember]
		public FlowCellSelectionType FlowCellSelection { get; set; }
		//---------------------------------------------------------------------------
		[DataMember]
		public List<CustomVariable> CustomVariables { get; set; }
		//---------------------------------------------------------------------------	
		[DataMember]
		public PositioningGroup PositioningGroup { get; set; }
		//---------------------------------------------------------------------------
		[DataMember]
		public string MixSolution { get; set; }
		//---------------------------------------------------------------------------
		[DataMember]
		public virtual bool IsMix { get { return false; } set { } }
		//---------------------------------------------------------------------------
		[DataMember]
		public virtual bool IsMixSolutionVariable { get { return false; } set { } }
		//---------------------------------------------------------------------------
		[DataMember]
		public virtual bool IsMixFractionVariable { get { return false; } set { } }
		//---------------------------------------------------------------------------
		[DataMember]
		public PositioningGroup MixSolutionGroup { get; set; }
		//---------------------------------------------------------------------------
		[DataMember]
		public PositioningGroup MixWellGroup { get; set; }
		//---------------------------------------------------------------------------
		[DataMember]
		public PositioningGroup PredipGroup { get; set; }
		//---------------------------------------------------------------------------
		[DataMember]
		public virtual bool IsSolutionVariable { get { return false; } set { } }
		//---------------------------------------------------------------------------
		[DataMember]
		public virtual bool IsSolutionFlankingVariable { get { return false; } set { } }
		//---------------------------------------------------------------------------
		[DataMember]
		public virtual string SolutionName { get { return ""; } set { } }
		//---------------------------------------------------------------------------
		[DataMember]
		public virtual string SolutionNameFlanking { get { return ""; } set { } }
		//---------------------------------------------------------------------------
		[DataMember]
		public virtual bool IsFlankingContactTimeVariable { get { return false; } set { } }
		//---------------------------------------------------------------------------
		[DataMember]
		public virtual int FlankingContactTime { get; set; }
		//---------------------------------------------------------------------------
		[DataMember]
		public virtual bool IsConcentrationVariable { get { return false; } set { } }
		//---------------------------------------------------------------------------
		[DataMember]
		public virtual bool IsDilutionVariable { get { return false; } set { } }
		//---------------------------------------------------------------------------
		[DataMember]
		public virtual double Dilution { get; set; }
		//---------------------------------------------------------------------------
		[DataMember]
		public virtual bool IsMolecularWeightVariable { get { return false; } set { } }
		//---------------------------------------------------------------------------
		[DataMember]
		public virtual int MolecularWeight { get; set; }
		//---------------------------------------------------------------------------
		[DataMember(Name = "Fraction")]
		public virtual int MixFraction { get; set; }
		//---------------------------------------------------------------------------
		[DataMember]
		public virtual int StabilizationPeriod { get; set; }
		//---------------------------------------------------------------------------
		[DataMember]
		public virtual bool IsStabilizationPeriod { get { return false; } set { } }
		//---------------------------------------------------------------------------
		[DataMember]
		public virtual int FlowRate { get; set; }
		//---------------------------------------------------------------------------
		[DataMember]
		public virtual bool IsFlowRateVariable { get { return false; } set { } }
		//---------------------------------------------------------------------------
		[DataMember]
		public virtual int DissociationTime { get; set; }
		//---------------------------------------------------------------------------
		[DataMember]
		public virtual bool IsDissociationTimeVariable { get; set; }
		//---------------------------------------------------------------------------
		[DataMember]
		public virtual int ContactTime { get; set; }
		//---------------------------------------------------------------------------
		[DataMember]
		public virtual bool IsContactTimeVariable { get { return false; } set { } }
		//---------------------------------------------------------------------------
		[DataMember]
		public virtual double WaitTime { get; set; }
		//---------------------------------------------------------------------------
		[DataMember]
		public virtual bool IsWaitTimeVariable { get { return false; } set { } }
		//---------------------------------------------------------------------------
		[DataMember]
		public virtual bool UsePredipPosition { get; set; } = false;
		//---------------------------------------------------------------------------
		[DataMember]
		public virtual bool IsHighViscosity { get { return false; } set { } }
		//---------------------------------------------------------------------------
		[DataMember]
		public virtual int MixWellVolume { get; set; }
	}
	//===========================================================================
	//===========================================================================
	[DataContract]
	public class ChannelSelection
	{
		/// <summary>
		/// Whether the channel numbered by ChannelNumber takes part. AssayStep keeps a list of
		/// these selections, and CommandChannelCycleData carries the same pair of values with its
		/// command data.
		/// </summary>
		[DataMember]
		public bool IsChannelUsed { get; set; }
		/// <summary>
		/// Any int is kept. Nothing in this class ties the number to a real channel, rejects zero
		/// or negative values, or detects duplicates in a list.
		/// </summary>
		[DataMember]
		public int ChannelNumber { get; set; }
	}
	//---------------------------------------------------------------------------
}
