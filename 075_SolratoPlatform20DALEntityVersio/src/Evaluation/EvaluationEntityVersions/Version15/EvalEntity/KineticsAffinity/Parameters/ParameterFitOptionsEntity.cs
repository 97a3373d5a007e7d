using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.KineticsAffinity.FitModels;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.KineticsAffinity.Parameters
{
    /// <summary>
    /// Serialization partner for the <see cref="ParameterFitOptions"/> contract.
    /// Needs to be manually maintained whenever the ValueObject class <see cref="ParameterFitOptions"/> changes.
    /// This class represents an FitOptions entity as a serialization entry.
    /// </summary>
    public class ParameterFitOptionsEntity
    {
        /// <summary>
        /// Gets or sets the Fit.
        /// </summary>
        public List<ParameterFitDal> Fit { get; set; }
        
        /// <summary>
        /// Gets or sets the StartValue.
        /// </summary>
        public List<string> StartValue { get; set; }

        /// <summary>Clone</summary>
        /// <returns>A deep copy of this object.</returns>
        public ParameterFitOptionsEntity Clone()
        {
            // The identity ConvertAll calls produce new lists. ParameterFitDal values are copied
            // and the strings are immutable, so the copy is independent. Either list being null
            // throws a NullReferenceException here, so both must be set before Clone is called.
            return new ParameterFitOptionsEntity
            {
                Fit = Fit.ConvertAll(fit => fit),
                StartValue = StartValue.ConvertAll(s => s) 
            };
        } 
    }
}
