/*
 * Builds the default filter section entities that belong to one injection type and index, and
 * appends them to a list the caller owns. AddInjectionDependentFilterSections walks a fixed list
 * of section model types. For each type it uses reflection to read the static
 * InjectionInterfaceType property. When that value's Contains check accepts the requested
 * injection type, it invokes the type's static CreateDefaultEntity with one or two arguments.
 * After all the fixed types, it appends one section for each user-defined variable that the data
 * provider reports for the same injection. If a listed type lacks the expected members, the walk
 * stops with an InvalidOperationException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveFilter;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveFilter.Models.FilterSections;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveFilter.Models
{
    internal static class CurveFilterInjectionFactory
    {
        /// <summary>
        /// The order here is the order in which matching sections are appended. Every type is asked
        /// for its public static InjectionInterfaceType, so adding a type without that property
        /// makes each call fail. Only types that match the injection must also provide a single
        /// public CreateDefaultEntity taking one or two parameters.
        /// </summary>
        private static readonly IReadOnlyCollection<Type> InjectionFilterSectionTypes =
            new[]
            {
                typeof(SolutionAFilterSectionModel),
                typeof(SolutionFilterSectionModel),
                typeof(ControlTypeFilterSectionModel),
                typeof(ControlTypeAFilterSectionModel),
                typeof(AbaFlankingSolutionFilterSectionModel),
                typeof(ConcentrationAFilterSectionModel),
                typeof(ContactTimeAFilterSectionModel),
                typeof(MolecularWeightAFilterSectionModel),
                typeof(ControlTypeBFilterSectionModel),
                typeof(SolutionBFilterSectionModel),
                typeof(ConcentrationBFilterSectionModel),
                typeof(ContactTimeBFilterSectionModel),
                typeof(MolecularWeightBFilterSectionModel),
                typeof(ConcentrationFilterSectionModel),
                typeof(ContactTimeFilterSectionModel),
                typeof(AbaPreAnalyteContactTimeFilterSectionModel),
                typeof(FlowRateFilterSectionModel),
                typeof(MolecularWeightFilterSectionModel),
                typeof(DissociationTimeFilterSectionModel),
                typeof(LigandFilterSectionModel),
                typeof(MixSolutionSectionModel),
                typeof(MixFractionSectionModel),
                typeof(DilutionSectionModel),
                typeof(PausedResumedStoppedFilterSectionModel),
                // Poly
                typeof(Poly.ConcentrationPolyAFilterSectionModel),
                typeof(Poly.ConcentrationPolyBFilterSectionModel),
                typeof(Poly.ConcentrationPolyCFilterSectionModel),
                typeof(Poly.ConcentrationPolyDFilterSectionModel),
                typeof(Poly.ConcentrationPolyEFilterSectionModel),
                typeof(Poly.ContactTimePolyAFilterSectionModel),
                typeof(Poly.ContactTimePolyBFilterSectionModel),
                typeof(Poly.ContactTimePolyCFilterSectionModel),
                typeof(Poly.ContactTimePolyDFilterSectionModel),
                typeof(Poly.ContactTimePolyEFilterSectionModel),
                typeof(Poly.ControlTypePolyAFilterSectionModel),
                typeof(Poly.ControlTypePolyBFilterSectionModel),
                typeof(Poly.ControlTypePolyCFilterSectionModel),
                typeof(Poly.ControlTypePolyDFilterSectionModel),
                typeof(Poly.ControlTypePolyEFilterSectionModel),
                typeof(Poly.MolecularWeightPolyAFilterSectionModel),
                typeof(Poly.MolecularWeightPolyBFilterSectionModel),
                typeof(Poly.MolecularWeightPolyCFilterSectionModel),
                typeof(Poly.MolecularWeightPolyDFilterSectionModel),
                typeof(Poly.MolecularWeightPolyEFilterSectionModel),
                typeof(Poly.SolutionPolyAFilterSectionModel),
                typeof(Poly.SolutionPolyBFilterSectionModel),
                typeof(Poly.SolutionPolyCFilterSectionModel),
                typeof(Poly.SolutionPolyDFilterSectionModel),
                typeof(Poly.SolutionPolyEFilterSectionModel),
                // Inject&Eluate
                typeof(InjectAndElute.AnalyteSolutionIaEFilterSectionModel),
                typeof(InjectAndElute.ContactTimeIaEFilterSectionModel),
                typeof(InjectAndElute.WashSolutionIaEFilterSectionModel),
                typeof(InjectAndElute.EluentSolutionIaEFilterSectionModel),
                typeof(InjectAndElute.IncubationTimeIaEFilterSectionModel),
                typeof(InjectAndElute.DepositionSolutionIaEFilterSectionModel),
                typeof(InjectAndElute.DepositionVolumeIaEFilterSectionModel)
            };

        /// <summary>
        /// Existing entries in filterSections are kept and new ones are appended after them. The
        /// preselect list is used only by types whose CreateDefaultEntity takes a second parameter.
        /// </summary>
        public static void AddInjectionDependentFilterSections(ICurveFilterDataProvider curveFilterData,
            IReadOnlyCollection<CurveFilterSectionItemKeyEntity> controlTypePreselectFilterSectionItemNameList,
            List<CurveFilterSectionEntity> filterSections,
            InjectionTypeAndIndexModel injectionTypeAndIndex)
        {
            foreach (var type in InjectionFilterSectionTypes)
            {
                AddInjectionDependentFilterSection(filterSections, controlTypePreselectFilterSectionItemNameList,
                    injectionTypeAndIndex, type);
            }

            // User-defined variable sections always follow all sections from the fixed type list.
            filterSections.AddRange(CreateUserDefinedVariablesFilterSections(curveFilterData, injectionTypeAndIndex));
        }

        private static void AddInjectionDependentFilterSection(ICollection<CurveFilterSectionEntity> filterSections,
            IReadOnlyCollection<CurveFilterSectionItemKeyEntity> controlTypePreselectFilterSectionItemNameList,
            InjectionTypeAndIndexModel injectionTypeAndIndex, Type type)
        {
            var injectionInterfaceType = GetInjectionInterfaceType(type);
            // Types whose interface type does not cover this injection type add nothing.
            if (!injectionInterfaceType.Contains(injectionTypeAndIndex.InjectionType))
            {
                return;
            }

            var curveFilterSectionEntity =
                GetCurveFilterSectionEntity(controlTypePreselectFilterSectionItemNameList, injectionTypeAndIndex,
                    type);
            filterSections.Add(curveFilterSectionEntity);
        }

        private static InjectionInterfaceType GetInjectionInterfaceType(Type type)
        {
            // Passing a null target to GetValue works only for a static property. A missing
            // property, a null value or a value of another type falls through to the exception
            // below.
            if (type.GetProperty("InjectionInterfaceType")?.GetValue(null) is InjectionInterfaceType interfaceType)
            {
                return interfaceType;
            }

            throw new InvalidOperationException(
                "There must be a public static property " + nameof(InjectionInterfaceType) + " on the type " +
                type.FullName + " with the type " + nameof(InjectionInterfaceType));
        }

        private static CurveFilterSectionEntity GetCurveFilterSectionEntity(
            IReadOnlyCollection<CurveFilterSectionItemKeyEntity> controlTypePreselectFilterSectionItemNameList,
            InjectionTypeAndIndexModel injectionTypeAndIndex, Type type)
        {
            // GetMethod looks the method up by name alone, so a type with overloads named
            // CreateDefaultEntity makes this call throw AmbiguousMatchException.
            var methodInfo = type.GetMethod("CreateDefaultEntity");
            // A missing method counts as zero parameters and fails the check below, just like a
            // parameterless CreateDefaultEntity does.
            var numberOfParameters = methodInfo?.GetParameters().Length ?? 0;
            if (numberOfParameters != 1 && numberOfParameters != 2)
            {
                throw new InvalidOperationException(
                    "There must be a public static method CreateDefaultEntity on the type " +
                    type.FullName + " with the correct 1 or 2 parameters");
            }

            // The arguments are positional: the injection model always comes first and the
            // preselect list second. A method declared with another order or other parameter types
            // makes Invoke throw.
            var parameters =
                numberOfParameters == 1
                    ? new object[] { injectionTypeAndIndex }
                    : new object[] { injectionTypeAndIndex, controlTypePreselectFilterSectionItemNameList };
            // A null return, or an object that is not a CurveFilterSectionEntity, leads to the
            // exception below.
            if (methodInfo?.Invoke(null, parameters) is CurveFilterSectionEntity entity)
            {
                return entity;
            }

            throw new InvalidOperationException(
                "The public static method CreateDefaultEntity on the type " + type.FullName +
                " must have return type " + nameof(CurveFilterSectionEntity));
        }

        /// <summary>
        /// Creates one entity per key and type pair that the provider yields, in the provider's
        /// order. Any deduplication is left to the provider.
        /// </summary>
        private static IEnumerable<CurveFilterSectionEntity> CreateUserDefinedVariablesFilterSections(
            ICurveFilterDataProvider curveFilterData, InjectionTypeAndIndexModel injectionTypeAndIndex)
        {
            var userDefinedVariableFilterSections = new List<CurveFilterSectionEntity>();
            foreach (var userDefinedVariableKeyAndType in
                     curveFilterData.UserDefinedVariableKeysAndTypesOfInjectionTypeAndIndex(injectionTypeAndIndex))
            {
                var entity = UserDefinedVariableFilterSectionModel.CreateDefaultEntity(injectionTypeAndIndex,
                    userDefinedVariableKeyAndType.Key, userDefinedVariableKeyAndType.IsNumericalValue);
                userDefinedVariableFilterSections.Add(entity);
            }

            return userDefinedVariableFilterSections;
        }
    }
}
