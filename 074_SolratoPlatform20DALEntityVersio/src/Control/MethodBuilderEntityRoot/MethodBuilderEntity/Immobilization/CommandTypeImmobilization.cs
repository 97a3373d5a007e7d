/*
 * Immobilization command kinds: Inject 0, LigandInject 1, Wash 2.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.Immobilization
{
    public enum CommandTypeImmobilization
    {
        Inject,
        LigandInject,
        Wash
    }
}
