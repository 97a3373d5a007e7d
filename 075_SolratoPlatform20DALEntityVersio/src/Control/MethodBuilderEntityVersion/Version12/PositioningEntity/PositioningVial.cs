using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version12.PositioningEntity
{
    /// <summary>
    /// A positioning vial state information.
    /// </summary>
    [DataContract]
    public class PositioningValue<T>
    {
        /// <summary>
        /// Gets or sets a value indicating whether the value is assigned or used.
        /// </summary>
        /// <value>
        /// <c>true</c> if used; otherwise, <c>false</c>.
        /// </value>
        [DataMember]
        public bool Used { get; set; }

        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        /// <value>
        /// The value.
        /// </value>
        [DataMember]
        public T Value { get; set; }
    }

    /// <summary>
    /// A positioning vial.
    /// </summary>
    [DataContract]
    public class PositioningVial
    {
        /// <summary>
        /// Gets or sets the type of the position row.
        /// </summary>
        /// <value>
        /// The type of the position row.
        /// </value>
        [DataMember]
        public PositionRowType PositionRowType { get; set; }

        /// <summary>
        /// Gets or sets the solution.
        /// </summary>
        /// <value>
        /// The solution.
        /// </value>
        [DataMember]
        public string Solution { get; set; }

        /// <summary>
        /// Gets or sets the concentration.
        /// </summary>
        /// <value>
        /// The concentration.
        /// </value>
        [DataMember]
        public PositioningValue<double?> Concentration { get; set; }

        /// <summary>
        /// Gets or sets the molecular weight.
        /// </summary>
        /// <value>
        /// The molecular weight.
        /// </value>
        [DataMember]
        public PositioningValue<double?> MolecularWeight { get; set; }

        /// <summary>
        /// Gets or sets the dilution.
        /// </summary>
        /// <value>
        /// The dilution.
        /// </value>
        [DataMember]
        public PositioningValue<double?> Dilution { get; set; }

        /// <summary>
        /// Gets or sets the variables.
        /// </summary>
        /// <value>
        /// The variables.
        /// </value>
        [DataMember]
        public IEnumerable<PositioningVialVariable> Variables { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the channel of the vial is used.
        /// </summary>
        /// <value>
        ///   <c>true</c> if the channel is used; otherwise, <c>false</c>.
        /// </value>
        [DataMember]
        public bool IsChannelUsed { get; set; }
    }

    /// <summary>
    /// The empty positioning vial.
    /// </summary>
    [DataContract]
    public class EmptyPositioningVial : PositioningVial
    {
    }

    /// <summary>
    /// The positioning vial state information.
    /// </summary>
    [DataContract]
    public class PositioningVialVariable
    {
        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>
        /// The name.
        /// </value>
        [DataMember]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        /// <value>
        /// The value.
        /// </value>
        [DataMember]
        public object Value { get; set; }

        /// <summary>
        /// Gets or sets the type of the value.
        /// </summary>
        /// <value>
        /// The type of the value.
        /// </value>
        [DataMember]
        public int ValueType { get; set; }
    }
}
