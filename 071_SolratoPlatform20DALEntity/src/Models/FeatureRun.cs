/*
 * Ties one control software feature value to a run, through that run's id and navigation property.
 */
using System;

namespace Solrato.Platform20.DAL.Entity.Models
{
    public class FeatureRun
    {
        public Guid RunId { get; set; }
        public FeatureControlSoftwareValue Value { get; set; }

        public virtual Run Run { get; set; }
    }
}
