/*
 * One reported parameter: name, unit, format, expression and two display flags.
 */
using System;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version8.EvalEntity.KineticsAffinity.FitModels;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version8.EvalEntity.KineticsAffinity.Parameters
{
    public class ReportParameterItemEntity
    {
        public string Name { get; set; }
        public string Unit { get; set; }
        public ParameterFormat Format { get; set; }
        public string Expression { get; set; }
        public bool Displayed { get; set; }
        public bool TableDisplayed { get; set; }

        public ReportParameterItemEntity Clone()
        {
            // A shallow MemberwiseClone; the strings and bools need no deeper copy since strings
            // cannot change in place, and Format is copied as MemberwiseClone copies any field.
            return (ReportParameterItemEntity)MemberwiseClone();
        }
    }
}
