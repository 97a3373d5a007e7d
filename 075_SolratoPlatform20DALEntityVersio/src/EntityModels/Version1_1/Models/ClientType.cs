/*
 * Short-backed client kinds: Default 0, Control 1, Evaluation 2.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.EntityModels.Version1_1.Models
{
    public enum ClientType : short
    {
        Default = 0,
        Control = 1,
        Evaluation = 2
    }
}
