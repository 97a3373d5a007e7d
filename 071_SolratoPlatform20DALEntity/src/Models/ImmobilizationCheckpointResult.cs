/*
 * Byte-backed checkpoint outcomes for immobilization, with 0 meaning no result.
 */
namespace Solrato.Platform20.DAL.Entity.Models
{
    public enum ImmobilizationCheckpointResult : byte
    {
        None = 0,
        
        Blocking = 1,
        
        Passed = 2,
        
        Stopped = 3,
        
        Resumed = 4
    }
}
