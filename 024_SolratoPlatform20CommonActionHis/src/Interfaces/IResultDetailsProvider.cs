/*
 * Looks up displayable result details for a run, given its external id and run type.
 */
using System;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.Common.ActionHistory.Interfaces
{
    public interface IResultDetailsProvider
    {
        ResultDetails GetResultDetails(Guid externalId, RunTypeEnumeration runType);
    }
}
