using System;

namespace Solrato.Platform20.DAL.Entity.Models
{
    /// <summary>
    /// An instrument type a user works with.
    /// </summary>
    [Serializable]
    public class InstrumentTypeSolratoUser
    {
        public Guid UserId { get; set; }
        public InstrumentType InstrumentType { get; set; }

        public virtual SolratoUser User { get; set; }
    }
}
