/*
 * Describes a whole method for serialization: its assay steps, running buffer, channel selections,
 * temperatures, positioning, cycle run list settings and control solution lists. Most members are
 * plain data. Two members add behavior: CycleRunListSettings is created on first read, and a
 * deserialization hook gives PositionSortOrder a default for documents that lack it.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.ComponentModel;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version5.MethodBuilderEntity.CycleRunList;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version5.PositioningEntity;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version5.MethodBuilderEntity
{
	/// <summary>
	/// Lets CustomReagentFlaskContent, typed as PositioningVial, hold an EmptyPositioningVial when
	/// it is read back.
	/// </summary>
	[DataContract]
	[KnownType(typeof(EmptyPositioningVial))]
	public class Method
	{
		[DataMember]
		public AssayStepCollection AssaySteps { get; set; }

		[DataMember]
		public string RunningBuffer { get; set; }

		[DataMember]
		public bool IsGxPLockedChannels { get; set; }

		[DataMember]
		public int DataCollectionRate { get; set; }

		[DataMember]
		public bool TrayTemperatureFixed { get; set; }

		[DataMember]
		public int TrayTemperature { get; set; }

		[DataMember]
		public List<ChannelSelection> ChannelSelections { get; set; }

		[DataMember]
		public ConcentrationUnitType ConcentrationUnit { get; set; }

		[DataMember]
		public PositioningSettings PositioningSettings { get; set; }

		[DataMember]
		public CycleRunListSettings CycleRunListSettings
		{
			// The getter never returns null. If the field is null, for example after setting null,
			// a new empty settings object is created and kept.
			get
			{
				if (_cycleRunListSettings == null)
				{
					_cycleRunListSettings = new CycleRunListSettings();
				}
				return _cycleRunListSettings;
			}
			set { _cycleRunListSettings = value; }
		}

		[DataMember]
		public PositioningVial CustomReagentFlaskContent { get; set; }

		[DataMember]
		public List<ControlTypeSolution> ControlTypeSolutions { get; set; }

		[DataMember]
		public List<string> PositiveControls { get; set; }

		[DataMember]
		public List<string> NegativeControls { get; set; }

		[DataMember]
		public List<string> BlankControls { get; set; }

		private CycleRunListSettings _cycleRunListSettings;

		[DataMember(IsRequired = false)]
		public ListSortDirection PositionSortOrder
		{
			get { return _positionSortOrder; }
			set { _positionSortOrder = value; }
		}
		private ListSortDirection _positionSortOrder;

		/// <summary>
		/// The serializer does not run constructors, so this hook runs before members are read. An
		/// older file without PositionSortOrder ends up Descending instead of the enum default
		/// Ascending. A file that stores Ascending still overwrites it.
		/// </summary>
		[OnDeserializing]
		private void OnDeserializing(StreamingContext c)
		{
			PositionSortOrder = ListSortDirection.Descending;
		}
	}
}
