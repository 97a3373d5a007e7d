/*
 * Byte-backed user session events, with 0 meaning no event.
 */
namespace Solrato.Platform20.DAL.Entity.Models
{
    public enum ActionHistoryUserEventType : byte
    {
        None = 0,
        
        Login = 1,
        
        Logout = 2
    }
}
