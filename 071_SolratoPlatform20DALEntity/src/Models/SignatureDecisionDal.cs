/*
 * Byte-backed signature outcomes, with 0 meaning no decision.
 */
namespace Solrato.Platform20.DAL.Entity.Models
{
    public enum SignatureDecisionDal : byte
    {
        None = 0,
        
        Accepted = 1,
        
        Rejected = 2
    }
}
