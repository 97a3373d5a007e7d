using System;

namespace Solrato.Platform20.DAL.Entity.Version.Old.EntityModels.Version2_2.Models
{
	/// <summary>
	/// Represents a saved filter for Action History screen.
	/// </summary>
	[Serializable]
	public class ActionHistoryFilter
	{
		/// <summary>
		/// Primary key.
		/// </summary>
		public int Id { get; set; }

		/// <summary>
		/// Name of the filter.
		/// </summary>
		public string Name { get; set; }

		/// <summary>
		/// Description of the filter.
		/// </summary>
		public string Description { get; set; }

		/// <summary>
		/// The last date and time of use of the filter.
		/// </summary>
		public DateTimeOffset LastUsedDate { get; set; }

		/// <summary>
		/// Actual filter data serialized into Json.
		/// </summary>
		public string FilterData { get; set; }

		/// <summary>
		/// Solrato user data related with this entity.
		/// </summary>
		public virtual SolratoUser SolratoUser { get; set; }
	}
}
