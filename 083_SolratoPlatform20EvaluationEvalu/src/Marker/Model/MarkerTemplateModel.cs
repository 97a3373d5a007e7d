/*
 * Wraps a MarkerTemplate entity and exposes its name and description, reading from the entity and
 * writing straight to it, so edits made through the model change the wrapped entity itself.
 */
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.Marker.Model
{
    public class MarkerTemplateModel
    {
        private MarkerTemplate Entity { get; set; }

        public string Name
        {
            get { return Entity.Name; }
            set { Entity.Name = value; }
        }

        public string Description
        {
            get { return Entity.Description; }
            set { Entity.Description = value; }
        }

        public MarkerTemplateModel(MarkerTemplate entity)
        {
            Entity = entity;
        }
    }
}
