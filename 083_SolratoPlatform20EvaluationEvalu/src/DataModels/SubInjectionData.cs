/*
 * Wraps an InjectDataDataModel as a read-only ISubInjectionData. Most properties pass straight
 * through to the wrapped model. The control flags are derived from its ControlType.
 */
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.DataModels
{
    public class SubInjectionData : ISubInjectionData
    {
        private readonly InjectDataDataModel _subInjection;

        public InjectionDataModelType InjectionType => _subInjection.InjectType;

        public string Solution => _subInjection.Solution;

        public string Position => _subInjection.Position;

        public string PlateIdentity => _subInjection.PlateIdentity;

        public ControlDataModelType ControlType => _subInjection.ControlType;

        public float? Concentration => _subInjection.Concentration;

        public float? MolecularWeight => _subInjection.MolecularWeight;

        public short? ContactTime => _subInjection.ContactTime;

        public int? DepositionVolume => _subInjection.DepositionVolume;

        /// <summary>
        /// The three control flags each compare ControlType with one value, so at most one of them
        /// is true.
        /// </summary>
        public bool IsPositiveControlInject => _subInjection.ControlType.Equals(ControlDataModelType.PositiveControl);

        public bool IsNegativeControlInject => _subInjection.ControlType.Equals(ControlDataModelType.NegativeControl);

        public bool IsPositiveOrNegativeControlInject => IsPositiveControlInject || IsNegativeControlInject;

        public bool IsBlankControlInject => _subInjection.ControlType.Equals(ControlDataModelType.BlankControl);

        /// <summary>
        /// The zero test is delegated to InjectionModel.IsZero instead of being compared directly
        /// with the nullable value.
        /// </summary>
        public bool IsConcentrationZeroInject => InjectionModel.IsZero(_subInjection.Concentration);

        /// <summary>
        /// A wrapped sub-injection always reports that it is not empty.
        /// </summary>
        public bool IsEmpty => false;

        /// <summary>
        /// The model is stored without a null check, so every property dereferences it on each
        /// access.
        /// </summary>
        public SubInjectionData(InjectDataDataModel subInjection) => _subInjection = subInjection;
    }
}
