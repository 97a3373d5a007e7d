/*
 * Declares a chain of links between injection records and their models. The Add overloads tie an
 * InjectData to an InjectDataDataModel, that to a type-index-subindex model, and that to an
 * IInjectionModel. GetModels returns the last two links for an InjectData, and Replace swaps one
 * data model for an edited one.
 */
using Solrato.Platform20.DAL.Entity.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.DataModels
{
    public interface IInjectDataRelations
    {
        void Add(InjectData injectData, InjectDataDataModel injectDataDataModel);
        void Add(InjectDataDataModel injectDataDataModel, InjectionTypeAndIndexAndSubIndexModel subIndexModel);
        void Add(InjectionTypeAndIndexAndSubIndexModel subIndexModel, IInjectionModel injectionModel);
        (IInjectionModel injectionModel, InjectionTypeAndIndexAndSubIndexModel subIndexModel) GetModels(InjectData injectData);
        void Replace(InjectDataDataModel originalInjectDataDataModel, InjectDataDataModel editedInjectDataDataModel);
    }
}
