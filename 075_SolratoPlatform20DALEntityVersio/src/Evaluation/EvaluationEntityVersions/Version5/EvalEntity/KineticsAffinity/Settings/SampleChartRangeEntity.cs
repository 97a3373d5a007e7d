/*
 * Groups the data of one series in a kinetics and affinity evaluation: its sample curves, blank
 * subtraction settings, fits and selected models, acceptance state, and ranges. Also defines
 * options for sample chart ranges.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version5.EvalEntity.KineticsAffinity.Settings
{
    public class SampleChartRangesEntity
    {
        public bool MatchCycle { get; set; }

        public bool MatchChannel { get; set; }

        public bool RemoveRangeAroundInject { get; set; }
    }

    /// <summary>
    /// Wraps the curve list in its own type, so SeriesEntity.SampleCurves can be null apart from an
    /// empty list.
    /// </summary>
    public class SampleCurveCollectionEntity
    {
        public List<KinCurveEntity> CurveList { get; set; }
    }

    public class SeriesEntity
    {
        public string GroupKey { get; set; }

        public KineticsAffinityPurposeDal KineticsAffinityPurpose { get; set; }

        public SampleCurveCollectionEntity SampleCurves { get; set; }

        public BlankSubtraction.KineticsAffinityBlankSubtractionSettingsEntity BlankSubtractionSettings { get; set; }

        /// <summary>
        /// Each FitEntity bundles settings with results, and FitSettingsEntity carries an
        /// Identifier string of the same kind as the two selected model identifiers below.
        /// </summary>
        public List<FitModels.FitEntity> FitCollection { get; set; }

        public string SelectedKineticsFittingModelIdentifier { get; set; }

        public string SelectedAffinityFittingModelIdentifier { get; set; }

        public AcceptanceStateDal AcceptanceState { get; set; }

        public bool Included { get; set; }

        public AffinityRangeEntity AffinityRange { get; set; }

        public List<ConstantRmaxEntity> ConstantRmaxCollection { get; set; }
    }
}
