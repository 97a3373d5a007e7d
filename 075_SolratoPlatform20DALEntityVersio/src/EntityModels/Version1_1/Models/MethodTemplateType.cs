/*
 * Byte flags for template kinds; Griffin's value of 9 sets the same bits as Mdl | Tool.
 */
using System;

namespace Solrato.Platform20.DAL.Entity.Version.Old.EntityModels.Version1_1.Models
{
    [Flags]
    public enum MethodTemplateType : byte
    {
        Mdl        = 1,
        Immobilization = 2,
        MethodRun  = 4,
        Tool       = 8,
        Griffin=9,
        Other=16
    }
}
