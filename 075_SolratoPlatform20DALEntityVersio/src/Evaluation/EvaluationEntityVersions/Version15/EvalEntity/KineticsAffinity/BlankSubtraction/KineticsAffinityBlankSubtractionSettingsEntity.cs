using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.BlankSubtraction;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.KineticsAffinity.BlankSubtraction
{
    /// <summary>
    /// Serialization partner for the <see cref="KineticsAffinityBlankSubtractionSettings"/> class.
    /// Needs to be manually maintained when the <see cref="KineticsAffinityBlankSubtractionSettings"/> class changes.
    /// Use for serializing / deserializing the kinetics blank subtraction settings. 
    /// </summary>	
    public class KineticsAffinityBlankSubtractionSettingsEntity
    {
        /// <summary>
        /// Gets or sets the blank subtraction mode.
        /// </summary>

        public BlankSubtractionModeDal BlankSubtractionMode { get; set; }
        
        /// <summary>
        /// Gets or sets a value indicating whether keepWithinLigand is set (Only for LM + BL).
        /// </summary>
        public bool IsKeepWithinLigand { get; set; }

        /// <summary>
        /// Gets or sets the EvaluationBlankSubtractionSettings, see <see cref="BlankSubtractionSettingsEntity"/> for details.
        /// </summary>
        public BlankSubtractionSettingsEntity BlankSubtractionSettingsEntity { get; set; }
    }
}
