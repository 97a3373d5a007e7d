/*
 * Fills a ParameterFitOptionsEntity from a fit-options element. Each FitOption child contributes
 * one parsed ParameterFitDal to Fit and one raw text value to StartValue, so the two lists line up
 * by index. Open mutates the entity it was given and returns true, and any failure surfaces as an
 * exception.
 */
using System;
using System.Linq;
using System.Xml.Linq;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.KineticsAffinity.FitModels;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.KineticsAffinity.Parameters;

// ReSharper disable once CheckNamespace

namespace Solrato.Platform20.DAL.Data.EvalMapping.KineticsAffinity.FittingModelsBase
{
    internal class ParameterFitOptionsEntityMap
    {
        private const string _NODE_FIT_OPTION = "FitOption";
        private const string _NODE_FIT = "Fit";
        private const string _NODE_START_VALUE = "StartValue";

        private ParameterFitOptionsEntity Entity
        {
            get;
            set;
        }

        public ParameterFitOptionsEntityMap(ParameterFitOptionsEntity entity)
        {
            Entity = entity;
        }

        public bool Open(XElement element)
        {
            // A null element, which is what a missing FitOptions node gives, throws
            // NullReferenceException here. A FitOption without a Fit child also fails on .Value.
            // Enum.Parse is case-sensitive here.
            Entity.Fit = element.Elements(_NODE_FIT_OPTION)
                           .Select(
                               e =>
                                   (ParameterFitDal)
                                   Enum.Parse(typeof(ParameterFitDal), e.Element(_NODE_FIT)
                                                                        .Value))
                           .ToList();

            // The FitOption children are enumerated a second time, so with three FitOption
            // elements both lists get three entries, and entry i of each comes from the same
            // element. StartValue text is kept unparsed.
            Entity.StartValue = element.Elements(_NODE_FIT_OPTION)
                                  .Select(e => e.Element(_NODE_START_VALUE)
                                                 .Value)
                                  .ToList();
            return true;
        }
    }
}
