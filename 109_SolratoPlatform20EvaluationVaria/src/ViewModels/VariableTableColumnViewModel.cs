/*
 * Base for one column of the variable table. It keeps the column's headings, caches one cell view
 * model per row, and collects the variable models behind its cells. Subclasses supply
 * CreateViewModel, which CellViewModel calls at most once per row, and register models through
 * AddVariableModel. As an IColumnSource it yields only itself, so a single column can stand
 * wherever a group of columns is expected.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using Solrato.Platform20.Evaluation.VariableEditor.Models;

namespace Solrato.Platform20.Evaluation.VariableEditor.ViewModels
{
    public abstract class VariableTableColumnViewModel : PropertyChangedNotifier, IColumnSource
    {
        public ObservableCollection<VariableTableColumnViewModel> Items { get; } = new ObservableCollection<VariableTableColumnViewModel>();
        private readonly Dictionary<VariableEditorRowViewModel, IVariableEditorCellViewModel> _cellMap = new Dictionary<VariableEditorRowViewModel, IVariableEditorCellViewModel>();
        private readonly List<VariableModel> _variableModels = new List<VariableModel>();

        protected VariableTableColumnViewModel(string major, string minor)
        {
            MajorHeadingText = major;
            MinorHeadingText = minor;
            // With a null or empty major heading the name is just the minor heading. Otherwise,
            // for example, major "A" and minor "B" give "A B".
            Name = string.IsNullOrEmpty(major) ? minor : major + " " + minor;
        }

        public bool IsColumnNamed(string major, string minor)
        {
            // The static Equals treats two nulls as equal, so a null heading matches only null and
            // not an empty string.
            return Equals(MajorHeadingText, major) && Equals(MinorHeadingText, minor);
        }

        public IVariableEditorCellViewModel CellViewModel(VariableEditorRowViewModel curve)
        {
            // A cell is created on first request and reused afterwards, keyed by row instance.
            if (_cellMap.ContainsKey(curve))
            {
                return _cellMap[curve];
            }

            var viewModel = CreateViewModel(curve);
            _cellMap[curve] = viewModel;

            return viewModel;
        }

        protected abstract IVariableEditorCellViewModel CreateViewModel(VariableEditorRowViewModel curve);

        public string Name { get; }
        public string MajorHeadingText { get; }
        public string MinorHeadingText { get; }
        public int SubInjectIndex { get; protected set; }
        public virtual bool IsUserAddedColumn => false;
        public virtual InjectionTypeAndIndexAndSubIndexModel TypeAndIndexAndSubIndex => null;
        public virtual bool? Numeric => null;

        IEnumerable<VariableTableColumnViewModel> IColumnSource.Columns
        {
            get
            {
                yield return this;
            }
        }

        protected void AddVariableModel(VariableModel variableModel)
        {
            _variableModels.Add(variableModel);
        }

        public IEnumerable<VariableModel> VariableModels()
        {
            return _variableModels;
        }

        internal static IInjectionModel FindInject(VariableEditorRowViewModel curve, InjectionTypeAndIndexAndSubIndexModel typeAndIndexAndSubIndex)
        {
            // Matches on type and index only, ignoring the sub index. Returns null when the row
            // has no such injection.
            return curve.InjectionModels.FirstOrDefault(i => i.InjectionTypeAndIndexModel.Equals(typeAndIndexAndSubIndex.InjectionTypeAndIndexModel));
        }
    }
}
