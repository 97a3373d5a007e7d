/*
 * Byte-backed artifact kinds. Values 1 and 2 are not defined in this enum.
 */
namespace Solrato.Platform20.DAL.Entity.Models
{
    public enum ArtifactType : byte
    {
        None = 0,
        
        EvaluationVersion = 3,
        
        RegulatedProcedureVersion = 4
    }
}
