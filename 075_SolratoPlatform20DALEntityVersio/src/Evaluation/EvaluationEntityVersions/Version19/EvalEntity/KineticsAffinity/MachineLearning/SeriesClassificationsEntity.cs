/*
 * Holds a list of ClassificationTypeDal values; nothing here creates the list, so it stays null
 * until it is set.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.KineticsAffinity.MachineLearning
{
    public class SeriesClassificationsEntity
    {
        public List<ClassificationTypeDal> Classifications { get; set; }
    }
}
