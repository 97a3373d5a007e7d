using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon;
using Solrato.Platform20.Evaluation.Services.Interfaces;

namespace Solrato.Platform20.Evaluation.Services
{
    public class SimpleGxPToNonGxPEvaluationEntityMapper : IEvaluationEntityMapper
    {
        /// <summary>
        /// Clears the GxP published procedure flag on the given entity and all of its descendants.
        /// </summary>
        /// <param name="entityToMap"></param>
        /// <returns></returns>
        public EvaluationEntity MapModel(EvaluationEntity entityToMap)
        {
            // a hash set of visited items makes sure that each item is handled only once
            HashSet<ItemEntityBase> result = new HashSet<ItemEntityBase>();
            // The tree is walked iteratively with an explicit stack, so deep trees cannot overflow
            // the call stack; the visited set stops shared or cyclic children from being processed
            // twice.
            Stack<ItemEntityBase> leftOver = new Stack<ItemEntityBase>();

            result.Add(entityToMap);
            leftOver.Push(entityToMap);

            while (leftOver.Count > 0)
            {
                ItemEntityBase newestEntity = leftOver.Pop();
                // The entity is changed in place, and the same instance is returned rather than a
                // copy.
                newestEntity.IsGxPPublishedProcedure = false;

                foreach (ItemEntityBase child in newestEntity.Children)
                {
                    if (!result.Contains(child))
                    {
                        result.Add(child);
                        leftOver.Push(child);
                    }
                }
            }

            return entityToMap;
        }
    }
}
