/*
 * Top-level serializable method entity holding assay steps, running buffer, channel selections,
 * temperatures, concentration unit, positioning settings, run list settings and the control
 * solution lists. CycleRunListSettings is created on its first read. OnDeserializing sets
 * PositionSortOrder before any members are read, so data written without that member still ends up
 * with a defined default.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version11.MethodBuilderEntity.CycleRunList;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version11.PositioningEntity;
using Positioning = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version11.PositioningEntity;


namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version11.MethodBuilderEntity
{
    [DataContract]
    [KnownType(typeof(EmptyPositioningVial))]
    public class Method
    {
        /// <summary>
        /// Backing field for the lazy getter. It stays null until the getter first runs, or after
        /// the setter stores null.
        /// </summary>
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
            // The first read with no settings stores a new instance, and later reads return that
            // same instance. Callers never get null here, even after assigning null.
            get { return _cycleRunListSettings ?? (_cycleRunListSettings = new CycleRunListSettings()); }
            set { _cycleRunListSettings = value; }
        }
            
        [DataMember]
        public Positioning.PositioningVial CustomReagentFlaskContent { get; set; }

        [DataMember]
        public List<ControlTypeSolution> ControlTypeSolutions { get; set; }

        [DataMember]
        public List<string> PositiveControls { get; set; }

        [DataMember]
        public List<string> NegativeControls { get; set; }

        [DataMember]
        public List<string> BlankControls { get; set; }

        /// <summary>
        /// IsRequired = false lets data that lacks this member still deserialize. Without the hook
        /// below, the property would then keep the enum default, Ascending.
        /// </summary>
        [DataMember(IsRequired = false)]
        public ListSortDirection PositionSortOrder { get; set; }

        /// <summary>
        /// DataContractSerializer does not run constructors, so this callback, which runs before
        /// members are filled, is where the default is set. The value is Descending unless the data
        /// holds its own value.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext c)
        {
            PositionSortOrder = ListSortDirection.Descending;
        }
    }
}
