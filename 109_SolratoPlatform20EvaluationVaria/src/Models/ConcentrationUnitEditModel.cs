/*
 * Holds one run's editable concentration unit. Each assignment to UnitType sets Dirty, and the
 * Dirty setter notifies the optional callback, so assigning the same value still counts as an
 * edit.
 */
using System;
using System.Globalization;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;

namespace Solrato.Platform20.Evaluation.VariableEditor.Models
{
	public class ConcentrationUnitEditModel
	{
		private readonly IVariableEditedCallback _callback;
		private bool _dirty;
		private ConcentrationUnitDataModelType _unitType;

		public Guid RunId { get; }

		public string RunNumber { get; }

		public InjectionDataModelType InjectionType { get; }

		public bool Dirty
		{
			get => _dirty;
			private set
			{
				_dirty = value;
				_callback?.EditPerformed();
			}
		}

		public ConcentrationUnitDataModelType UnitType
		{
			get => _unitType;
			set
			{
				_unitType = value;
				Dirty = true;
			}
		}

		public ConcentrationUnitEditModel(Guid runId, int runNumber,
			InjectionDataModelType injectionType, ConcentrationUnitDataModelType unitType,
			IVariableEditedCallback callback)
		{
			_callback = callback;
			RunId = runId;
			RunNumber = runNumber.ToString(CultureInfo.InvariantCulture);
			InjectionType = injectionType;
			// Writes the backing field rather than UnitType, so construction neither marks the
			// model dirty nor notifies the callback.
			_unitType = unitType;
		}
	}
}
