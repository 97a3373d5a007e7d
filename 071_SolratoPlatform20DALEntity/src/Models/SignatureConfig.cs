/*
 * Configures one signature entry of a SignaturesConfig: its purpose, type, an integer OrderIndex
 * and the users allowed to sign; the constructor starts that user list empty.
 */
using System;
using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Models
{
    [Serializable]
    public class SignatureConfig
    {
        public SignatureConfig()
        {
            AuthorizedUsers = new List<SolratoUser>();
        }

        public Guid Id { get; set; }
        public virtual SignaturesConfig SignaturesConfig { get; set; }
        public string Purpose { get; set; }
        public int OrderIndex { get; set; }
        public SignatureType SignatureType { get; set; }
        public virtual ICollection<SolratoUser> AuthorizedUsers { get; set; }
    }
}
