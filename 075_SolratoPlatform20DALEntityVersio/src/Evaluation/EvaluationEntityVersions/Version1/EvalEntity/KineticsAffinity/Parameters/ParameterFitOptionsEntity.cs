/*
 * Holds a list of ParameterFitDal choices and a list of start values kept as strings, with a Clone
 * that builds new lists.
 */
using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version1.EvalEntity.EvaluationCommon.Enums;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version1.EvalEntity.KineticsAffinity.FitModels;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version1.EvalEntity.KineticsAffinity.Settings;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version1.EvalEntity.KineticsAffinity.Parameters
{
    public class ParameterFitOptionsEntity
    {
        public List<ParameterFitDal> Fit { get; set; }

        public List<string> StartValue { get; set;}

        /// <summary>
        /// ConvertAll with an identity function creates new lists holding the same elements, so
        /// adding or removing items in the clone leaves this object's lists unchanged; a null Fit
        /// or StartValue throws NullReferenceException.
        /// </summary>
        public ParameterFitOptionsEntity Clone()
        {
            return new ParameterFitOptionsEntity
                       {
                           Fit = Fit.ConvertAll(
                               fit => fit),
                           StartValue = StartValue.ConvertAll(s => s)
                       };
        }
    }
}
