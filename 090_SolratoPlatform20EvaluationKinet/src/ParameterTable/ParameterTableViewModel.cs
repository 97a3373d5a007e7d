/*
 * Holds up to three series parameter tables for one view (kinetics global, affinity global and
 * kinetics local) and derives visibility flags from which ones were supplied. A null table means
 * that part is absent. Dispose releases each non-null table and sets its reference to null, so
 * calling Dispose again does nothing and every visibility flag then reads false.
 */
using System;
using Solrato.Platform20.Common.PropertyChangedSupport;

namespace Solrato.Platform20.Evaluation.KineticsAffinityPresentation.ViewModels.ParameterTable
{
	public sealed class ParameterTableViewModel : PropertyChangedNotifier, IDisposable
	{
		public SeriesParameterTableViewModel KineticsGlobalTable { get; private set; }

		public SeriesParameterTableViewModel AffinityGlobalTable { get; private set; }

		public SeriesParameterTableViewModel KineticsLocalTable { get; private set; }

		public ParameterTableViewModel(
			SeriesParameterTableViewModel kineticsGlobalTable,
			SeriesParameterTableViewModel affinityGlobalTable,
			SeriesParameterTableViewModel kineticsLocalTable)
		{
			KineticsGlobalTable = kineticsGlobalTable;
			AffinityGlobalTable = affinityGlobalTable;
			KineticsLocalTable = kineticsLocalTable;
		}

		/// <summary>
		/// The fit area shows if either global table exists; the local kinetics table plays no part
		/// in any visibility flag.
		/// </summary>
		public bool IsFitVisible => IsKineticsVisible || IsAffinityVisible;

		public bool IsKineticsVisible => KineticsGlobalTable != null;

		public bool IsAffinityVisible => AffinityGlobalTable != null;

		public void Dispose()
		{
			if (KineticsGlobalTable != null)
			{
				KineticsGlobalTable.Dispose();
				KineticsGlobalTable = null;
			}

			if (AffinityGlobalTable != null)
			{
				AffinityGlobalTable.Dispose();
				AffinityGlobalTable = null;
			}

			if (KineticsLocalTable != null)
			{
				KineticsLocalTable.Dispose();
				KineticsLocalTable = null;
			}
		}
	}
}
