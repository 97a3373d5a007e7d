/*
 * Wraps a BlsClassificationEntity and exposes its string curve id, annotation and classification
 * list as business-layer types, converting enum values by name in each getter and setter. The
 * entity is the only state, so every set writes straight through to it. Add and Remove rebuild the
 * whole list and assign it back through Classifications, because the getter hands out a fresh
 * copy.
 */
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Plot.BlsMachineLearning;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using System.Collections.Generic;
using System.Linq;

namespace Solrato.Platform20.Evaluation.PlotBusiness.Models.BlsMachineLearning
{
    public class BlsClassificationModel
    {
        internal readonly BlsClassificationEntity Entity;

        public IKey CurveId
        {
            get => new StringKey(Entity.CurveId);
            set => Entity.CurveId = value.AsString();
        }


        public BlsCurveShape Annotation
        {
            get => Entity.Annotation.MapByNameFast<BlsCurveShape>();
            set => Entity.Annotation = value.MapByNameFast<BlsCurveShapeDal>();
        }

        public IReadOnlyList<BlsClassificationTypes> Classifications
        {
            get
            {
                // A new list is built on every read, so changes made to the returned list never
                // reach the entity; callers must assign a list back to store changes.
                var a = new List<BlsClassificationTypes>();
                foreach (var v in Entity.Classifications)
                {
                    a.Add(v.MapByNameFast<BlsClassificationTypes>());
                }

                return a;
            }

            set
            {
                var a = new List<BlsClassificationTypesDal>();
                foreach (var v in value)
                {
                    a.Add(v.MapByNameFast<BlsClassificationTypesDal>());
                }
                Entity.Classifications = a;
            }
        }

        internal void Remove(BlsClassificationTypes type)
        {
            // Filters out every entry equal to type, not just the first, then writes the remaining
            // list back to the entity.
            Classifications = Classifications.Where(c => c.MapByNameFast<BlsClassificationTypes>() != type).ToList();
        }

        internal void Add(BlsClassificationTypes type)
        {
            var list = Classifications.ToList();
            // No duplicate check is made, so calling Add twice with the same type stores it twice.
            list.Add(type);
            Classifications = list;
        }


        public float? Prediction
        {
            get => Entity.Prediction;
            set => Entity.Prediction = value;
        }



        public BlsClassificationModel(BlsClassificationEntity entity)
        {
            Entity = entity;
        }

        /// <summary>
        /// The list starts empty rather than null, so the Classifications getter can enumerate it
        /// without a null check.
        /// </summary>
        public static BlsClassificationEntity CreateDefaultEntity()
        {
            return new BlsClassificationEntity
            {
                CurveId = string.Empty,
                Annotation = BlsCurveShapeDal.None,
                Classifications = new List<BlsClassificationTypesDal>(),
                Prediction = null
            };
        }
    }
}
