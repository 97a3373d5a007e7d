/*
 * Presents the scaling choices for one thumbnail axis: an automatic or manual range, and
 * optionally a logarithmic scale. Values are read from and written to a ThumbnailAxisSettings
 * object, and a FloatRangeViewModel over that same object holds the manual limits. An optional
 * ThumbnailLogAxisSettings, supplied later through AssignLogSettings, enables the log option.
 * Changes are reported to the callback, and the min/max finder supplies the automatic range both
 * when switching to manual and in CurrentMinMax.
 */
using System;
using Solrato.Platform20.Common.Commands;
using Solrato.Platform20.Common.JalviRo.Api;
using Solrato.Platform20.Common.Resources;
using Solrato.Platform20.Common.ViewModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.EvaluationChart;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationManagement.Thumbnails.Models;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.Thumbnails.ViewModels
{
    public class ThumbnailAxisSettingsViewModel : ValidatingViewModel
    {
	    private readonly ThumbnailAxisSettings _settings;
	    private ThumbnailLogAxisSettings _logSettings;
	    private readonly IThumbnailAxisSettingCallback _thumbnailAxisSettingsCallback;
	    private readonly Func<PointMinMax> _minMaxFinder;
	    private readonly IGxPFeature _gxPFeature;

	    public ScaleMode ScaleMode
	    {
		    get => _settings.ScaleMode;
		    set
		    {
			    if (_settings.ScaleMode == value)
				    return;

			    _settings.ScaleMode = value;
			    RaisePropertyChanged(() => ScaleMode);

			    // Switching to Manual seeds the manual limits from the current automatic range,
			    // narrowed to float, so the axis starts where automatic scaling left it.
			    if (value == ScaleMode.Manual)
			    {
				    var minMax = _minMaxFinder();
				    ManualRange.SetMinMax((float) minMax.MinimumValue, (float) minMax.MaximumValue);
			    }
				_thumbnailAxisSettingsCallback.ScaleModeChanged();
		    }
	    }

	    public FloatRangeViewModel ManualRange { get; }

	    public bool IsLocked => _gxPFeature.IsLocked;
	    public bool IsLockable => _gxPFeature.IsLockable;

	    public bool AllowLogarithmicScale => _logSettings != null;

	    public bool IsLogarithmicScale
	    {
			// Without log settings the getter falls back to the flag on the axis settings, while
			// the setter throws, so the setter may only be used when AllowLogarithmicScale is
			// true.
			get => _logSettings?.IsLogarithmicScale ?? _settings.IsLogarithmicScale;
		    set
		    {
				if (_logSettings == null)
					throw new NotSupportedException("Logarithmic scale not supported.");

			    if (value == _logSettings.IsLogarithmicScale)
				    return;

			    _logSettings.IsLogarithmicScale = value;
				ManualRange.IsLogarithmicScale = value;
			    _thumbnailAxisSettingsCallback?.ThumbnailLogScaleChanged();
				RaisePropertyChanged(() => IsLogarithmicScale);
		    }
	    }

		public ThumbnailAxisSettingsViewModel(ThumbnailAxisSettings settings, IThumbnailAxisSettingCallback thumbnailAxisSettingsCallback, Func<PointMinMax> minMaxFinder, IGxPFeature gxPFeature)
		{
			_settings = settings;
			_thumbnailAxisSettingsCallback = thumbnailAxisSettingsCallback;
			_minMaxFinder = minMaxFinder;
			_gxPFeature = gxPFeature;
			ManualRange = new FloatRangeViewModel(settings, thumbnailAxisSettingsCallback, gxPFeature);
		}

	    public void AssignLogSettings(ThumbnailLogAxisSettings logSettings)
	    {
		    _logSettings = logSettings;

			// Pushes the effective flag into ManualRange and notifies both properties. Passing
			// null turns the option off and makes the getter fall back to the axis-settings flag.
			ManualRange.IsLogarithmicScale = IsLogarithmicScale;
		    RaisePropertyChanged(() => AllowLogarithmicScale);
		    RaisePropertyChanged(() => IsLogarithmicScale);
 	    }

		public PointMinMax CurrentMinMax()
		{
			// Manual mode returns the stored limits; otherwise the finder is run anew on each
			// call.
			if (ScaleMode == ScaleMode.Manual)
			{
				return new PointMinMax(ManualRange.Range.Min, ManualRange.Range.Max);
			}

			var thumbnailRange = _minMaxFinder();
			return new PointMinMax(thumbnailRange.MinimumValue, thumbnailRange.MaximumValue);
		}
	}
}
