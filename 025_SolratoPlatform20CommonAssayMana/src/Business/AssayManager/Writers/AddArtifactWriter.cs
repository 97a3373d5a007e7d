/*
 * Adds folders and published folders by forwarding each to the current AssayManagerService's
 * AddArtifactWriter; the service is read through the handler on every call, so a reset instance is
 * used.
 */
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.Common.AssayManagement.Business.AssayManager.Writers
{
    public class AddArtifactWriter
    {
        private readonly ServiceInstanceHandler _serviceInstanceHandler;

        private DAL.Data.Service.AssayManagerService.AssayManagerService Service => _serviceInstanceHandler.AssayManagerService;

        internal AddArtifactWriter(ServiceInstanceHandler serviceInstanceHandler)
        {
            _serviceInstanceHandler = serviceInstanceHandler;
        }

        public void Add(Folder folder)
        {
            Service.AddArtifactWriter.Add(folder);
        }

        public void Add(PublishedFolder folder)
        {
            Service.AddArtifactWriter.Add(folder);
        }
    }
}
