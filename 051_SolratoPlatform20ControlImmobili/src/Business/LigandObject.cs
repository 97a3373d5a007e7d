namespace Solrato.Platform20.Control.Immobilization.Business
{
    /// <summary>
    /// A ligand object for the passed cycle. 
    /// It defines a ligand name for a presented cell. The ligand name is changed from the user interface. 
    /// Many cycles can use the same object, but not many ligands from the same cycle can use the same object.
    /// </summary>
    public class LigandObject
    {
        /// <summary>
        /// The ligand name the cycle with this object is in.
        /// </summary>
        private string _ligandName;

        /// <summary>
        /// Field for the molecular weight.
        /// </summary>
        private string _molecularWeight;

        /// <summary>
        /// Name reported by LigandName whenever IsActDeact is set, whatever name was stored.
        /// </summary>
        private const string ActdeactName = "Blank immobilization";

        /// <summary>
        /// Initializes a new instance of the <see cref="LigandObject" /> class.
        /// </summary>
        /// <param name="objectId">Id of this ligand object</param>
        /// <param name="flowCellId">Id of the flow cell this ligand object resides in</param>
        /// <param name="channelId">Id of the channel this ligand object resides in</param>
        public LigandObject(int flowCellId, int channelId, int objectId)
        {
            // Flow cell, channel and object id are fixed here; only name, weight, cycle and usage
            // change afterwards.
            FlowCellId = flowCellId;
            ChannelId = channelId;
            // Starts empty rather than null so a new, unused object shows no ligand name.
            LigandName = string.Empty;
            // Zero until the object is assigned to a cycle; IsUsed tells whether CycleId is
            // meaningful.
            CycleId = 0;
            ObjectId = objectId;
            IsUsed = false;
        }

        /// <summary>
        /// Gets the id of the flow cell this object lies in.
        /// </summary>
        public int FlowCellId { get; }

        /// <summary>
        /// Gets the id of the channel this object lies in.
        /// </summary>
        public int ChannelId { get; }

        /// <summary>
        /// Gets or sets a value indicating whether this ligand object is used.
        /// </summary>
        public bool IsUsed { get; set; }

        /// <summary>
        /// Gets or sets the the cycle (id) this object is used in.
        /// A ligand object can only be used in one cycle.
        /// </summary>
        public int CycleId { get; set; }

        /// <summary>
        /// Gets the object id.
        /// </summary>
        public int ObjectId { get; }

        /// <summary>
        /// Gets or sets the ligand name of this ligand object, if the 
        /// object is used in a cycle.
        /// </summary>
        public string LigandName
        {
            get
            {
                // The Act/Deact flag overrides any stored name, so setting LigandName has no
                // visible effect while it is true, and the stored value returns once the flag is
                // cleared.
                if (IsActDeact)
                {
                    return ActdeactName;
                }

                return _ligandName;
            }

            set { _ligandName = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this ligand object is the Act/Deact object.
        /// </summary>
        public bool IsActDeact { get; set; }

        /// <summary>
        /// Gets or sets molecular weight
        /// </summary>
        public string MolecularWeight
        {
            get
            {
                // A stored "NaN" (for example from formatting an undefined double) is shown as
                // blank. The raw value is kept, so it comes back if compared elsewhere.
                if (_molecularWeight == "NaN")
                {
                    return string.Empty;
                }

                // May be null if never set; only the exact string "NaN" is mapped to empty.
                return _molecularWeight;
            }

            set { _molecularWeight = value; }
        }
    }
}
