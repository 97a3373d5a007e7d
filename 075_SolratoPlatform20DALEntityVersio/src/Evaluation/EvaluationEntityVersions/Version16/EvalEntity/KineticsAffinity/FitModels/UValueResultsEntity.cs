using System;
using System.Xml.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.KineticsAffinity.FitModels
{
    /// <summary>
    /// U-value outcome of a fit: status, direction and the value itself.
    /// </summary>
    public class UValueResultsEntity
    {
        public UValueStatusDal Status { get; set; }
        public UValueDirectionDal Direction { get; set; }
        /// <summary>
        /// (U-Value * 1000) =approx (reduced chi square)
        /// null if U-value matrix is singular U-Value of the real Values from 0.0 (good fit) to 1.000 (poor fit) (typical 0.8590 = 590 can be simulated)
        /// </summary>
        public Double? UValue { get; set; }
    }
}
