/*
 * Byte-backed state whose only member is None (0), the default value.
 */
using System;

namespace Solrato.Platform20.DAL.Entity.Version.Old.EntityModels.Version1_0.Models
{
    public enum EvaluationState : byte
    {
        None = 0
    }
}
