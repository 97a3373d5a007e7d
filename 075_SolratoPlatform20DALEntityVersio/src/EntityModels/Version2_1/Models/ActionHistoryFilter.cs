/*
 * Serializable, named action-history filter owned by a SolratoUser; FilterData holds the filter
 * settings as a single string, and LastUsedDate records the last use.
 */
using System;

namespace Solrato.Platform20.DAL.Entity.Version.Old.EntityModels.Version2_1.Models
{
    [Serializable]
	public class ActionHistoryFilter
	{
		public int Id { get; set; }
		public string Name { get; set; }
		public string Description { get; set; }
		public DateTimeOffset LastUsedDate { get; set; }
		public string FilterData { get; set; }

		public virtual SolratoUser SolratoUser { get; set; }
	}
}
