/*
 * Holds cycle run list display settings: flags for showing all channels and for columns changed by
 * hand, plus the list of shown columns, each named by a command and a variable.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.CycleRunList
{
	public class CycleRunListSettings
	{
		public bool ShowAllChannels { get; set; }

		public bool ColumnsManuallyChanged { get; set; }

		[DataMember]
		public List<ColumnDefinition> ShownColumns { get; set; }
	}

	public class ColumnDefinition
	{
		public string CommandName { get; set; }

		public string VariableName { get; set; }
	}
}
