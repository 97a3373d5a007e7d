/*
 * Creates evaluation item models, either from a runtime item type or from a kinetics/affinity
 * purpose, each with a GxP feature. The boolean properties report which optional item kinds are
 * available. Epitope binning has separate available and enabled flags.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationManagement.Item;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings;
using System;

namespace Solrato.Platform20.Evaluation.EvaluationWorkspace.Models
{
    public interface IEvaluationItemModelFactory
    {
        EvaluationItemModel CreateEvaluationItemModel(Type itemType, IGxPFeature gxPFeature);
        EvaluationItemModel CreateKineticsAffinityEvaluationItemModel(KineticsAffinityPurpose kineticsAffinityPurpose, IGxPFeature gxPFeature);
        /// <summary>
        /// Unlike the two creators above, this one takes no arguments and returns the narrower
        /// KineticsAffinityModel type.
        /// </summary>
        KineticsAffinityModel CreateAffinityRmaxControlEvaluationItemModel();

        bool IsPredictionModelsItemAvailable { get; }
        bool IsConcentrationItemAvailable { get; }
        bool IsEpitopeBinningItemAvailable { get; }
        bool IsEpitopeBinningItemEnabled { get; }
    }
}
