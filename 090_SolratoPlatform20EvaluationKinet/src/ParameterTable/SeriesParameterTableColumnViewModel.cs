/*
 * Fixed description of one parameter table column: its display name, position and whether its
 * values are numeric, which each cell passes on as its IsNumeric. All three are set only by the
 * internal constructor.
 */
using Solrato.Platform20.Common.PropertyChangedSupport;

namespace Solrato.Platform20.Evaluation.KineticsAffinityPresentation.ViewModels.ParameterTable
{
	public class SeriesParameterTableColumnViewModel : PropertyChangedNotifier
	{
		public string Name { get; private set; }

		public int Index { get; private set; }

		public bool IsNumeric { get; private set; }

		internal SeriesParameterTableColumnViewModel(string name, int index, bool isNumeric)
		{
			Name = name;
			Index = index;
			IsNumeric = isNumeric;
		}

		public override string ToString()
		{
			return Name;
		}
	}
}
