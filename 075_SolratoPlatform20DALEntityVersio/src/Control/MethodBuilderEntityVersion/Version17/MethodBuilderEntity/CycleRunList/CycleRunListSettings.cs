/*
 * Holds the same three settings as the WithColumnDefinition file: two flags and a list of
 * ColumnDefinition entries naming the columns to show.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version17.MethodBuilderEntity.CycleRunList
{
    public class CycleRunListSettings
	{
	    public bool ShowAllChannels { get; set; }
		public bool ColumnsManuallyChanged { get; set; }
		[DataMember]
		public List<ColumnDefinition> ShownColumns { get; set; }
	}
}
