/*
 * A color-by choice that nests other choices in an observable collection, so bound views see items
 * being added or removed.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.ChartSettings.ColorBy
{
    public class ColorByGroup : ColorByChoice
    {
        public ObservableCollection<ColorByChoice> Items { get; private set; }

        public ColorByGroup(string name) : base(name)
        {
            Items = new ObservableCollection<ColorByChoice>();
        }

        public override IEnumerable<ColorByChoiceViewModel> CreateColorByToAdd(IList<ColorByChoiceViewModel> targetRoots)
        {
            // This recurses through nested groups. SelectMany is lazy, so Items is read only when
            // the result is enumerated.
            return Items.SelectMany(item => item.CreateColorByToAdd(targetRoots));
        }
    }
}
