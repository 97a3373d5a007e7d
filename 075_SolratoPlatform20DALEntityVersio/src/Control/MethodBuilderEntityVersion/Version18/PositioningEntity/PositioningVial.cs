namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version18.PositioningEntity
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    /// <summary>
    /// Represents the positioning vial.
    /// </summary>
    [DataContract]
    [KnownType(typeof(EmptyPositioningVial))]
    public class PositioningVial
    {
        /// <summary>
        /// Gets or sets the type of the position.
        /// </summary>
        /// <value>The type of the position.</value>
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
        /// Gets or sets the value of defined or calculated concentration (defined by <see cref="ConcentrationUnit"/>).
        /// </summary>
        /// <value>The value of defined or calculated concentration.</value>
        [DataMember]
        public PositioningValue<double?> Concentration { get; set; }

        /// <summary>
        /// Gets or sets the value that holds defined or calculated molecular weight.
        /// </summary>
        /// <value>The value of defined or calculated molecular weight.</value>
        [DataMember]
        public PositioningValue<double?> MolecularWeight { get; set; }

        /// <summary>
        /// Gets or sets the value of defined or calculated dilution.
        /// dilution = 1 : (1/(C*60))
        /// Concentration = C * directive concentration
        /// </summary>
        /// <value>The value of defined or calculated dilution.</value>
        [DataMember]
        public PositioningValue<double?> Dilution { get; set; }

        /// <summary>
        /// Gets or sets the variables.
        /// </summary>
        /// <value>The variables.</value>
        [DataMember]
        public IEnumerable<PositioningVialVariable> Variables { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether flow channel is used.
        /// </summary>
        /// <value><c>true</c> if is flow channel used; otherwise, <c>false</c>.</value>
        [DataMember]
        public bool IsChannelUsed { get; set; }

    }
}
