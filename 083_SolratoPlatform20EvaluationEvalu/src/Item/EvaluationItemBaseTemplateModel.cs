/*
 * Holds the template values of an evaluation item: active flag, name, identifier and a GxP-related
 * flag.
 */
using System;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.Item
{
    public class EvaluationItemBaseTemplateModel
    {
        public bool IsActive { get; set; }

        public string Name { get; set; }

        public Guid Id { get; set; }
        
        public bool IsGxPPublishedProcedure { get; set; }
    }
}
