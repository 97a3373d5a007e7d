/*
 * Answers whether a name already exists in a folder for each artifact kind by forwarding to the
 * current AssayManagerService's UsageReader. Each call reads the service through the handler, so a
 * reset service is used from then on.
 */
using System;
using Solrato.Platform20.DAL.Data.Service;
using Solrato.Platform20.DAL.Data.Service.AssayManagerService;

namespace Solrato.Platform20.Common.AssayManagement.Business.AssayManager.Readers
{
    public class UsageReader : IUsageReader
    {
        private readonly ServiceInstanceHandler _serviceInstanceHandler;

        private AssayManagerService Service => _serviceInstanceHandler.AssayManagerService;

        internal UsageReader(ServiceInstanceHandler serviceInstanceHandler)
        {
            _serviceInstanceHandler = serviceInstanceHandler;
        }

        public bool CheckIfEvaluationNameExists(string name, Guid folderId)
        {
            return Service.UsageReader.CheckIfEvaluationNameExists(name, folderId);
        }

        public bool CheckIfEvaluationMethodNameExists(string name, Guid folderId)
        {
            // Evaluation methods are looked up by the service's CheckIfEvalMethodExists, not a
            // like-named method.
            return Service.UsageReader.CheckIfEvalMethodExists(name, folderId);
        }

        public bool CheckIfRunNameExists(string name, Guid folderId)
        {
            return Service.UsageReader.CheckIfRunNameExists(name, folderId);
        }

        public bool CheckIfRunMethodNameExists(string name, Guid folderId)
        {
            // Run method names are checked by the service's control method lookup,
            // CheckIfControlMethodExists.
            return Service.UsageReader.CheckIfControlMethodExists(name, folderId);
        }
    }
}
