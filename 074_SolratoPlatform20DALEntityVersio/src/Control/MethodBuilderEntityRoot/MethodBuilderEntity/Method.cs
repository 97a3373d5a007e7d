/*
 * Data contract for a whole method: assay steps, buffer, channel choices, temperatures,
 * positioning and cycle run list settings, and control solution lists, with ImmobilizationMethod
 * declared as a known subtype. Two members need care on reading, because the serializer builds the
 * object without running a constructor or field initializers.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.CycleRunList;
using Solrato.Platform20.DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.Immobilization;
using Solrato.Platform20.DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.PositioningEntity;

namespace Solrato.Platform20.DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity
{
	[DataContract]
	[KnownType(typeof(ImmobilizationMethod))]
	public class Method
	{
		#region nested members
		private CycleRunListSettings _cycleRunListSettings;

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
			// Creates an empty settings object on first get when none is set. This means a file
			// without this element, or a null assignment, never yields null to callers.
			get { return _cycleRunListSettings ?? (_cycleRunListSettings = new CycleRunListSettings()); }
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

		[DataMember(IsRequired = false)]
		public ListSortDirection PositionSortOrder { get; set; }

		[DataMember]
		public TotalVolumeGridSortOrder TotalVolumeGridSortOrder { get; set; }
		#endregion

		#region methods
		/// <summary>
		/// Runs before any member is read and sets Descending, which remains when the file lacks
		/// PositionSortOrder; a file that holds Ascending overwrites it afterwards.
		/// </summary>
		[OnDeserializing]
		void OnDeserializing(StreamingContext c)
		{
			PositionSortOrder = ListSortDirection.Descending;
		}
		#endregion
	}
}
