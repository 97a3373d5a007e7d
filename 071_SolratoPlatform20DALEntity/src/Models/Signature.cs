/*
 * One applied signature: who signed, when, for what purpose, with which comment, type and
 * decision, inside the Signatures set of one artifact.
 */
using System;

namespace Solrato.Platform20.DAL.Entity.Models
{
    [Serializable]
    public class Signature
    {
        public Guid Id { get; set; }
        public virtual Signatures Signatures { get; set; }
        public string Purpose { get; set; }
        public string Comment { get; set; }
        public SignatureType SignatureType { get; set; }
        public SignatureDecisionDal SignatureDecision { get; set; }
        public virtual SolratoUser SignedByUser { get; set; }
        public DateTimeOffset SignatureDate { get; set; }
    }
}
