/*
 * Connects the show/hide marker controls to the sensorgram. The two state properties read the
 * current flags from the model's GuiState on every access. The two visibility callbacks pass the
 * new value to the marker-changes updater instead of writing the model directly.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.ViewModel;
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.Model;
using Solrato.Platform20.Evaluation.SensorgramBusiness.Models;
using Solrato.Platform20.Evaluation.SensorgramPresentation.ViewModels.Updaters;

namespace Solrato.Platform20.Evaluation.SensorgramPresentation.ViewModels.CallbackHandlers
{
public sealed class ShowHideMarkersCallbackHandler : IShowHideMarkersCallback, IMarkersGuiState
{        private readonly SensorgramModel _sensorgramModel;
    private readonly IMarkerChangesUpdater _markerChangesUpdater;
    public ShowHideMarkersCallbackHandler(SensorgramModel sensorgramModel, IMarkerChangesUpdater markerChangesUpdater)
    {
        _sensorgramModel = sensorgramModel;
        _markerChangesUpdater = markerChangesUpdater;
    }    bool IMarkersGuiState.IsExcludedDataShown
    {
        get { return _sensorgramModel.GuiState.IsExcludedDataShown; }
    }    bool IMarkersGuiState.IsCurveMarkersShown
    {
        get { return _sensorgramModel.GuiState.IsCurveMarkersShown; }
    }    void IShowHideMarkersCallback.ExcludedDataVisible(bool value)
    {
        // The value is not stored here. The getters keep reading the model's GuiState, so they
        // report the new value only if the updater writes it there.
        _markerChangesUpdater.UpdateExcludedDataVisible(value);
    }    void IShowHideMarkersCallback.CurveMarkersVisible(bool value)
    {
        _markerChangesUpdater.UpdateCurveMarkersVisible(value);
    }
}}
