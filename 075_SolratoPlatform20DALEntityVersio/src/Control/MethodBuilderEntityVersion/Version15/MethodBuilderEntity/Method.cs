/*
 * The root serializable model of a whole method. It holds assay steps, flow cell and channel
 * selections, the running buffer, the concentration unit, positioning settings, control solution
 * lists, sort orders and the cycle run list settings. ImmobilizationMethod is registered as a
 * known type, so it can be stored where a Method is declared. Two members have their own logic.
 * CycleRunListSettings is created on first read. PositionSortOrder gets a default of its own from
 * a deserialization callback before the stored members are applied.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;

using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version15.MethodBuilderEntity.CycleRunList;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version15.MethodBuilderEntity.Immobilization;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version15.PositioningEntity;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version15.MethodBuilderEntity
{
    /// <summary>
    /// Catches an entire Sure/Market Method
    /// </summary>
    [DataContract]
	[KnownType(typeof(ImmobilizationMethod))]
    public class Method
    {
        #region Fields

        /// <summary>
        /// This field backs the lazily created CycleRunListSettings. It can be null until the
        /// getter runs.
        /// </summary>
        private CycleRunListSettings _cycleRunListSettings;
        /// <summary>
        /// The default of this field is set in OnDeserializing rather than by an initializer. The
        /// serializer does not run constructors or field initializers.
        /// </summary>
        private ListSortDirection _positionSortOrder;

        #endregion

        #region Properties

        [DataMember]
        public AssayStepCollection AssaySteps { get; set; }

        [DataMember]
        public List<int> ReferenceFlowCells { get; set; }

        [DataMember]
        public List<int> UseFlowCells { get; set; }

        [DataMember]
        public string RunningBuffer { get; set; }

        /// <summary>
        /// Defines if the channels are GxP changeable.
        /// </summary>
        [DataMember]
        public bool IsGxPLockedChannels { get; set; }

       
        [DataMember]
        public int DataCollectionRate { get; set; }

        /// <summary>
        /// FlowCell (1..4) && Channel (1..2)
        /// </summary>
        [DataMember]
        public List<ChannelSelection> ChannelSelections { get; set; }

        /// <summary>
        /// Profile which is the same for all flowcells and channels
        /// </summary>
        [DataMember]
        public ConcentrationUnit ConcentrationUnit { get; set; }

        
        [DataMember]
        public PositioningSettings PositioningSettings { get; set; }

        /// <summary>
        /// The serializer reads this property through the getter when writing. Because of that, a
        /// Method whose settings were never set still writes a default CycleRunListSettings.
        /// </summary>
        [DataMember]
        public CycleRunListSettings CycleRunListSettings
        {
            // If the field is null, a new CycleRunListSettings is created and cached, so the
            // getter never returns null. Setting null only clears the cache until the next read.
            get{ return _cycleRunListSettings ?? (_cycleRunListSettings = new CycleRunListSettings());}
            set{ _cycleRunListSettings = value; }
        }

        #region Methods Software Version 2.0

        /// <summary>
        /// Do not make DataContract from this object... make a listitem instead
        /// </summary>
        [DataMember]
        public PositioningVial CustomReagentFlaskContent { get; set; }

        #endregion
			
	/// <summary>
        ///  To store different GxP locked versions of a single solution, used in run setup
        /// </summary>
        [DataMember]
        public List<ControlTypeSolution> ControlTypeSolutions { get; set; }

        [DataMember]
        public List<string> PositiveControls { get; set; }

        [DataMember]
        public List<string> NegativeControls { get; set; }

        [DataMember]
        public List<string> BlankControls { get; set; }
		
		/// <summary>
		/// IsRequired = false lets data without this member still load, and the value from
		/// OnDeserializing then remains in place.
		/// </summary>
		[DataMember(IsRequired = false)]
		public ListSortDirection PositionSortOrder
		{
			get{ return _positionSortOrder; }
			set{ _positionSortOrder = value;}
		}

	  [DataMember]
		public TotalVolumeGridSortOrder TotalVolumeGridSortOrder { get; set; }

        [DataMember]
        public List<ConcentrationUnitSetting> ConcentrationUnitSettings { get; set; }

        #endregion


        /// <summary>
        /// This callback runs before any member of the stored data is applied, so every value it
        /// sets is overwritten by data that contains that member.
        /// </summary>
        [OnDeserializing]
		private void OnDeserializing(StreamingContext c)
		{
			// ListSortDirection.Ascending is 0, the enum's default. Without this line, data
			// lacking PositionSortOrder would load as Ascending; with it, that data loads as
			// Descending.
			PositionSortOrder = ListSortDirection.Descending;
		}
	}
}
