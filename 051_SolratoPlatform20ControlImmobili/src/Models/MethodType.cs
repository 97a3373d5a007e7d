/*
 * Enumerates three method kinds with fixed values; Default is zero.
 */
namespace Solrato.Platform20.Control.Immobilization.Models
{
    public enum MethodType
    {
        Default = 0,
        ContactTime = 1,
        AimFor = 2
    }
}
