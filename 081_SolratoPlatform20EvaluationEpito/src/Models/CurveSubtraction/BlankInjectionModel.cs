/*
 * Turns a stored BlankInjectionEntity into a model: Create wraps the entity's injection in an
 * InjectionTypeAndIndexAndSubInjectionModel through a private constructor, and CreateDefaultEntity
 * builds a new entity with a default injection.
 */
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EpitopeBinning.CurveSubtraction;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
using System;

namespace Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models.CurveSubtraction
{
    public class BlankInjectionModel
    {
        /// <summary>
        /// Only a getter is exposed, but BlankInjectionSelectionModel changes the referenced object
        /// in place with Assign.
        /// </summary>
        public InjectionTypeAndIndexAndSubInjectionModel BlankInjection { get; }

        public static BlankInjectionModel Create(BlankInjectionEntity entity)
        {
            // A null entity throws ArgumentNullException here, but a null BlankInjection inside a
            // non-null entity is passed on without a check.
            if (entity == null)
            {
                throw new ArgumentNullException(nameof(entity));
            }

            return new BlankInjectionModel(new InjectionTypeAndIndexAndSubInjectionModel(entity.BlankInjection));
        }

        private BlankInjectionModel(InjectionTypeAndIndexAndSubInjectionModel blankInjection)
        {
            BlankInjection = blankInjection;
        }

        public static BlankInjectionEntity CreateDefaultEntity()
        {
            return new BlankInjectionEntity
            {
                BlankInjection = InjectionTypeAndIndexAndSubInjectionModel.CreateDefaultEntity()
            };
        }
    }
}
