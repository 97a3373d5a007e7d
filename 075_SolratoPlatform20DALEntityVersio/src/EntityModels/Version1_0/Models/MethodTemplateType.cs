/*
 * Byte flags for template kinds; Griffin is 9, which equals Mdl | Tool combined.
 */
using System;

namespace Solrato.Platform20.DAL.Entity.Version.Old.EntityModels.Version1_0.Models
{
    [Flags]
    public enum MethodTemplateType : byte
    {
        Mdl = 1,
        Immobilization = 2,
        MethodRun = 4,
        Tool = 8,
        Griffin = 9,
        Other = 16
    }
}
