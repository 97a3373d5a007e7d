/*
 * Immobilization command kinds: Inject is 0, LigandInject is 1 and Wash is 2.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version13.MethodBuilderEntity.Immobilization
{
    public enum CommandTypeImmobilization
    {
        Inject,
        LigandInject,
        Wash
    }
}
