using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version8.PositioningEntity.Positions
{
    /// <summary>
    /// Class representing the position which has beend injected
    /// </summary>
    [DataContract]
    public class InjectPosition
    {
        /// <summary>
        /// Inject position for the injected solution
        /// </summary>
        [DataMember] 
        public HotelPosition HotelPosition { get; set; }
        /// <summary>
        /// The volume and fraction of solution used to make final sample
        /// </summary>
        [DataMember]
        public Bottle Bottle { get; set; }
    }
}
