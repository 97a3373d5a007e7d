/*
 * Legend entry with a fixed key, text and optional brush, plus a static counter that hands out
 * keys. InitLegendKey sets the counter to 0, and each NewLegendKey call increments it and returns
 * the new value, so keys run 1, 2, 3 after a reset. The counter is shared by every caller.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Windows.Media;
using Solrato.Platform20.Common.JalviRo.Api.Legend;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.EvaluationChart
{
    public class LegendItem : ILegendItem, System.ComponentModel.INotifyPropertyChanged
    {
        private static int _legendKey;

        public int Key { get; }
        public string Text { get; }
        public Brush? Color { get; }

        public LegendItem(int key, string text, Brush? color)
        {
            Key = key;
            Text = text;
            Color = color;
        }

        /// <summary>
        /// The argument must be a LegendItem; any other ILegendItem makes the cast throw
        /// InvalidCastException.
        /// </summary>
        public static int GetKey(ILegendItem legendItem)
        {
            return ((LegendItem) legendItem).Key;
        }

        public static int NewLegendKey()
        {
            return _legendKey = _legendKey + 1;
        }

        public static void InitLegendKey()
        {
            _legendKey = 0;
        }

        #region INotifyPropertyChanged
        public event System.ComponentModel.PropertyChangedEventHandler? PropertyChanged;

        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification="Parameter with caller info must have default value.")]
        protected virtual void OnPropertyChanged([CallerMemberName]string? propertyName = null)
        {
            PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }
        #endregion INotifyPropertyChanged
    }
}
