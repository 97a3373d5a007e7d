/*
 * Three blank definition kinds, numbered NegativeControl 0, BlankControl 1 and
 * SampleWithZeroConcentration 2.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.BlankSubtraction
{
    /// <summary>
    /// Corresponds to Solrato.Platform2_0.Common.UI.Languages.Vocabulary.Objects.BlankDefinitionTypeResource
    /// </summary>
    public enum BlankDefinitionTypeDal
    {
        NegativeControl,
        BlankControl,
        /// <summary>
        /// Appending new kinds after this one keeps the existing numbers stable.
        /// </summary>
        SampleWithZeroConcentration
    }
}
