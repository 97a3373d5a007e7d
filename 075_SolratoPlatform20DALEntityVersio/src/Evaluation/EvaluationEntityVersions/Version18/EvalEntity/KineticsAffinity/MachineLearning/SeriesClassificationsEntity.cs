/*
 * Wraps the list of classification values for a series; the list is null until assigned.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.KineticsAffinity.MachineLearning;

public class SeriesClassificationsEntity
{
    public List<ClassificationTypeDal> Classifications { get; set; }
}
