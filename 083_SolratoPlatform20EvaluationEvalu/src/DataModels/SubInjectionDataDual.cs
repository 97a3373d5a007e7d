/*
 * A read-only view of one sub-injection of a dual injection, forwarding each property to the
 * wrapped InjectDataDataModel on every access. The control flags all derive from the single
 * ControlType, so positive, negative and blank are mutually exclusive. The zero check delegates to
 * InjectionModel.IsZero on the concentration.
 */
namespace Solrato.Platform20.Evaluation.EvaluationManagement.DataModels {
	public class SubInjectionDataDual : ISubInjectionDataDual {
		private readonly InjectDataDataModel _subInjection;

		public string Solution => _subInjection.Solution;

		public string Position => _subInjection.Position;

		public string PlateIdentity => _subInjection.PlateIdentity;

		public ControlDataModelType ControlType => _subInjection.ControlType;

		public float? Concentration => _subInjection.Concentration;

		public float? MolecularWeight => _subInjection.MolecularWeight;

		public short? ContactTime => _subInjection.ContactTime;

		public bool IsPositiveControlInject => _subInjection.ControlType == ControlDataModelType.PositiveControl;

		public bool IsNegativeControlInject => _subInjection.ControlType == ControlDataModelType.NegativeControl;

		public bool IsPositiveOrNegativeControlInject => IsPositiveControlInject || IsNegativeControlInject;

		public bool IsBlankControlInject => _subInjection.ControlType == ControlDataModelType.BlankControl;

		public bool IsConcentrationZeroInject => InjectionModel.IsZero(_subInjection.Concentration);

		public SubInjectionDataDual(InjectDataDataModel subInjection) {
			_subInjection = subInjection;
		}
	}
}
