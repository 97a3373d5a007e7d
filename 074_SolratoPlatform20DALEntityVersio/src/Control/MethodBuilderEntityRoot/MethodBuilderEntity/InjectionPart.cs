/*
 * Five lettered injection parts; A has value zero and is the default.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity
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
