/*
 * Records, by name, a marker template last used by a user, with a row version.
 */
using System;

namespace Solrato.Platform20.DAL.Entity.Models
{
    [Serializable]
    public class MarkerTemplateLastUsed
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public byte[] RowVersion { get; set; }

        public virtual SolratoUser User { get; set; }
    }
}
