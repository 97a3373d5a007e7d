/*
 * A per-user key and text value, with a row version for concurrency checks and a link to its user.
 */
using System;

namespace Solrato.Platform20.DAL.Entity.Models
{
    [Serializable]
    public class UserParameter
    {
        public Guid UserId { get; set; }
        public string Key { get; set; }
        public string Value { get; set; }
        public byte[] RowVersion { get; set; }

        // Navigation property
        public virtual SolratoUser SolratoUser { get; set; }
    }
}
