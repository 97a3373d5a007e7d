/*
 * Bundles a DatabaseContext with services that read published procedures, regulated evaluation
 * status and version status. Procedures are loaded once on the first GetProcedure call and cached
 * by id, and each procedure's versions are passed to the version status service in ascending
 * version order. Dispose releases only the PublishedProcedureService; the context itself is left
 * to its owner.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using Solrato.Platform20.Common.AssayManagement.Interfaces;
using Solrato.Platform20.DAL.Entity.Models;
using Solrato.Platform20.DAL.Data;
using Solrato.Platform20.DAL.Data.Service;
using Solrato.Platform20.DAL.Data.Service.AssayManagerService.BrowseData;

namespace Solrato.Insight.Server.AssayManagement
{
    public sealed class GxpDataContext : IDisposable
    {
        public GxpDataContext(DatabaseContext databaseContext)
        {
            Context = databaseContext;
            PublishedProcedureService = new PublishedProcedureService(databaseContext);
            RegulatedEvaluationService = new RegulatedEvaluationStatusReader(databaseContext);
            ProcedureVersionService = new PublishedProcedureVersionStatusService(databaseContext);
        }

        private DatabaseContext Context { get; }
        private PublishedProcedureService PublishedProcedureService { get; }
        private RegulatedEvaluationStatusReader RegulatedEvaluationService { get; }
        private PublishedProcedureVersionStatusService ProcedureVersionService { get; }
        private Dictionary<Guid, PublishedProcedure> Procedures { get; set; }

        private void LoadProcedures()
        {
            // The cache is never refreshed, so procedures published after the first load are not
            // seen.
            if (Procedures != null)
            {
                return;
            }

            Procedures = GetAllProcedures().ToDictionary(proc => proc.PublishedProcedureId);
            foreach (var kvp in Procedures)
            {
                // The versions are sorted by VersionNumber before their status is set.
                ProcedureVersionService.SetPublishedVersionStatus(kvp.Value.PublishedVersions.OrderBy(v => v.VersionNumber).ToList());
            }
        }

        /// <summary>
        /// Lazy loading is off, so the folders (for the procedure path) and the versions with
        /// their creators are loaded into the context together with the procedures.
        /// </summary>
        private IEnumerable<PublishedProcedure> GetAllProcedures()
        {
            Context.PublishedFolders.Load();
            return Context.PublishedProcedures.Include(p => p.PublishedVersions.Select(v => v.CreatedBy)).ToList();
        }

        public PublishedProcedure GetProcedure(Guid procedureId)
        {
            LoadProcedures();
            // Throws KeyNotFoundException when the id is not among the loaded procedures.
            return Procedures[procedureId];
        }

        public ArtifactStatus GetStatus(IBrowseDataItemDal item)
        {
            return RegulatedEvaluationService.ArtifactStatus(item);
        }

        public void Dispose()
        {
            PublishedProcedureService?.Dispose();
        }
    }
}
