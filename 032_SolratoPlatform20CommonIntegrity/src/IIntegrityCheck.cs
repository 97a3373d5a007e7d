/*
 * Defines a single pass-or-fail integrity test that each implementation answers with a Boolean.
 */
using System;

namespace Solrato.Platform20.Common.Integrity
{
    public interface IIntegrityCheck
    {
        Boolean VerifyIntegrity();
    }
}
