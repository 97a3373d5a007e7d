/*
 * Byte-backed kinds of action history events on an item, covering creation, deletion, field
 * updates, signing, export and printing.
 */
namespace Solrato.Platform20.DAL.Entity.Models
{
    public enum ActionHistoryEventType : byte
    {
        None = 0,
        
        Created = 1,
        
        Deleted = 2,
        
        UpdateName = 3,
        
        UpdateDescription = 4,
        
        UpdateFolder = 5,
        
        UpdateDefinition = 6,
        
        Signature = 7,
        
        Exported = 8,
        
        Printed = 9  
    }
}
