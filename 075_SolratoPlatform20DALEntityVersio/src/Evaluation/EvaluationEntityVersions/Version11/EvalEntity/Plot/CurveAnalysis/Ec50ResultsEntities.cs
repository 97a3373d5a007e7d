/*
 * Result types for Ec50 analysis: a named group holds a list of results, each pairing a control
 * curve with a sample curve and a relative potency. Two column classes tag table columns with an
 * Ec50 result type or settings type.
 */
using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.EvaluationCommon.Table;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.Plot.CurveAnalysis
{
    public class Ec50GroupEntity
    {
        public string Name { get; set; }

        public List<Ec50ResultModelEntity> Results { get; set; }

        public Ec50GroupEntity()
        {
            // Starts with an empty string rather than null, and with an empty result list ready
            // for adding.
            Name = "";
            Results = new List<Ec50ResultModelEntity>();
        }        
    }
    
    public class Ec50ResultColumnEntity : CurveSourceEntity
    {
        public Ec50ResultsColumnTypeDal Type { get; set; }       
    }
    
    public class Ec50SettingColumnEntity : CurveSourceEntity
    {
        public Ec50SettingsColumnTypeDal Type { get; set; }       
    }
        
    public class Ec50ResultModelEntity
    {
        public double RelativePotency { get; set; }

        public Ec50CurveEntity Control { get; set; }

        public Ec50CurveEntity Sample { get; set; }

        public string ControlName { get; set; }

        public string NonControlName { get; set; }

        public Ec50ResultModelEntity()
        {
            // NaN marks a potency that has no value yet; test it with double.IsNaN, because NaN ==
            // NaN is false.
            RelativePotency = double.NaN;            
        }
    }
}
