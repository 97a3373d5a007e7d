#region using

using System.Collections.Generic;

using System;
using System.Xml.Serialization;
using System.Runtime.Serialization;

#endregion

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version21.PositioningEntity
{
    /// <summary>
    /// A definition of a PositioningVial
    /// </summary>
    [DataContract]
    [KnownType(typeof(EmptyPositioningVial))]
    public class PositioningVial
    {
        #region Current Member

        /// <summary>
        /// Gets or sets the type of the position row.
        /// </summary>
        /// <value>The type of the position row.</value>
        [DataMember]
        public PositionRowType PositionRowType { get; set; }

        /// <summary>
        /// Gets or sets the solution.
        /// </summary>
        /// <value>The solution.</value>
        [DataMember]
        public string Solution { get; set; }

        /// <summary>
        /// Gets or sets the concentration unit.
        /// </summary>
        /// <value>The concentration unit.</value>
        [DataMember]
        public ConcentrationUnit ConcentrationUnit { get; set; }

        /// <summary>
        /// Gets or sets the concentration.
        /// </summary>
        /// <value>The concentration.</value>
        [DataMember]
        public PositioningValue<double?> Concentration { get; set; }

        /// <summary>
        /// Gets or sets the molecular weight. This is a measure for mass, optional.
        /// </summary>
        /// <value>The molecular weight</value>
        [DataMember]
        public PositioningValue<double?> MolecularWeight { get; set; }

        /// <summary>
        /// Gets or sets the value of the dilution factor. This is a dimensionless number, optional.
        /// </summary>
        /// <value>The dilution factor</value>
        [DataMember]
        public PositioningValue<double?> Dilution { get; set; }

        /// <summary>
        /// Gets or sets the variables.
        /// </summary>
        /// <value>The variables.</value>
        [DataMember]
        public IEnumerable<PositioningVialVariable> Variables { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is channel used.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is channel used; otherwise, <c>false</c>.
        /// </value>
        [DataMember]
        public bool IsChannelUsed { get; set; }

        #endregion
    }

    /// <summary>
    /// Marker subtype with no members of its own, kept apart so an empty vial survives a save and
    /// load as its own type. It must stay listed in the KnownType attribute on PositioningVial;
    /// without that, deserializing a vial list that contains one fails.
    /// </summary>
    [DataContract]
    public class EmptyPositioningVial : PositioningVial
    {
        
    }
}
