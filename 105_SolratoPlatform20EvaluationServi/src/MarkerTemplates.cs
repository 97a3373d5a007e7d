/*
 * Gives access to marker templates and to the current user's last-used template name, passing
 * every operation through to MarkerTemplateService. The last-used record is loaded on first use
 * and cached per instance.
 */
using Solrato.Platform20.Common.SecurityManagement.Authentication;
using Solrato.Platform20.DAL.Data.Service;
using Solrato.Platform20.DAL.Entity.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using System.Collections.Generic;

namespace Solrato.Platform20.Evaluation.Services
{
    public class MarkerTemplates : IMarkerTemplates
    {
        private MarkerTemplateService MarkerTemplateService { get; set; }
        private IUser CurrentUser { get; set; }
        private MarkerTemplateLastUsed _markerTemplateLastUsed;
        /// <summary>
        /// Fetched once by the current user's id on first access. Later reads and the setter work
        /// on this cached object, so changes made elsewhere are not seen.
        /// </summary>
        private MarkerTemplateLastUsed MarkerTemplateLastUsed => _markerTemplateLastUsed ?? (_markerTemplateLastUsed = MarkerTemplateService.GetMarkerTemplateLastUsed(CurrentUser.UserId));

        public MarkerTemplates(MarkerTemplateService markerTemplateService, IUser currentUser)
        {
            MarkerTemplateService = markerTemplateService;
            CurrentUser = currentUser;
        }

        public string LastUsedMarkerTemplateName
        {
            get { return MarkerTemplateLastUsed.Name ; }
            // Sets Name on the cached object, loading it first if it has not been fetched yet.
            set { MarkerTemplateLastUsed.Name = value; }
        }

        /// <summary>
        /// Calls the service on every access rather than caching the result.
        /// </summary>
        public IReadOnlyCollection<MarkerTemplate> MarkerTemplateCollection => MarkerTemplateService.FetchAllMarkerTemplates();

        public void Add(MarkerTemplate markerTemplate)
        {
            MarkerTemplateService.Add(markerTemplate);
        }

        public void Remove(MarkerTemplate markerTemplate)
        {
            MarkerTemplateService.Remove(markerTemplate);
        }

        public void Save()
        {
            MarkerTemplateService.Save();
        }
    }
}
