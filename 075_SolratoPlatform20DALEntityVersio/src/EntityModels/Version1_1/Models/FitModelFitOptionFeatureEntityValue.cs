/*
 * Byte codes 0 to 6 for fit options; each name joins a model, a parameter and a fit setting with
 * underscores.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.EntityModels.Version1_1.Models
{
    public enum FitModelFitOptionFeatureEntityValue : byte
    {
        OneToOne_ka_FitLocal = 0,
        OneToOne_ka_Fixed = 1,
        OneToOne_kd_FitLocal = 2,
        OneToOne_kd_Fixed = 3,
        OneToOne_tc_FitLocal = 4,
        OneToOne_RI_FitGlobal = 5,
        SteadyState_KD_Fixed = 6
    }
}
