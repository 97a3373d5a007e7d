/*
 * Makes picking a Y normalization alignment also set the zero-normalization alignment to the same
 * type, then rebuilds the normalization detail list. The zero-detail selection is held apart in
 * `_model.SelectedYAlignmentNormalizeZero` and exposed through its own property. Picking a zero
 * detail that the base class reports as equal to the normalize detail is refused: a same-settings
 * message is shown and the list is rebuilt, and nothing is stored. `CreateYAlignmentDetails` reads
 * the zero selection, so it must run after the zero alignment is set.
 */
using System.Linq;
using Solrato.Platform20.Common.DialogService;
using Solrato.Platform20.Common.Services;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Sensorgram;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationManagement.SensorgramChart.Models.Alignments;
using Solrato.Platform20.Evaluation.EvaluationManagement.SensorgramChart.ViewModels.Alignments;

namespace Solrato.Platform20.Evaluation.EpitopeBinningPresentation.ViewModel.Sensorgram
{
    public class EpitopeBinningAlignmentsViewModel : AlignmentsViewModel
    {
        private readonly EpitopeBinningAlignmentsModel _model;

        public EpitopeBinningAlignmentsViewModel(EpitopeBinningAlignmentsModel model, IDialogService dialogService,
            IGxPFeature? gxPFeature) : base(model, dialogService, gxPFeature)
        {
            _model = model;
        }

        public override NormalizeAlignmentViewModel SelectedYAlignmentNormalize
        {
            // `First` throws if no choice has the model's alignment type, so the choices must
            // cover every type the model can hold.
            get { return YAlignmentNormalizeChoices.First(c => c.Model.AlignmentType.Equals(_model.SelectedYAlignmentNormalize.AlignmentType)); }
            set
            {
                // A null value or a value with no model is ignored: nothing is stored and no
                // change is raised.
                if (value?.Model == null)
                {
                    return;
                }
                _model.SelectedYAlignmentNormalize = value.Model;
                // This must come before `CreateYAlignmentDetails`, because that method reads the
                // zero selection through the newly set zero alignment.
                _model.SetSelectedYAlignmentNormalizeZero(value.Model.AlignmentType);
                BusyMouseCursor.Show();
                CreateYAlignmentDetails();
                RaisePropertyChanged(() => SelectedYAlignmentNormalize);
                RaisePropertyChanged(() => YAlignmentsNormalizeDetails);
                RaisePropertyChanged(() => IsYAlignmentNormalizeDetails);
                AlignmentChanged();
            }
        }

        protected override bool ZeroAlignmentEqualNormalizeDetails(AlignmentDetailViewModel value)
        {
            // In this view model the check always reports no match, whatever value is passed.
            return false;
        }

        public AlignmentDetailViewModel YAlignmentsNormalizeZeroDetailsSelectedItem
        {
            get { return YAlignmentsNormalizeDetails.FirstOrDefault(d => d.Model.Equals(_model.SelectedYAlignmentNormalizeZero.SelectedAlignmentDetail)); }
            set
            {
                // `SameAlignSettingMessageShown` is true only while the list is rebuilt and the
                // two properties are raised. Rebuilding the list from the zero alignment lets the
                // binding read back the stored selection.
                if (NormalizeDetailsSelectedItemEquals(value))
                {
                    ShowMessageForSameSettings();
                    SameAlignSettingMessageShown = true;
                    YAlignmentsNormalizeDetails =
                        CreateDetailViewModels(YAlignmentsNormalizeDetails, _model.SelectedYAlignmentNormalizeZero);
                    RaisePropertyChanged(() => YAlignmentsNormalizeDetails);
                    RaisePropertyChanged(() => YAlignmentsNormalizeZeroDetailsSelectedItem);
                    SameAlignSettingMessageShown = false;
                    return;
                }

                var model = value?.Model;

                // A null while the list still has entries is ignored. A null on an empty list
                // stores null as the selected zero detail.
                if ((model == null) && YAlignmentsNormalizeDetails.Any())
                {
                    return;
                }
                _model.SelectedYAlignmentNormalizeZero.SelectedAlignmentDetail = model;
                BusyMouseCursor.Show();
                RaisePropertyChanged(() => YAlignmentsNormalizeZeroDetailsSelectedItem);
                AlignmentChanged();
            }
        }

        protected override bool ZeroNormalizationDetailsEquals(AlignmentDetailViewModel? value)
        {
            // All four conditions must hold: `value` is non-null, Y normalization is on, a zero
            // detail is selected, and it equals `value`.
            return value != null
                   && UseYNormalization
                   && YAlignmentsNormalizeZeroDetailsSelectedItem != null
                   && YAlignmentsNormalizeZeroDetailsSelectedItem.Equals(value);
        }

        protected override void CreateYAlignmentDetails()
        {
            YAlignmentsNormalizeDetails = CreateDetailViewModels(YAlignmentsNormalizeDetails, _model.SelectedYAlignmentNormalize);
            // The normalize selection moves to the first entry that differs from the zero
            // selection. For example, with details [A, B] and zero selection A, B is chosen. If
            // the list is empty or every entry equals the zero selection, the previous selection
            // stays.
            if (YAlignmentsNormalizeDetails.Any(d => !d.Equals(YAlignmentsNormalizeZeroDetailsSelectedItem)))
            {
                YAlignmentsNormalizeDetailsSelectedItem = YAlignmentsNormalizeDetails.First(d => !d.Equals(YAlignmentsNormalizeZeroDetailsSelectedItem));
            }
        }
    }
}
