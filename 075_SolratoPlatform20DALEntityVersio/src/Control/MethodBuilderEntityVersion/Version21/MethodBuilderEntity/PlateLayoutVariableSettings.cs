/*
 * Holds plate layout switches for well indicator, volume, concentration, dilution and bottle
 * volumes, plus per-variable settings for custom variables.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version21.MethodBuilderEntity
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

        /// <summary>
        /// A list reference that stays null when the stored data omits it, since the serializer
        /// runs no constructor.
        /// </summary>
        [DataMember]
        public List<PlateLayoutCustomVariableSetting> PlateLayoutCustomVariableSettings { get; set; }
    }
}
