using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.MachineLearning.Interfaces
{
    /// <summary>
    /// Information on changes to be used to update accept state suggestions.
    /// </summary>
    public interface IMachineLearningChanges
    {
        /// <summary>
        /// Gets a dictionary with changes per reference.
        /// </summary>
        [SuppressMessage(
            "Microsoft.Design",
            "CA1006:DoNotNestGenericTypesInMemberSignatures",
            Justification = "Not so hard to understand.")]
        IReadOnlyDictionary<object, HashSet<MachineLearningChangeType>> Map { get; }

        /// <summary>
        /// Add entity that has been changed.
        /// </summary>
        /// <param name="obj">Entity</param>
        /// <param name="changeTypes">Change types</param>
        void AddChange(object obj, params MachineLearningChangeType[] changeTypes);

        /// <summary>
        /// Combine instances. Original will be retained.
        /// </summary>
        /// <param name="changes">Other changes, can be null (will be ignored)</param>
        /// <returns>new <see cref="IMachineLearningChanges"/> instance</returns>

        IMachineLearningChanges Concat(IMachineLearningChanges changes);
    }
}
