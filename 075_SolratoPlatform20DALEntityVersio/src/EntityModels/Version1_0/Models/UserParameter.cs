/*
 * A string key and value stored per user, linked to its SolratoUser through UserId.
 */
using System;

namespace Solrato.Platform20.DAL.Entity.Version.Old.EntityModels.Version1_0.Models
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
