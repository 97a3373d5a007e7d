/*
 * Presents a step whose name and purpose are read and written through the shared
 * EvaluationDataEditsModel, keyed by run id and the original step, so setting Name or Purpose
 * changes the edit store rather than the original step. Equality and hash code use only the
 * original step, so two wrappers over the same step are equal even with different run ids or edit
 * stores.
 */
using System;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.DataModels
{
	public class EditableStepDataModel : IStepDataModel
	{
		private readonly IStepDataModel _originalStep;
		private readonly EvaluationDataEditsModel _dataEdits;

		public Guid RunId { get; private set; }

		public string Name
		{
			get { return _dataEdits.StepName(RunId, _originalStep); }
			set { _dataEdits.SetStepName(RunId, _originalStep, value); }
		}

		public CycleDataModel.StepPurposeDataModelType Purpose
		{
			get { return _dataEdits.StepPurpose(RunId, _originalStep); }
			set { _dataEdits.SetStepPurpose(RunId, _originalStep, value); }
		}

		public EditableStepDataModel(Guid runId, IStepDataModel originalStep, EvaluationDataEditsModel dataEdits)
		{
			RunId = runId;

			_originalStep = originalStep;
			_dataEdits = dataEdits;
		}

		public override bool Equals(object obj)
		{
			if (obj == null)
			{
				return false;
			}

			if (ReferenceEquals(this, obj))
			{
				return true;
			}

			if (obj.GetType() != GetType())
			{
				return false;
			}

			return Equals(_originalStep, ((EditableStepDataModel)obj)._originalStep);
		}
		public override int GetHashCode()
		{
			if (_originalStep == null)
			{
				return 0;
			}

			return _originalStep.GetHashCode();
		}
	}
}
