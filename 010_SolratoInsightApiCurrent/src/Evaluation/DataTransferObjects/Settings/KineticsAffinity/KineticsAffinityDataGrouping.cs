/*
 * Wraps the EnumData data grouping mode for kinetics/affinity settings. It has the same shape as
 * the concentration and epitope binning grouping classes.
 */
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Converters;
using System.ComponentModel.DataAnnotations;
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Versioning;

namespace Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Settings.KineticsAffinity
{
    public class KineticsAffinityDataGrouping
    {
        public EnumData DataGroupingMode { get; set; }
    }
}
