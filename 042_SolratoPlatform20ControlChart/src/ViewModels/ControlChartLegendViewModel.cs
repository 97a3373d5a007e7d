/*
 * Holds the legend's state for binding: its position, items, orientation, title and title
 * visibility. Each setter stores the value and raises PropertyChanged through SetAndRaise.
 */
using Solrato.Platform20.Common.JalviRo.Api;
using Solrato.Platform20.Common.JalviRo.Api.Legend;
using Solrato.Platform20.Common.PropertyChangedSupport;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;

namespace Solrato.Platform20.Control.Chart.ViewModels
{
    public class ControlChartLegendViewModel : PropertyChangedNotifier
    {
        private ChartLegendPosition _position;
        /// <summary>
        /// Replacing the list raises a change; adding to or removing from it in place raises
        /// nothing from this class.
        /// </summary>
        private IList<ILegendItem> _items = new List<ILegendItem>();
        private Orientation _orientation;
        private string _title;
        /// <summary>
        /// Starts collapsed and is independent of Title, so setting a title does not show it unless
        /// this is also set to Visible.
        /// </summary>
        private Visibility _titleVisibility = Visibility.Collapsed;

        public ChartLegendPosition Position
        {
            get { return _position; }
            set { SetAndRaise(value, () => Position, ref _position); }
        }

        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "View model")]
        public IList<ILegendItem> Items
        {
            get { return _items; }
            set { SetAndRaise(value, () => Items, ref _items); }
        }

        public Orientation Orientation
        {
            get { return _orientation; }
            set { SetAndRaise(value, () => Orientation, ref _orientation); }
        }

        public string Title
        {
            get { return _title; }
            set { SetAndRaise(value, () => Title, ref _title); }
        }

        public Visibility TitleVisibility 
        {
            get { return _titleVisibility; }
            set { SetAndRaise(value, () => TitleVisibility, ref _titleVisibility); }
        }
    }
}
