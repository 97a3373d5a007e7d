/*
 * Takes a collection of classification types and a list of is-assigned flags, and applies them to
 * a series. The bool result reports the outcome, and the flags come as an indexed list.
 */
using System.Collections.Generic;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.DataModels;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Interfaces;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings.Template;
using Solrato.Platform20.Evaluation.MachineLearning.Api.Interfaces;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Interfaces
{
    public interface ISeriesClassificationApplier
    {
        bool SetIsAssigned(IReadOnlyCollection<ClassificationType> classifications, IReadOnlyList<bool> isAssignedList);
    }
}
