/*
 * Byte-backed client event kinds. Disabled and Enabled implicitly take the values 2 and 3.
 */
namespace Solrato.Platform20.DAL.Entity.Models
{
    public enum ActionHistoryAllowedClientEventType : byte
    {
        None = 0,
        
        New = 1,
        
        Disabled,
        
        Enabled
    }
}
