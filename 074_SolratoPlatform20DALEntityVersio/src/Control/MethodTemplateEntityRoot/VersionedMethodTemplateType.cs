/*
 * Flags enum of template kinds stored in a byte; Griffin (9) is Mdl plus Tool and InteractiveRun
 * (17) is Mdl plus Other, so tests for the Mdl bit match both.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Current.Control.MethodTemplateEntityRoot
{
    using System;

    [Flags]
    public enum VersionedMethodTemplateType : byte
    {
        Mdl = 1,
        Immobilization = 2,
        MethodRun = 4,
        Tool = 8,
        Griffin = 9,
        Other = 16,
        InteractiveRun = 17,
    }
}
