/*
 * Abstract base for immobilization commands, storing the command type, a report point definition
 * that subclasses may override, and a flow-path to flow-cell map that stays null when a file omits
 * it.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.Immobilization
{
	[DataContract]
	public abstract class BaseImmobilizationCommand : BaseCommand
	{
		#region nested members
		[DataMember]
		public CommandTypeImmobilization CommandImmobilizationType { get; set; }

		[DataMember]
		public virtual string ReportPointDefinition { get; set; }

		/// <summary>
		/// ADC/FC3 flowpath - flowcell mapping settings.
		/// </summary>
		[DataMember]
		public FlowPathFlowCellMapDictionary FlowPathCommandPathMap { get; set; }
		#endregion

		protected BaseImmobilizationCommand() { }
	}
}
