/*
 * Links a prediction model identifier to the names users chose for its classification types; the
 * list is null until assigned.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.MachineLearning
{
    using System;
    using System.Collections.Generic;

    public class ClassificationInfoEntity
    {
        public Guid PredictionModelId { get; set; }

        public List<ClassificationNameEntity> ClassificationNames { get; set; }
    }
}
