/*
 * Contract for asking whether a name is already used in a folder by an evaluation, evaluation
 * method, run or run method; UsageReader forwards each check to the service.
 */
using System;
using Solrato.Platform20.DAL.Data.Service;
using Solrato.Platform20.DAL.Data.Service.AssayManagerService;

namespace Solrato.Platform20.Common.AssayManagement.Business.AssayManager.Readers
{
    public interface IUsageReader
    {
        bool CheckIfEvaluationNameExists(string name, Guid folderId);
        bool CheckIfEvaluationMethodNameExists(string name, Guid folderId);
        bool CheckIfRunNameExists(string name, Guid folderId);
        bool CheckIfRunMethodNameExists(string name, Guid folderId);
    }
}
