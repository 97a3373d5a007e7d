/*
 * Kinetics/affinity settings for one curve group, identified by its GroupKey string: mode, blank
 * handling, constant Rmax values, and the affinity and kinetics fit models. GroupKey uniqueness
 * within the settings list is not enforced here.
 */
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Converters;
using System.ComponentModel.DataAnnotations;
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Versioning;

namespace Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Settings.KineticsAffinity
{
    public class CurveGroupSetting
    {
        public string GroupKey { get; set; }
        public EnumData KineticsAffinityMode { get; set; }
        public BlankSettings BlankSettings { get; set; }
        public ConstantRmaxSettings ConstantRmaxSettings { get; set; }
        public AffinityFitModel AffinityFitModel { get; set; }
        public KineticsFitModel KineticsFitModel { get; set; }
    }
}
