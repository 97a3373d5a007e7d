using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
using JetBrains.Annotations;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.DataModels
{
    /// <summary>
    /// One injection in a cycle, which can have several sub-injections. Null from the CanBeNull
    /// members means the value is unavailable.
    /// </summary>
    public interface IInjectionModel
    {
        /// <summary>
        /// When this is true, the sub-injection lists are expected to be empty.
        /// </summary>
        bool IsEmpty { get; }
        /// <summary>
        /// The filter chooses between all sub-injections and those used for analysis; counts and
        /// lists must use the same filter.
        /// </summary>
        IEnumerable<IInjectWindow> SubInjections(SubInjectionFilter subInjectionFilter);
        int SubInjectionCount(SubInjectionFilter subInjectionFilter);
        InjectionTypeAndIndexModel InjectionTypeAndIndexModel { get; }
        IEnumerable<InjectionTypeAndIndexAndSubIndexModel> InjectionTypeAndIndexAndSubIndexModels { get; }
        /// <summary>
        /// Returns the index model for a given sub-injection of this injection.
        /// </summary>
        InjectionTypeAndIndexAndSubIndexModel InjectionTypeAndIndexAndSubIndexOfSubInjection(InjectDataDataModel subInjection);

        InjectionDataModelType InjectionType { get; }
        /// <summary>
        /// Each sub-injection concentration can be null on its own, and the whole sequence can also
        /// be null.
        /// </summary>
        [CanBeNull, SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "Nullable is a generic under the hood, but does not increase experienced complexity.")]
        IEnumerable<Nullable<float>> SubInjectionConcentrations { get; }
        IEnumerable<string> SubInjectionPositions { get; }
        IEnumerable<string> SubInjectionPlateIdentities { get; }
        /// <summary>
        /// The index counts all sub-injections, not just those kept for analysis.
        /// </summary>
        [CanBeNull]
        Nullable<float> SubInjectionConcentration(int allSubInjectionIndex);

        /// <summary>
        /// Null when there is no single concentration for the injection.
        /// </summary>
        [CanBeNull]
        Nullable<float> UniqueConcentration { get; }
        [CanBeNull]
        Nullable<double> FlowRate { get; }
        double StartTime { get; }
        [CanBeNull]
        Nullable<double> StopTime { get; }
        [CanBeNull]
        Nullable<double> DissociationEndTime { get; }
        [CanBeNull]
        Nullable<short> DissociationTime { get; }

        /// <summary>
        /// Not nullable, unlike StopTime.
        /// </summary>
        double ReadyTime { get; }

        [CanBeNull]
        string MixSolution { get; }
        /// <summary>
        /// Null when no mix is used.
        /// </summary>
        [CanBeNull]
        Nullable<short> MixFraction { get; }

        [CanBeNull]
        Nullable<float> Dilution { get; }
        /// <summary>
        /// User defined variables are defined using custom templates. 
        /// </summary>
        ICollection<IUserDefinedVariable> UserDefinedVariables { get; }
        /// <summary>
        /// Returns user defined variable with the given key FOR all subinjections. 
        /// If it is a user defined variable it may differ between injections, but should be the roughly same for all injections. 
        /// But the flexibility of the tempate of an injection does not guarantuee this.
        /// </summary>
        /// <param name="key">User define variable key.</param>
        /// <returns>Matching user defined variable value or null if unavailable.</returns>
        [CanBeNull]
        IUserDefinedVariable UserDefinedVariable(String key);

        /// <summary>
        /// Returns GxP locks info for the given sub-injection.
        /// If the injection doesn't have GxP locks or the given sub-injection index is out of range, null is returned. 
        /// </summary>
        /// <param name="subInjectIndex">The index of a sub-injection to check.</param>
        /// <returns>GxP locks info or NULL if there are no locks at all or for the specified sub-injection.</returns>
        [CanBeNull]
        GxPInjectLocks GxPInjectLocks(int subInjectIndex);

        /// <summary>
        /// The name of the injection as shown.
        /// </summary>
        String InjectionName { get; }
    }
}
