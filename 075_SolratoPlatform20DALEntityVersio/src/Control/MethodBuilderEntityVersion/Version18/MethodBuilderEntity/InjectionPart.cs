/*
 * Lists five injection parts, A through E, numbered 0 to 4.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version18.MethodBuilderEntity
{
    public enum InjectionPart
    {
        A,
        B,
        C,
        D,
        E
    }
}
