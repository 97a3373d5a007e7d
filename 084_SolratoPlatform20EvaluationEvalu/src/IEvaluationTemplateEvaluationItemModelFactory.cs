/*
 * Declares how an evaluation template creates its evaluation item models: generally from an item
 * type, or for kinetics and affinity items from a KineticsAffinityPurpose, each with the given
 * gxPFeature.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationManagement.Item;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings;
using System;

namespace Solrato.Platform20.Evaluation.EvaluationMethodBusiness.Models
{
    /// <summary>
    /// Specific interface for EvaluationTemplate since the EvaluationItemModels has dependencies pointing to the EvaluationTemplateModel.
    /// </summary>
    public interface IEvaluationTemplateEvaluationItemModelFactory
    {
        EvaluationItemModel CreateEvaluationItemModel(Type itemType, IGxPFeature gxPFeature);
        EvaluationItemModel CreateKineticsAffinityEvaluationItemModel(KineticsAffinityPurpose kineticsAffinityPurpose, IGxPFeature gxPFeature);
        /// <summary>
        /// Reports whether the epitope binning item is enabled.
        /// </summary>
        bool IsEpitopeBinningItemEnabled { get; }
    }
}
