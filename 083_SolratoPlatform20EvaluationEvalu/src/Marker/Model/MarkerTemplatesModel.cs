/*
 * Manages named marker templates held by an IMarkerTemplates store. It can save the store's curve
 * markers as a new template, remove templates, and turn a template back into a set of marker
 * definitions. Lookups scan MarkerTemplateCollection for a case-sensitive name match. Every
 * generated definition set begins with the two exclusion markers, followed by one curve marker for
 * each marker in the template.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.DAL.Entity.Models;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.MarkerDefinitions;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.MarkerDefinitions;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.Marker.Model
{
    public class MarkerTemplatesModel
    {
        private IMarkerTemplates MarkerTemplates { get; set; }

        public string LastUsedMarkerTemplateName
        {
            get { return MarkerTemplates.LastUsedMarkerTemplateName; }
            set { MarkerTemplates.LastUsedMarkerTemplateName = value; }
        }

        public MarkerTemplatesModel(IMarkerTemplates markerTemplates)
        {
            MarkerTemplates = markerTemplates;
        }

        public List<MarkerTemplateModel> MarkerTemplateModels
        {
            get
            {
                // New wrapper objects are built on every access, but they point at the same
                // entities, so edits to a wrapper reach the stored template.
                return MarkerTemplates.MarkerTemplateCollection.Select(markerTemplate => new MarkerTemplateModel(markerTemplate)).ToList();
            }
        }

        public bool MarkerTemplateNameExists(string markerTemplateName)
        {
            // string.Equals(string) compares ordinally, so "Default" and "default" count as
            // different names.
            return MarkerTemplateModels.Any(markerTemplateModel => markerTemplateModel.Name.Equals(markerTemplateName));
        }

        /// <summary>
        /// Returns the first template whose name matches, or null when none does.
        /// </summary>
        public MarkerTemplate GetMarkerTemplate(string markerTemplateName)
        {
            foreach (var markerTemplate in MarkerTemplates.MarkerTemplateCollection)
            {
                if (markerTemplate.Name.Equals(markerTemplateName))
                {
                    return markerTemplate;
                }
            }
            return null;
        }

        /// <summary>
        /// No check is made for an existing name; if two templates share a name, the lookups return
        /// the first one found.
        /// </summary>
        public void AddNewMarkerTemplateFromMarkerDefinitions(
            MarkerDefinitionsModel markerDefinitions, string markerTemplateName, string markerTemplateDescription)
        {
            if (markerDefinitions == null)
            {
                throw new ArgumentNullException("markerDefinitions");
            }

            var markerTemplate = new MarkerTemplate
            {
                Name = markerTemplateName, 
                Description = markerTemplateDescription
            };
            
            // Only curve-marker definitions are copied; the exclusion definitions are left out
            // because CreateMarkerDefinitionsFromTemplate always adds them again.
            var markerDefinitonModels = markerDefinitions.MarkerDefinitionsByType(MarkerDefinitionType.CurveMarker);
            foreach (var markerDefinitionModel in markerDefinitonModels)
            {
                // Each marker gets a back reference to its template as well as being added to the
                // template's Markers collection.
                var marker = new DAL.Entity.Models.Marker
                    {
                        MarkerTemplate = markerTemplate, 
                        Name = markerDefinitionModel.Name, 
                        Description = markerDefinitionModel.Description
                    };
                markerTemplate.Markers.Add(marker);
            }

            MarkerTemplates.Add(markerTemplate);
        }

        public void RemoveMarkerTemplate(string markerTemplateName)
        {
            // An unknown name throws here; the lookup is then repeated to fetch the entity for
            // removal.
            if (!MarkerTemplateNameExists(markerTemplateName))
            {
                throw new ArgumentException("A marker template with name " + markerTemplateName + " does not exist.");
            }
            MarkerTemplates.Remove(GetMarkerTemplate(markerTemplateName));
        }

        public void RemoveMarkerTemplate(MarkerTemplate markerTemplate)
        {
            MarkerTemplates.Remove(markerTemplate);
        }

        /// <summary>
        /// Uses the name stored in the template store; if that name no longer matches a template,
        /// only the exclusion definitions are produced.
        /// </summary>
        public MarkerDefinitionsEntity CreateMarkerDefinitionsFromLastUsedTemplate()
        {
            return CreateMarkerDefinitionsFromTemplate(MarkerTemplates.LastUsedMarkerTemplateName);
        }

        public MarkerDefinitionsEntity CreateMarkerDefinitionsFromTemplate(string markerTemplateName)
        {
            // A name with no match, including null, gives null here, and the method still returns
            // a usable definition set.
            var markerTemplate = GetMarkerTemplateByName(markerTemplateName);
            var markerDefinitionsEntity = new MarkerDefinitionsEntity
                {
                    MarkerDefinitionEntities = new List<MarkerDefinitionEntity>()
                };
            // The exclusion definitions go in first, so they always come before the template's
            // markers. Example: a template with three markers gives five definitions, Exclude
            // Global, Exclude Local, then the three curve markers in template order.
            CreateExcludeMarkerDefinitions(markerDefinitionsEntity);

            if (markerTemplate != null)
            {
                foreach (var marker in markerTemplate.Markers)
                {
                    var markerDefinitionEntity = new MarkerDefinitionEntity
                        {
                            Key = Guid.NewGuid(),
                            Name = marker.Name,
                            Description = marker.Description,
                            MarkerDefinitionType = MarkerDefinitionEntityType.CurveMarker
                        };
                    markerDefinitionsEntity.MarkerDefinitionEntities.Add(markerDefinitionEntity);
                }
            }
            return markerDefinitionsEntity;
        }

        public void Save()
        {
            MarkerTemplates.Save();
        }

        /// <summary>
        /// Adds Exclude Global, then Exclude Local, each with a new key; both kinds are present in
        /// every generated set.
        /// </summary>
        private static void CreateExcludeMarkerDefinitions(MarkerDefinitionsEntity markerDefinitionsEntity)
        {
            markerDefinitionsEntity.MarkerDefinitionEntities.Add(
                new MarkerDefinitionEntity
                {
                    Key = Guid.NewGuid(),
                    Name = "Exclude Global",
                    Description = "Assign to curves to exclude from evaluation calculations in all evaluation items.",
                    MarkerDefinitionType = MarkerDefinitionEntityType.ExcludeCurveGlobal
                });
            markerDefinitionsEntity.MarkerDefinitionEntities.Add(
                new MarkerDefinitionEntity
                {
                    Key = Guid.NewGuid(),
                    Name = "Exclude Local",
                    Description = "Assign to curves to exclude from evaluation calculations in the current evaluation item.",
                    MarkerDefinitionType = MarkerDefinitionEntityType.ExcludeCurveLocal
                });
        }

        private MarkerTemplate GetMarkerTemplateByName(string markerTemplateName)
        {
            foreach (var markerTemplate in MarkerTemplates.MarkerTemplateCollection)
            {
                // The comparison is the same ordinal one as GetMarkerTemplate, spelled out; a null
                // name matches nothing and gives null.
                if (markerTemplate.Name.Equals(markerTemplateName, StringComparison.Ordinal))
                {
                    return markerTemplate;
                }
            }
            return null;
        }
    }
}
