/*
 * Lists immobilization command kinds, numbered in declaration order from Inject at 0 to
 * LigandTestInjection at 4.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version14.MethodBuilderEntity.Immobilization
{
    public enum CommandTypeImmobilization
    {
        Inject,
        LigandInject,
        Wash,
        LigandAimForInject,
        LigandTestInjection
    }
}
