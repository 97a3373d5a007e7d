/*
 * Binds three sensorgram alignment settings to choice lists and detail lists for the view: x
 * alignment, y zero alignment and y normalization. Each setter writes the choice into the shared
 * AlignmentsModel and rebuilds the matching detail collection, reusing view models whose models
 * are equal. It then raises change notifications and forwards the change to the callback
 * registered through SetAlignmentCallback. While normalization is on, the y zero and y normalize
 * detail selections are checked against each other. Picking the same detail for both shows a
 * message and restores the earlier selection.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Solrato.Platform20.Common.DialogService;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Common.Services;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.SensorgramChart.Alignments;
using Solrato.Platform20.Evaluation.EvaluationManagement.EvalItemSettingsPanel;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationManagement.SensorgramChart.Models.Alignments;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.SensorgramChart.ViewModels.Alignments
{
	public class AlignmentsViewModel : ExpandableSettingItemViewModelBase
	{
		/// <summary>
		/// Stays null until SetAlignmentCallback is called; until then AlignmentChanged forwards
		/// nothing.
		/// </summary>
		private IAlignmentsChangedCallback _alignmentsChangedCallback;
		/// <summary>
		/// While true, ShowMessageForSameSettings stays silent. If the view writes a selection back
		/// during the rebuild that follows a rejected choice, the message is not shown a second
		/// time.
		/// </summary>
		protected bool SameAlignSettingMessageShown { get; set; }

		private readonly AlignmentsModel _model;
		private readonly IDialogService _dialogService;
		private readonly IGxPFeature _gxPFeature;

		public List<AlignmentViewModel> XAlignmentChoices { get; }
		public List<AlignmentViewModel> YAlignmentZeroChoices { get; }
		public List<NormalizeAlignmentViewModel> YAlignmentNormalizeChoices { get; }

		public bool IsXAlignmentDetails => XAlignmentsDetails.Any();
		public bool IsYAlignmentZeroDetails => YAlignmentsZeroDetails.Any();
		/// <summary>
		/// Normalize details count as present only while normalization is switched on.
		/// </summary>
		public bool IsYAlignmentNormalizeDetails => UseYNormalization && YAlignmentsNormalizeDetails.Any();

		public bool UseYNormalizationAvailableAndSelected => UseYNormalizationAvailable && UseYNormalization;
		public bool UseYNormalizationAvailable => _model.IsNormalizationFeatureAvailable && _model.IsNormalizationPossible;

		public virtual bool UseYNormalization {
			get => _model.UseYNormalization;
			set {
				_model.UseYNormalization = value;

				// With no normalize alignment selected, normalize details are rebuilt from that
				// alignment's detail models but reuse view models from the zero details list.
				// Details with equal models then share one view model instance.
				if (_model.SelectedYAlignmentNormalize.AlignmentType == AlignmentType.NoAlignment)
					YAlignmentsNormalizeDetails = CreateDetailViewModels(YAlignmentsZeroDetails, _model.SelectedYAlignmentNormalize);

				BusyMouseCursor.Show();

				// A full refresh is needed because the availability, detail and selection
				// properties all depend on UseYNormalization.
				RaiseAllPropertiesChanged();
				AlignmentChanged();
			}
		}

		public ObservableCollection< AlignmentDetailViewModel > XAlignmentsDetails { get; private set; }
		public ObservableCollection< AlignmentDetailViewModel > YAlignmentsZeroDetails { get; private set;  }

		[SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "View model property.")]
		public ObservableCollection< AlignmentDetailViewModel > YAlignmentsNormalizeDetails { get; protected set; }

		public AlignmentViewModel SelectedXAlignment {
			// The model's selected type must be among the choices, otherwise First throws.
			get => XAlignmentChoices.First(c=>c.Model.AlignmentType.Equals(_model.SelectedXAlignment.AlignmentType));
			set {
				// A null value or a value without a model is ignored, so a list clearing its
				// selection does not change the model.
				var modelValue = value?.Model;
				if ( modelValue == null )
					return;

				_model.SelectedXAlignment = modelValue;

				BusyMouseCursor.Show();

				// Passing the old collection keeps the existing view models for details whose
				// models are equal.
				XAlignmentsDetails = CreateDetailViewModels(XAlignmentsDetails, _model.SelectedXAlignment);

				RaisePropertyChanged(() => SelectedXAlignment);
				RaisePropertyChanged(() => XAlignmentsDetails);
				RaisePropertyChanged(() => XAlignmentsDetailsSelectedItem);
				RaisePropertyChanged(() => IsXAlignmentDetails);

				AlignmentChanged();
			}
		}

		public AlignmentViewModel SelectedYAlignmentZero {
			get => YAlignmentZeroChoices.First(c=>c.Model.AlignmentType.Equals(_model.SelectedYAlignmentZero.AlignmentType));
			set {
				var modelValue = value?.Model;
				if ( modelValue == null )
					return;

				_model.SelectedYAlignmentZero = modelValue;

				BusyMouseCursor.Show();

				YAlignmentsZeroDetails = CreateDetailViewModels(YAlignmentsZeroDetails, _model.SelectedYAlignmentZero);

				// Changing the zero alignment feeds into the normalize conflict checks, so every
				// property is refreshed, not just the zero ones.
				RaiseAllPropertiesChanged();
				AlignmentChanged();
			}
		}

		public virtual NormalizeAlignmentViewModel SelectedYAlignmentNormalize {
			get => YAlignmentNormalizeChoices.First(c=>c.Model.AlignmentType.Equals(_model.SelectedYAlignmentNormalize.AlignmentType));
			set {
				var modelValue = value?.Model;
				if ( modelValue == null )
					return;

				_model.SelectedYAlignmentNormalize = modelValue;

				BusyMouseCursor.Show();

				// Virtual, so derived classes can change how the normalize details and their
				// default selection are chosen.
				CreateYAlignmentDetails();

				RaisePropertyChanged(() => SelectedYAlignmentNormalize);
				RaisePropertyChanged(() => YAlignmentsNormalizeDetails);

				RaisePropertyChanged(() => IsYAlignmentNormalizeDetails);

				AlignmentChanged();
			}
		}

		protected virtual void CreateYAlignmentDetails()
		{
			YAlignmentsNormalizeDetails = CreateDetailViewModels(YAlignmentsNormalizeDetails, _model.SelectedYAlignmentNormalize);

			// Picks the first normalize detail that differs from the selected zero detail. For
			// example, with details [A, B] and zero on A, normalize becomes B. If every detail
			// equals the zero selection, or the list is empty, the model's earlier detail stays.
			// The assignment goes through the property setter, so it updates the model and fires
			// the callback as well.
			if ( YAlignmentsNormalizeDetails.Any(d => !d.Equals(YAlignmentsZeroDetailsSelectedItem)) )
			{
				YAlignmentsNormalizeDetailsSelectedItem = YAlignmentsNormalizeDetails.First(d => !d.Equals(YAlignmentsZeroDetailsSelectedItem));
			}
		}

		public AlignmentDetailViewModel XAlignmentsDetailsSelectedItem {
			// Null when the model's detail is not in the current list.
			get => XAlignmentsDetails.FirstOrDefault(d => d.Model.Equals(_model.SelectedXAlignment.SelectedAlignmentDetail));
			set {
				var modelValue = value?.Model;
				// Null is accepted only when the list is empty, which clears the model's detail;
				// otherwise a null from the view is ignored.
				if (modelValue == null && XAlignmentsDetails.Any())
					return;
				
				// Re-selecting the same detail raises nothing and does not fire the callback.
				if (_model.SelectedXAlignment.SelectedAlignmentDetail != null && _model.SelectedXAlignment.SelectedAlignmentDetail.Equals(modelValue))
					return;

				_model.SelectedXAlignment.SelectedAlignmentDetail = modelValue;

				BusyMouseCursor.Show();

				RaisePropertyChanged(() => XAlignmentsDetailsSelectedItem);

				AlignmentChanged();
			}
		}

		/// <summary>
		/// Virtual hook; by default it checks the candidate against the normalize selection.
		/// </summary>
		protected virtual bool ZeroAlignmentEqualNormalizeDetails(AlignmentDetailViewModel value)
		{
			return NormalizeDetailsSelectedItemEquals(value);
		}

		protected bool NormalizeDetailsSelectedItemEquals(AlignmentDetailViewModel value)
		{
			// True only when normalization is on, both values are non-null and they are equal.
			return value != null && UseYNormalization && YAlignmentsNormalizeDetailsSelectedItem != null && YAlignmentsNormalizeDetailsSelectedItem.Equals(value);
		}

		public AlignmentDetailViewModel YAlignmentsZeroDetailsSelectedItem {
			get => YAlignmentsZeroDetails.FirstOrDefault(d => d.Model.Equals(_model.SelectedYAlignmentZero.SelectedAlignmentDetail));
			set {
				// On a conflict, the model is left as it was and the zero list is rebuilt and
				// re-announced, so the view shows the unchanged detail again.
				if ( ZeroAlignmentEqualNormalizeDetails(value) )
				{
					ShowMessageForSameSettings();
					SameAlignSettingMessageShown = true;

					YAlignmentsZeroDetails = CreateDetailViewModels( YAlignmentsZeroDetails, _model.SelectedYAlignmentZero );
					RaisePropertyChanged( () => YAlignmentsZeroDetails );
					RaisePropertyChanged( () => YAlignmentsZeroDetailsSelectedItem );

					SameAlignSettingMessageShown = false;
					return;
				}

				var modelValue = value?.Model;
				// Same null rule as for the x details: null is accepted only for an empty list.
				if (modelValue == null && YAlignmentsZeroDetails.Any())
					return;

				_model.SelectedYAlignmentZero.SelectedAlignmentDetail = modelValue;

				BusyMouseCursor.Show();

				RaisePropertyChanged(() => YAlignmentsZeroDetailsSelectedItem);

				AlignmentChanged();
			}
		}

		/// <summary>
		/// Mirror of the zero-side check; it compares a normalize candidate with the zero
		/// selection.
		/// </summary>
		protected virtual bool ZeroNormalizationDetailsEquals(AlignmentDetailViewModel value)
		{
			return value != null && UseYNormalization && YAlignmentsZeroDetailsSelectedItem != null && YAlignmentsZeroDetailsSelectedItem.Equals(value);
		}

		public AlignmentDetailViewModel YAlignmentsNormalizeDetailsSelectedItem {
			get => YAlignmentsNormalizeDetails.FirstOrDefault(d => d.Model.Equals(_model.SelectedYAlignmentNormalize.SelectedAlignmentDetail));
			set {
				if ( ZeroNormalizationDetailsEquals( value ) )
				{
					ShowMessageForSameSettings( );
					SameAlignSettingMessageShown = true;

					YAlignmentsNormalizeDetails = CreateDetailViewModels( YAlignmentsNormalizeDetails, _model.SelectedYAlignmentNormalize );
					RaisePropertyChanged( () => YAlignmentsNormalizeDetails );
					RaisePropertyChanged( () => YAlignmentsNormalizeDetailsSelectedItem );

					SameAlignSettingMessageShown = false;
					return;
				}

				var modelValue = value?.Model;
				if (modelValue == null && YAlignmentsNormalizeDetails.Any())
					return;
				
				_model.SelectedYAlignmentNormalize.SelectedAlignmentDetail = modelValue;

				BusyMouseCursor.Show();

				RaisePropertyChanged(() => YAlignmentsNormalizeDetailsSelectedItem);

				AlignmentChanged();
			}
		}

		public bool IsLocked => _gxPFeature.IsLocked;
		public bool IsLockable => _gxPFeature.IsLockable;

		protected void ShowMessageForSameSettings( )
		{
			// Suppresses the message while a rejected selection is being restored.
			if ( SameAlignSettingMessageShown )
				return;

			_dialogService.ShowMessageBoxInfo("The settings for the y-alignments are the same, they must differ");
		}

		public AlignmentsViewModel(AlignmentsModel model, IDialogService dialogService, IGxPFeature gxPFeature) : base("Alignment")
		{
			_model = model;
			_dialogService = dialogService;
			_gxPFeature = gxPFeature;
			// Choice view models are created once here; the choice lists are never rebuilt later.
			XAlignmentChoices = _model.XAxisAlignmentModels
				.Select(adj => new AlignmentViewModel(adj))
				.ToList();
			YAlignmentZeroChoices = _model.YAxisAlignmentZeroModels
				.Select(adj => new AlignmentViewModel(adj))
				.ToList();
			YAlignmentNormalizeChoices = _model.YAxisAlignmentNormalizeModels
				.Select(adj => new NormalizeAlignmentViewModel(adj))
				.ToList();

			// Starting from empty collections means every initial detail view model is new.
			XAlignmentsDetails = CreateDetailViewModels( new ObservableCollection<AlignmentDetailViewModel>(), _model.SelectedXAlignment);
			YAlignmentsZeroDetails = CreateDetailViewModels( new ObservableCollection<AlignmentDetailViewModel>(), _model.SelectedYAlignmentZero );
			YAlignmentsNormalizeDetails = CreateDetailViewModels( new ObservableCollection<AlignmentDetailViewModel>(), _model.SelectedYAlignmentNormalize );
		}

		internal void SetAlignmentCallback(IAlignmentsChangedCallback alignmentsChangedCallback)
		{
			_alignmentsChangedCallback = alignmentsChangedCallback;
		}

		public void UpdateAlignments()
		{
			// Rebuilds all three detail lists from the model's current selections, keeping view
			// models whose models are still present.
			XAlignmentsDetails = CreateDetailViewModels(XAlignmentsDetails, _model.SelectedXAlignment );
			YAlignmentsZeroDetails = CreateDetailViewModels(YAlignmentsZeroDetails, _model.SelectedYAlignmentZero);
			YAlignmentsNormalizeDetails = CreateDetailViewModels( YAlignmentsNormalizeDetails, _model.SelectedYAlignmentNormalize);

			RaiseAllPropertiesChanged();
		}

		public void UpdateAfterCurvesChanged()
		{
			// Only raises notifications; the detail collections and their view models are kept.
			RaiseAllPropertiesChanged();
		}

		protected void AlignmentChanged()
		{
			_alignmentsChangedCallback?.AlignmentChanged();
		}

		protected static ObservableCollection<AlignmentDetailViewModel> CreateDetailViewModels(IEnumerable<AlignmentDetailViewModel> oldValues, AlignmentModel selectedAlignment)
		{
			// The order follows the alignment's AlignmentDetailModels, not the old collection.
			return new ObservableCollection<AlignmentDetailViewModel>(
				selectedAlignment.AlignmentDetailModels
					.Select(adj => FindOrCreateDetailViewmodel(oldValues, adj)));
		}

		private static AlignmentDetailViewModel FindOrCreateDetailViewmodel(IEnumerable<AlignmentDetailViewModel> oldValues, AlignmentDetailModel adj)
		{
			// The first old view model with an equal model wins; otherwise a new one wraps the
			// detail.
			return oldValues.FirstOrDefault(v => v.Model.Equals(adj)) ?? new AlignmentDetailViewModel(adj);
		}
	}
}
