/*
 * Builds an injection assignments model from curve data. Curves are expanded into variables, the
 * variables are grouped into an injection map, and the map's default response and variable
 * injections decide which injections land in each list. Each public Create overload checks its
 * input for null and forwards to the next, so callers can enter with curves, variables or a ready
 * map. The result pairs the actual assignment with an undo copy made by joining each of its parts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.InjectionAssignments.Factories;
using Solrato.Platform20.Evaluation.EvaluationManagement.InjectionAssignments.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationManagement.InjectionAssignments.Models;
namespace Solrato.Platform20.Evaluation.EvaluationManagement.InjectionAssignments
{
    internal static class InjectionAssignmentsFactory
    {
        public static InjectionAssignmentsModel Create ( IEnumerable <ICurveDataModel> curves, bool isDualInjectionFeatureAvailable)
        {
            return Create(CreateVariables(curves, isDualInjectionFeatureAvailable));
        }
        /// <summary>
        /// The null check runs at once because this method returns a query rather than yielding,
        /// but VariableFactory.Create only runs when the map factory enumerates the result.
        /// </summary>
        private static IEnumerable <IVariables> CreateVariables ( IEnumerable <ICurveDataModel> curves, bool isDualInjectionFeatureAvailable )
        {
            if ( curves == null )
            {
                throw new ArgumentNullException(nameof (curves));
            }
            if ( isDualInjectionFeatureAvailable )
            {
                return curves.SelectMany(c => c.InjectionModels.SelectMany(i => VariableFactory.Create(c, i)));
            }
            // Without the dual feature, injection models of type Dual are dropped before any
            // variables are made; a curve with one dual and one other injection yields variables
            // only from the other.
            return curves.SelectMany(c => c.InjectionModels.Where(im => im.InjectionType != InjectionDataModelType.Dual).SelectMany(i => VariableFactory.Create(c, i)));
        }
        public static InjectionAssignmentsModel Create ( IEnumerable <IVariables> variables )
        {
            if ( variables == null )
            {
                throw new ArgumentNullException(nameof (variables));
            }
            return Create(new MapFactory().Create(variables) );
        }
        public static InjectionAssignmentsModel Create ( InjectionMap map )
        {
            if (map == null)
            {
                throw new ArgumentNullException ( nameof (map) );
            }
            // The defaults come first because their variables types select which response and
            // variable injections are taken from the map.
            var defaults = DefaultsFactory.GetDefaultInjections ( map );
            // ToList evaluates each query once, so the lists handed on are fixed collections
            // rather than queries rerun on every read.
            var responseInjections = map.GetResponseInjections ( defaults.ResponseInjection.VariablesType ).Select ( i => i.ToInjectionTypeAndIndexAndSubInjectionModel () ).ToList ();
            var variableInjections = map.GetVariableInjections ( defaults.VariableInjection.VariablesType ).Select ( i => i.ToInjectionTypeAndIndexAndSubInjectionModel () ).ToList ();
            return Create ( responseInjections, variableInjections, defaults );
        }
        private static InjectionAssignmentsModel Create ( IReadOnlyCollection <InjectionTypeAndIndexAndSubInjectionModel> responseInjections, IReadOnlyCollection <InjectionTypeAndIndexAndSubInjectionModel> variableInjections, DefaultInjections defaultInjections)
        {
            var actual = new SubInjectionAssignmentsModel( responseInjections, defaultInjections.ResponseInjection.ToInjectionTypeAndIndexAndSubInjectionModel (), variableInjections, defaultInjections.VariableInjection.ToInjectionTypeAndIndexAndSubInjectionModel () );
            // The undo model is built from the actual model's properties, so the actual model must
            // exist first; each part is turned into its joined form.
            var undo = new SubInjectionAssignmentsModel( actual.ResponseInjections.ToJoined (), actual.DefaultResponseInjection.ToJoined (), actual.VariableInjections.ToJoined (), actual.DefaultVariableInjection.ToJoined () );
            return new InjectionAssignmentsModel ( actual, undo );
        }
        /// <summary>
        /// An empty curve list still passes through the full chain, so the result carries whatever
        /// defaults DefaultsFactory picks for an empty map.
        /// </summary>
        public static InjectionAssignmentsModel CreateEmpty ( bool isDualInjectionFeatureAvailable )
        {
            return Create ( new List <ICurveDataModel> (), isDualInjectionFeatureAvailable );
        }
    }
}
