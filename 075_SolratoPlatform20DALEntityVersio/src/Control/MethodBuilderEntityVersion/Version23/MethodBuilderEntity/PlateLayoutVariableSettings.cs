/*
 * Stores which variables a plate layout uses. Well indicator, volume, concentration, dilution and
 * bottle volumes are on or off flags, and a list holds custom variables, each a name with its own
 * use flag. Both classes are data contracts whose members are plain auto properties.
 */
using System;
using System.Runtime.Serialization;
using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version23.MethodBuilderEntity
{
    [DataContract]
    public class PlateLayoutVariableSettings
    {
        [DataMember]
        public bool UseWellIndicator { get; set; }

        [DataMember]
        public bool UseVolume { get; set; }

        [DataMember]
        public bool UseConcentration { get; set; }

        [DataMember]
        public bool UseDilution { get; set; }

        [DataMember]
        public bool IncludeBottleVolumes { get; set; }

        [DataMember]
        public List<PlateLayoutCustomVariableSetting> PlateLayoutCustomVariableSettings { get; set; }
    }
    [DataContract]
    public class PlateLayoutCustomVariableSetting
    {
        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public bool UseVariable { get; set; }
    }

}
