/*
 * Declares what the evaluation home needs from an item factory. That covers creating new items by
 * type, kinetics/affinity items by purpose and the affinity Rmax control model, removing hidden
 * items, and reporting which item kinds are available or enabled. It extends the template item
 * factory interface, so implementations must meet that contract too.
 */
using System;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationManagement.Item;
using Solrato.Platform20.Evaluation.EvaluationMethodBusiness.Models;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings;

namespace Solrato.Platform20.Evaluation.HomeBusiness.Models
{
    public interface IEvaluationItemModelFactory : IEvaluationTemplateEvaluationItemModelFactory
    {
        EvaluationItemModel CreateEvaluationItemModel(Type itemType, IGxPFeature gxPFeature);
        EvaluationItemModel CreateKineticsAffinityEvaluationItemModel(KineticsAffinityPurpose kineticsAffinityPurpose, IGxPFeature gxPFeature);
        KineticsAffinityModel CreateAffinityRmaxControlEvaluationItemModel();

        void RemoveHiddenItem(EvaluationItemModel item);

        bool IsPredictionModelsItemAvailable { get; }
        bool IsConcentrationItemAvailable { get; }
        bool IsEpitopeBinningItemAvailable { get; }
        bool IsEpitopeBinningItemEnabled { get; }
    }
}
