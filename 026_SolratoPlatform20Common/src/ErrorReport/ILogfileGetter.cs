/*
 * Single-method contract returning the log files as a list of strings.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.Common.ErrorReport
{
    public interface ILogfileGetter
    {
        List<string> GetLogFiles();
    }
}
