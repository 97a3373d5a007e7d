using System;

namespace Solrato.Platform20.DAL.Entity.Models
{
	/// <summary>
	/// User defined action.
	/// </summary>
	public class ActionHistoryUserDefined
	{
        /// <summary>
        /// Primary key.
        /// </summary>
        public int Id { get; set; }

		/// <summary>
		/// Identity name initiating change.
		/// </summary>
		public string IdentityName { get; set; }

		/// <summary>
		/// UserId related with this user defined action.
		/// </summary>
		public Guid UserId { get; set; }

		/// <summary>
		/// Details that will be updated based on the user defined action.
		/// </summary>
		public string Details { get; set; }

		/// <summary>
		/// Instrument related with this user defined action.
		/// </summary>
		public virtual Instrument Instrument { get; set; }

		/// <summary>
		/// Chip related with this user defined action.
		/// </summary>
		public virtual Chip Chip { get; set; }

		/// <summary>
		/// Time of the operation.
		/// </summary>
		public DateTimeOffset Time { get; set; }
	}
}
