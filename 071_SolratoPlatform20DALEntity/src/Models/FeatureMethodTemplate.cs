/*
 * Ties one control software feature value to a method template, through that template's id and
 * navigation property.
 */
using System;

namespace Solrato.Platform20.DAL.Entity.Models
{
    public class FeatureMethodTemplate
    {
        public Guid MethodTemplateId { get; set; }
        public FeatureControlSoftwareValue Value { get; set; }

        public virtual MethodTemplate MethodTemplate { get; set; }
    }
}
