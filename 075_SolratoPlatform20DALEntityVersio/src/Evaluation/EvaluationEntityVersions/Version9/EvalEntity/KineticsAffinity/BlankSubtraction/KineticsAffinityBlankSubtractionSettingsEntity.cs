using System; 
using System.Xml.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version9.EvalEntity.EvaluationCommon.BlankSubtraction;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version9.EvalEntity.KineticsAffinity.BlankSubtraction
{
    /// <summary>
    /// Blank subtraction options for one series, wrapping the common settings with a mode.
    /// </summary>
    public class KineticsAffinityBlankSubtractionSettingsEntity
    {
        /// <summary>
        /// Gets or sets whether the kinetics or the affinity blank subtraction mode is in effect.
        /// </summary>
        public BlankSubtractionModeDal BlankSubtractionMode { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the series has been blank subtracted within its ligand titration series.
        /// </summary>
        public bool IsKeepWithinLigand { get; set; }

        /// <summary>
        /// Gets or sets blank subtraction settings entity.
        /// </summary>
        public BlankSubtractionSettingsEntity BlankSubtractionSettingsEntity { get; set; }
    }
}
