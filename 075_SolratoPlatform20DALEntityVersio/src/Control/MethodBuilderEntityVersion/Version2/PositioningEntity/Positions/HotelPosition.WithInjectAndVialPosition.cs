/*
 * Locates a vial by tray, rack, and a row and column. An injection source is described as such a
 * hotel position together with a Bottle.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version2.PositioningEntity.Positions
{
	[DataContract]
	public class HotelPosition
	{
		[DataMember]
		public int TrayIndex { get; set; }
		[DataMember]
		public int RackIndex { get; set; }
		[DataMember]
		public VialPosition Position { get; set; }
	}
	[DataContract]
	public class InjectPosition
	{
		[DataMember]
		public HotelPosition HotelPosition { get; set; }
		[DataMember]
		public Bottle Bottle { get; set; }
	}
	[DataContract]
	public class VialPosition
	{
		/// <summary>
		/// Row and Column are plain ints; no range or starting index is enforced here.
		/// </summary>
		[DataMember]
		public int Row { get; set; }
		[DataMember]
		public int Column { get; set; }
	}
}
