/*
 * Immobilization command kinds: Inject, LigandInject and Wash.
 */
namespace Solrato.Platform20.Common.MethodBuilderModel.Models.Immobilization
{
    public enum CommandTypeImmobilization
    {
        Inject,
        LigandInject,
        Wash,
    }
}
