/*
 * Three immobilization command kinds: Inject 0, LigandInject 1, Wash 2.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version8.MethodBuilderEntity.Immobilization
{
    public enum CommandTypeImmobilization
    {
        Inject,
        LigandInject,
        Wash
    }
}
