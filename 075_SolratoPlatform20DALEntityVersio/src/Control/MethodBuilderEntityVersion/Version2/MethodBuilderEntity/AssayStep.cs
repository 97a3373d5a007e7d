/*
 * Describes one assay step for the DataContractSerializer. It holds a name and number, a step
 * type, the cycle template the step runs, two lists of cycle runs, and nested child steps. Through
 * ChildSteps, steps can form a tree. Scheduling values (First, Last, Every, Distribute,
 * RecurrenceType), an analysis temperature and per-channel selections are stored with it. Only
 * members marked DataMember are written or read. The two KnownType entries let the Cycle member
 * hold an ImmobilizationCycleTemplate as well as a plain CycleTemplate.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version2.MethodBuilderEntity.Immobilization;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version2.MethodBuilderEntity
{
	//===========================================================================
	[DataContract]
	[KnownType(typeof(ImmobilizationCycleTemplate))]
	[KnownType(typeof(CycleTemplate))]

	public class AssayStep
	{

		//===========================================================================
		[DataMember]
		public string Name { get; set; }
		//---------------------------------------------------------------------------
		private int _nameIdentifier;
		/// <summary>
		/// The identifier lives in a plain backing field and the property adds no checks, so any
		/// int, including zero or a negative number, is kept as given.
		/// </summary>
		[DataMember]
		public int NameIdentifier
		{
			get { return _nameIdentifier; }
			set { _nameIdentifier = value; }
		}
		//---------------------------------------------------------------------------
		private AssayStepType _assayStepType;
		/// <summary>
		/// Written under the element name Type rather than AssayStepType. Renaming the property
		/// leaves stored data readable, but changing the Name string would not.
		/// </summary>
		[DataMember(Name = "Type")]
		public AssayStepType AssayStepType
		{
			get { return _assayStepType; }
			set { _assayStepType = value; }
		}

		//===========================================================================
		[DataMember(Name = "CycleRunList")]
		public AssayStepCycleRunCollection CycleRunCollection { get; set; }
		//---------------------------------------------------------------------------
		[DataMember(Name = "TotalCycleRunList")]
		public AssayStepCycleRunCollection TotalCycleRunCollection { get; set; }
		//---------------------------------------------------------------------------
		[DataMember(Name = "Cycle")]
		public CycleTemplate CycleTemplate { get; set; }
		//---------------------------------------------------------------------------
		[DataMember]
		public AssayStepCollection ChildSteps { get; set; }
		//---------------------------------------------------------------------------

		//===========================================================================
		[DataMember]
		public bool First { get; set; }
		//---------------------------------------------------------------------------
		[DataMember]
		public bool Last { get; set; }
		//---------------------------------------------------------------------------
		[DataMember]
		public int Every { get; set; }
		//---------------------------------------------------------------------------
		[DataMember]
		public int Distribute { get; set; }
		//---------------------------------------------------------------------------
		[DataMember]
		public RecurrenceType RecurrenceType { get; set; }
		//---------------------------------------------------------------------------
		[DataMember]
		public int AnalysisTemperature { get; set; }
		//---------------------------------------------------------------------------
		[DataMember]
		public List<ChannelSelection> ChannelSelections { get; set; }
		//---------------------------------------------------------------------------
	}
	//===========================================================================
}
