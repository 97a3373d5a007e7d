/*
 * Builds the epitope binning injection assignments model from curves, variables or an injection
 * map. The curve and variable overloads narrow step by step: curves become variables for each
 * injection, the variables become an InjectionMap, and the map becomes three candidate lists
 * (primary antibody, secondary antibody and antigen), each looked up from its default injection.
 * The private Create pairs every candidate list with its default, then builds a second model from
 * the joined forms of those six values. CreateEmpty runs the same chain on an empty curve list.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.InjectionAssignments.Factories;
using Solrato.Platform20.Evaluation.EvaluationManagement.InjectionAssignments.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
using Solrato.Platform20.Evaluation.EvaluationManagement.InjectionAssignments.Models;


namespace Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models.InjectionAssignments
{
    internal static class EpitopeBinningInjectionAssignmentsFactory
    {
        public static InjectionAssignmentsModel Create(IEnumerable<ICurveDataModel> curves)
        {
            if (curves == null)
            {
                throw new ArgumentNullException(nameof(curves));
            }
            // Each curve yields variables for each of its injection models, and SelectMany
            // flattens them into one sequence, so a curve with no injection models adds nothing.
            return Create(curves
                .SelectMany(c => c.InjectionModels
                    .SelectMany(i => VariableFactory.Create(c, i))));
        }

        public static InjectionAssignmentsModel Create(IEnumerable<IVariables> variables)
        {
            if (variables == null)
            {
                throw new ArgumentNullException(nameof(variables));
            }
            // A new MapFactory, given a new SelectorFactory, turns the flat variables into the
            // InjectionMap that the map overload works from.
            return Create(new MapFactory(new SelectorFactory()).Create(variables));
        }

        public static InjectionAssignmentsModel Create(InjectionMap map)
        {
            if (map == null)
            {
                throw new ArgumentNullException(nameof(map));
            }

            // The defaults are resolved first because each candidate list below is fetched with
            // the variables type and index of its default injection's key.
            var defaultInjections = EpitopeBinningDefaultInjectionsFactory.GetDefaultInjections(map);
            var primaryAntibodyInjections = GetPrimaryAntibodyInjections(map, defaultInjections);
            var secondaryAntibodyInjections = GetSecondaryAntibodyInjections(map, defaultInjections);
            var antigenInjections = GetAntigenInjections(map, defaultInjections);

            return Create(primaryAntibodyInjections, secondaryAntibodyInjections, antigenInjections, defaultInjections);
        }

        private static List<InjectionTypeAndIndexAndSubInjectionModel> GetPrimaryAntibodyInjections(InjectionMap map, DefaultInjections defaultInjections)
        {
            var availableInjections = GetAvailableInjections(map, defaultInjections.PrimaryAntibodyInjection);
            // Besides the map's injections, the primary antibody may also be the immobilized
            // ligand, which is appended after them.
            availableInjections.Add(ImmobilizedLigandAsAvailableInjection());
            return availableInjections;
        }

        private static List<InjectionTypeAndIndexAndSubInjectionModel> GetSecondaryAntibodyInjections(InjectionMap map, DefaultInjections defaultInjections)
        {
            // The secondary antibody gets only the injections the map reports, with no extra
            // entries.
            return GetAvailableInjections(map, defaultInjections.SecondaryAntibodyInjection);
        }

        private static List<InjectionTypeAndIndexAndSubInjectionModel> GetAntigenInjections(InjectionMap map, DefaultInjections defaultInjections)
        {
            var availableInjections = GetAvailableInjections(map, defaultInjections.AntigenInjection);
            availableInjections.Add(ImmobilizedLigandAsAvailableInjection());
            // Antigen candidates end with two extra entries, the ligand and then None, so the
            // antigen can also be left unassigned.
            availableInjections.Add(NoneAsAvailableInjection());
            return availableInjections;
        }

        private static List<InjectionTypeAndIndexAndSubInjectionModel> GetAvailableInjections(InjectionMap map, DefaultInjection defaultInjection)
        {
            var variablesType = defaultInjection.InjectionKey.VariablesType;
            var index = defaultInjection.InjectionKey.Index;
            // ToList builds a new list, so the callers can append extra entries to it.
            return map.GetAvailableInjections(variablesType, index)
                .Select(i => Converters.ToInjectionTypeAndIndexAndSubInjectionModel(i)).ToList();
        }

        private static InjectionTypeAndIndexAndSubInjectionModel ImmobilizedLigandAsAvailableInjection()
        {
            // The extra entries use index -1, the same index the None entry below uses.
            return new InjectionTypeAndIndexAndSubInjectionModel(InjectionDataModelType.Ligand, -1, NamedSubInjectionType.None);
        }

        private static InjectionTypeAndIndexAndSubInjectionModel NoneAsAvailableInjection()
        {
            return new InjectionTypeAndIndexAndSubInjectionModel(InjectionDataModelType.None, -1, NamedSubInjectionType.None);
        }

        private static InjectionAssignmentsModel Create(IReadOnlyCollection<InjectionTypeAndIndexAndSubInjectionModel> primaryAntibodyInjections,
            IReadOnlyCollection<InjectionTypeAndIndexAndSubInjectionModel> secondaryAntibodyInjections,
            IReadOnlyCollection<InjectionTypeAndIndexAndSubInjectionModel> antigenInjections,
            DefaultInjections defaultInjections)
        {
            // Each default is converted with the AssignableInjectionType for its role, so the
            // model keeps the primary, secondary and antigen defaults apart.
            var subInjectionAssignments = new EpitopeBinningSubInjectionAssignmentsModel(
                primaryAntibodyInjections, Converters.ToEpitopeBinningAssignableInjection(defaultInjections.PrimaryAntibodyInjection, AssignableInjectionType.PrimaryAntibodyInjection),
                secondaryAntibodyInjections, Converters.ToEpitopeBinningAssignableInjection(defaultInjections.SecondaryAntibodyInjection, AssignableInjectionType.SecondaryAntibodyInjection),
                antigenInjections, Converters.ToEpitopeBinningAssignableInjection(defaultInjections.AntigenInjection, AssignableInjectionType.AntigenInjection));
            // The selected model is built from the joined forms of the first model's six values,
            // in the same order, and both models go into the InjectionAssignmentsModel.
            var selectedSubInjectionAssignments = new EpitopeBinningSubInjectionAssignmentsModel(
                Converters.ToJoined(subInjectionAssignments.PrimaryAntibodyInjections),
                Converters.ToJoined(subInjectionAssignments.DefaultPrimaryAntibodyInjection),
                Converters.ToJoined(subInjectionAssignments.SecondaryAntibodyInjections),
                Converters.ToJoined(subInjectionAssignments.DefaultSecondaryAntibodyInjection),
                Converters.ToJoined(subInjectionAssignments.AntigenInjections),
                Converters.ToJoined(subInjectionAssignments.DefaultAntigenInjection));

            return new InjectionAssignmentsModel(subInjectionAssignments, selectedSubInjectionAssignments);
        }

        public static InjectionAssignmentsModel CreateEmpty()
        {
            // The empty curve list passes through every step, so the map is built from no
            // variables, yet the primary list still gains the ligand and the antigen list still
            // gains the ligand and None.
            return Create(new List<ICurveDataModel>());
        }
    }
}
