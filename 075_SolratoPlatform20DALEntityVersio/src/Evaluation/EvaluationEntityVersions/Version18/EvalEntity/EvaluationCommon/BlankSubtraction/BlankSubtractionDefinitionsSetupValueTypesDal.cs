using Solrato.Platform20.DAL.Entity.Version.Old.EntityModels.Version2_2.ValueTypes;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.EvaluationCommon.BlankSubtraction
{
    /// <summary>
    /// Indicates the type/kind of samples that should be used as reference for blank subtraction.
    /// </summary>
    public enum BlankDefinitionTypeDal
    {
        /// <summary>
        /// Uses negative controls, i.e. samples that contain a zero concentration of the analyte specified in the method.
        /// </summary>
        [Display(Name = "NegativeControl", ResourceType = typeof(BlankSubtractionCommonResources))]
        NegativeControl = 0,

        /// <summary>
        /// Uses blank controls, i,e. dilution buffer only samples.
        /// </summary>
        [Display(Name = "BlankControl", ResourceType = typeof(BlankSubtractionCommonResources))]
        BlankControl = 1,

        /// <summary>
        /// Uses all other samples with the analyte concentration equal to zero.
        /// </summary>
        [Display(Name = "SampleWithZeroConcentration", ResourceType = typeof(BlankSubtractionCommonResources))]
        SampleWithZeroConcentration = 2
    }

    /// <summary>
    /// Determines the search within the dimension of a run; e.g. within a channel.
    /// </summary>
    public enum BlankDefinitionSearchDimensionDal
    {
        /// <summary>
        /// Allows sample injections preceding and following in the same ones channel.
        /// </summary>
        [DataMember]
        [Display(Name = "WithinChannel", ResourceType = typeof(BlankSubtractionCommonResources))]
        WithinChannel = 0,
        
        /// <summary>
        /// Allows sample injections preceding and following in the same cycle.
        /// </summary>
        [DataMember]
        [Display(Name = "WithinCycle", ResourceType = typeof(BlankSubtractionCommonResources))]
        WithinCycle = 1
    }

    /// <summary>
    /// Determines the search within the scope of a run; e.g. preceding.
    /// </summary>
    public enum BlankDefinitionSearchScopeDal
    {
        /// <summary>
        /// Allows searching for matching sample injections preceding the given one.
        /// </summary>
        [DataMember]
        [Display(Name = "Preceding", ResourceType = typeof(BlankSubtractionCommonResources))]
        Preceding = 0,
        
        /// <summary>
        /// Allows searching for matching sample injections following the given one.
        /// </summary>
        [DataMember]
        [Display(Name = "Following", ResourceType = typeof(BlankSubtractionCommonResources))]
        Following = 1,
        
        /// <summary>
        /// Allows searching for the nearest matching sample injections,
        /// with the return type specified by another setting.
        /// </summary>
        [DataMember]
        [Display(Name = "Nearest", ResourceType = typeof(BlankSubtractionCommonResources))]
        Nearest = 2,
        
        /// <summary>
        /// Allows searching for the nearest matching sample injections
        /// and using their average.
        /// </summary>
        [DataMember]
        [Display(Name = "AverageOfNearest", ResourceType = typeof(BlankSubtractionCommonResources))]
        AverageOfNearest = 3
    }
}
