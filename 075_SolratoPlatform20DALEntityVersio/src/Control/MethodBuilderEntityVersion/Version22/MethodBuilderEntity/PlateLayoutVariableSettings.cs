using System.Collections.Generic;
using System.Runtime.Serialization;


namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version22.MethodBuilderEntity
{
    /// <summary>
    /// plate layout variable settings
    /// </summary>
    [DataContract]
    public class PlateLayoutVariableSettings
    {
        /// <summary>
        /// Gets or sets a value indicating whether to use well indicator.
        /// </summary>
        /// <value>
        /// <c>true</c> if to use well indicator; otherwise, <c>false</c>.
        /// </value>
        [DataMember]
        public bool UseWellIndicator { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to use volume.
        /// </summary>
        /// <value>
        /// <c>true</c> if to use volume; otherwise, <c>false</c>.
        /// </value>
        [DataMember]
        public bool UseVolume { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to use concentration.
        /// </summary>
        /// <value>
        /// <c>true</c> if to use concentration; otherwise, <c>false</c>.
        /// </value>
        [DataMember]
        public bool UseConcentration { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to use dilution.
        /// </summary>
        /// <value>
        /// <c>true</c> if to use dilution; otherwise, <c>false</c>.
        /// </value>
        [DataMember]
        public bool UseDilution { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [include bottle volumes].
        /// </summary>
        /// <value>
        /// <c>true</c> if [include bottle volumes]; otherwise, <c>false</c>.
        /// </value>
        [DataMember]
        public bool IncludeBottleVolumes { get; set; }

        /// <summary>
        /// Custom variables settings ist.
        /// </summary>
        [DataMember]
        public List<PlateLayoutCustomVariableSetting> PlateLayoutCustomVariableSettings { get; set; }
    }

    /// <summary>
    /// Helper class to save user settings for plete layout grid.
    /// </summary>
    [DataContract]
    public class PlateLayoutCustomVariableSetting
    {
        /// <summary>
        /// Gets or sets the name of the variable.
        /// </summary>
        /// <value>
        /// The name.
        /// </value>
        [DataMember]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [use variable].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [use variable]; otherwise, <c>false</c>.
        /// </value>
        [DataMember]
        public bool UseVariable { get; set; }
    }
}
