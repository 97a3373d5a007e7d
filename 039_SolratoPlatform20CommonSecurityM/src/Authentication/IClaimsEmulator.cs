/*
 * Exposes one list of string configuration key values, and nothing else.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.Common.SecurityManagement.Authentication
{
    public interface IClaimsEmulator
    {
        IList<string> ConfigKeyValues { get; }
    }
}
