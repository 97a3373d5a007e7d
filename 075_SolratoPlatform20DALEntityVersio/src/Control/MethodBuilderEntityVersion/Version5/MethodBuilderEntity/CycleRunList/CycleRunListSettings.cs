using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version5.MethodBuilderEntity.CycleRunList
{
	//Currently it is not marked as Serializable to force defining explicit contract and the order of columns
	public class CycleRunListSettings
	{
		/// <summary>
		/// These two properties carry no DataMember, so they are not written under a data contract.
		/// </summary>
		public bool ShowAllChannels { get; set; }

		public bool ColumnsManuallyChanged { get; set; }

		/// <summary>
		/// Column order in this list is the order that is stored.
		/// </summary>
		[DataMember]
		public List<ColumnDefinition> ShownColumns { get; set; }
	}
}
