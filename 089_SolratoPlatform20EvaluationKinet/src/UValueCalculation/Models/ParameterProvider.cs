/*
 * Gives, for a named parameter, one value accessor per included sample curve of a kinetics fit.
 * The parameter is looked up in the fit results by the curve key's string form.
 */
using System;
using System.Collections.Generic;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.FitModels;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.UValueCalculation.Interfaces;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.UValueCalculation.Models
{
    class ParameterProvider : IParameterProvider
    {
        private readonly FitModelKinetics _fitModel;

        public ParameterProvider(FitModelKinetics fitModel)
        {
            _fitModel = fitModel;
        }

        /// <summary>
        /// This is a lazy iterator. A missing parameter throws only when enumeration reaches that
        /// curve, after accessors for the earlier curves have already been yielded.
        /// </summary>
        public IEnumerable<IParameterValueProvider> GetParameters(String name)
        {
            // One parameter item for each curve that is included
            foreach (var kinCurveModel in _fitModel.Series.AllIncludedSampleCurves)
            {
                var parameter = _fitModel.Results.GetParameter(kinCurveModel.CurveKey.AsString(), name);
                if(parameter == null)
                {
                    throw new InvalidOperationException("The parameter does not exist.");
                }
                yield return new ParameterValueProvider(parameter);
            }
        }
    }
}
