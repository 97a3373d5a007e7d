/*
 * Per-user setting stored as a Key and a text Value, tied to one user through UserId.
 */
using System;

namespace Solrato.Platform20.DAL.Entity.Version.Old.EntityModels.Version1_1.Models
{
    [Serializable]
    public class UserParameter
    {
        public Guid UserId { get; set; }
        public string Key { get; set; }
        public string Value { get; set; }
        public byte[] RowVersion { get; set; }

        public virtual SolratoUser SolratoUser { get; set; }
    }
}
