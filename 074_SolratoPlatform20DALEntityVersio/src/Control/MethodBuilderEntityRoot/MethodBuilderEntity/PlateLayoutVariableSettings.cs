/*
 * Switches choosing which built-in plate layout variables are used, plus a list of named custom
 * variables, each with its own on or off flag. Both classes are data contracts.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;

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
        /// The class never creates this list, so it stays null until it is assigned or read from
        /// data that contains it.
        /// </summary>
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
