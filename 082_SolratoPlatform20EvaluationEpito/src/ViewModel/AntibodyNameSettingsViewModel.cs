/*
 * Settings panel item that switches antibody names between short and full forms. The switch is
 * stored on the shared naming model and also shows or hides the primary and secondary antibody
 * number columns in the epitope binning table. After any column change it rebuilds the column
 * model and then refreshes the parent dashboard table. Lock state is read from the GxP feature.
 */
using System;
using System.Linq;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EpitopeBinning;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models;
using Solrato.Platform20.Evaluation.EpitopeBinningPresentation.ViewModel.Table;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurvePointSource;
using Solrato.Platform20.Evaluation.EvaluationManagement.EvalItemSettingsPanel;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationManagement.Table.ViewModels;

namespace Solrato.Platform20.Evaluation.EpitopeBinningPresentation.ViewModel
{
    public class AntibodyNameSettingsViewModel : PropertyChangedNotifier, ISettingsPanelItemViewModel
    {

        public AntibodyNameSettingsViewModel(AntibodyNameModel model, IGxPFeature gxpFeature, DashboardTableViewModel table)
        {
            _model = model ?? throw new ArgumentNullException(nameof(model));
            _gxpFeature = gxpFeature ?? throw new ArgumentNullException(nameof(gxpFeature));
            _tableParent = table ?? throw new ArgumentNullException(nameof(table));
            _table = table.Table;
        }

        /// <summary>
        /// Short names bring in the number columns and full names remove them, so the table layout
        /// follows the naming setting.
        /// </summary>
        public bool UseShortNames
        {
            get => _model.NameSetting == AntibodyNameSetting.ShortName;
            set
            {
                _model.NameSetting = value ? AntibodyNameSetting.ShortName : AntibodyNameSetting.FullName;
                if (value)
                {
                    AddTableRows();
                }
                else
                {
                    RemoveTableRows();
                }
            }
        }

        public string Title => "Antibody names";
        public bool IsExpandable => true;
        public bool IsExpanded { get; set; }
        public bool IsVisible => true;
        public bool IsLocked => _gxpFeature.IsLocked;
        public bool IsLockable => _gxpFeature.IsLockable;

        private void RemoveTableRows()
        {
            // Both number columns are removed; the column model and the parent table are refreshed
            // afterwards.
            _table.Columns.Remove(GetTableColumn(EpitopeBinningColumnTypeDal.PrimaryAntibodyNumber));
            _table.Columns.Remove(GetTableColumn(EpitopeBinningColumnTypeDal.SecondaryAntibodyNumber));

            _table.UpdateColumnModel();
            _tableParent.UpdateTable();
        }

        private void AddTableRows()
        {
            // Uses the later of the two antibody name columns, so the number columns land after
            // both names.
            var index = Math.Max(GetTableColumnIndex(EpitopeBinningColumnTypeDal.PrimaryAntibody),
                                 GetTableColumnIndex(EpitopeBinningColumnTypeDal.SecondaryAntibody));

            // Add a new column at or just before the index
            index++;
            if (index < 0)
            {
                index = 0;
            }

            // The non-short-circuit | ensures both inserts run. Inserting Secondary first and then
            // Primary at the same index leaves Primary before Secondary. Example: with the names
            // at 2 and 3, index is 4, and the final order is PrimaryNumber at 4 and
            // SecondaryNumber at 5.
            var anyModified =
                InsertIfNeeded(index, GetTableColumn(EpitopeBinningColumnTypeDal.SecondaryAntibodyNumber)) |
                InsertIfNeeded(index, GetTableColumn(EpitopeBinningColumnTypeDal.PrimaryAntibodyNumber));

            if (anyModified)
            {
                _table.UpdateColumnModel();
                _tableParent.UpdateTable();
            }
        }

        /// <summary>
        /// Skips columns that are already shown, so repeated toggles never add a column twice.
        /// </summary>
        private bool InsertIfNeeded(int index, EpitopeBinningColumnViewModel column)
        {
            if (_table.Columns.Contains(column))
            {
                return false;
            }

            _table.Columns.Insert(index, column);
            return true;
        }

        /// <summary>
        /// Matches the column by comparing its source entity with a new entity of the requested
        /// column type. Enumerable.First throws if no column matches.
        /// </summary>
        private EpitopeBinningColumnViewModel GetTableColumn(EpitopeBinningColumnTypeDal entity)
        {
            return _table.AllColumnViewModels.First(c => CurveSourceEntityComparer.SameSource(c.Model.Entity, new EpitopeBinningColumnSourceEntity { ColumnType = entity }));
        }

        private int GetTableColumnIndex(EpitopeBinningColumnTypeDal entity)
        {
            return _table.Columns.IndexOf(GetTableColumn(entity));
        }

        private readonly AntibodyNameModel _model;
        private readonly IGxPFeature _gxpFeature;
        private readonly DashboardTableViewModel _tableParent;
        private readonly EpitopeBinningTableViewModel _table;
    }
}
