namespace Solrato.Platform20.Control.ToolDriverPresentation.ViewModels
{
	using System;
	using System.Collections.Generic;
	using System.ComponentModel.Composition;
	using System.Diagnostics.CodeAnalysis;
	using System.Globalization;
	using System.Linq;
	using System.Linq.Expressions;

	using Solrato.Platform20.Common.Logging;
	using Solrato.Platform20.Control.Interfaces;
	using Solrato.Platform20.Common.Validation;
	using Solrato.Platform20.Control.ToolDriver.Models;
	using Solrato.Platform20.Control.Interfaces.InstrumentDataMonitor;

	/// <summary>
	/// Class PageBaseViewModel
	/// </summary>
	public class PageBaseViewModel : ValidationBase, IUpdateBufferRuntimeEstimatesCallback
	{
		#region Field

		protected IControlSoftware _controlSoftware;
		private string _type;
		private bool _isCurrentPage;
		private bool _isEnabled;
		private int _index;
		private string _sequence;

		/// <summary>
		/// Indicate if experiment is processed.
		/// </summary>
		private bool _isProcessed;

		#endregion

		#region Properties

		public PageBase Model
		{
			get;
			set;
		}
		#endregion

		#region Constructor
		/// <summary>
		/// Initializes a new instance of the <see cref="PageBaseViewModel" /> class
		/// </summary>
		public PageBaseViewModel(PageBase model, IControlSoftware controlSoftware)
		{
			Model = model;
			_isEnabled = true;
			_controlSoftware = controlSoftware;

			// SupportBufferSelector reads both the control software and the model, so both are
			// assigned first.
			if (SupportBufferSelector)
			{
				// The default position is written to the model before the selector view-model is
				// built from it.
				Model.BufferPosition = _controlSoftware.GetDefaultBufferPositionForActivity(Model.RequestId);
				// Passes this page as the callback that the selector uses to trigger estimate
				// updates.
				BufferSelectorViewModel = new BufferSelectorViewModel(Model, _controlSoftware, this);
			}
		}
		#endregion

		#region Public Properties
		public string StepName
		{
			get
			{
				return Model.Title;
			}
		}
		/// <summary>
		/// Gets or sets Type property
		/// </summary>
		public string Type
		{
			get
			{
				return _type;
			}
			set
			{
				if (_type == value)
				{
					return;
				}

				_type = value;
				RaisePropertyChanged(() => Type);
			}
		}
		/// <summary>
		/// Gets or sets Current Page property
		/// </summary>
		public bool IsCurrentPage
		{
			get
			{
				return _isCurrentPage;
			}
			set
			{
				if (_isCurrentPage == value)
				{
					return;
				}

				_isCurrentPage = value;
				RaisePropertyChanged(() => IsCurrentPage);
			}
		}

		/// <summary>
		/// Gets or sets Enable property
		/// </summary>
		public bool IsEnabled
		{
			get
			{
				return _isEnabled;
			}
			set
			{
				if (_isEnabled == value)
				{
					return;
				}

				_isEnabled = value;
				RaisePropertyChanged(() => IsEnabled);
			}
		}
		/// <summary>
		/// Gets or sets this object's location in the task series.
		/// </summary>
		public int Index
		{
			get
			{
				return _index;
			}
			set
			{
				if (_index == value)
				{
					return;
				}
				_index = value;
				RaisePropertyChanged(() => Index);
			}
		}
		/// <summary>
		/// Gets or sets Title property
		/// </summary>
		public string Title
		{
			get
			{
				return Model.Title;
			}
			set
			{
				if (Model.Title == value)
				{
					return;
				}
				Model.Title = value;
				RaisePropertyChanged(() => Title);
			}
		}
		/// <summary>
		/// Gets or sets Sequence property
		/// </summary>
		public string Sequence
		{
			get
			{
				return _sequence;
			}
			set
			{
				if (_sequence == value)
				{
					return;
				}
				_sequence = value;
				RaisePropertyChanged(() => Sequence);
			}
		}
		/// <summary>
		/// Gets or sets Text property
		/// </summary>
		public string Text
		{
			get
			{
				// Expands placeholders: %C{[section]key} becomes an environment value, %U{id}
				// becomes formatted usage data, and %S{id} becomes a status value. The letter may
				// be upper or lower case. The result is written back into Model.Text, so later
				// reads see the substituted text.
				if (Model.Text.Contains("{"))
				{
					// The upper bound is read on every pass, because each replacement changes the
					// text length.
					for (int i = 2; i < Model.Text.Length - 2; i++)//i should be initilized to 2 because we have to check from index greater than 1 if "%" symbol present or not. if i==0 or 1 then exception will thrown 
					{
						if (Model.Text[i].Equals('{'))
						{
							if (Model.Text[i - 2].Equals('%'))
							{
								int indexOfCloseBracket = Model.Text.IndexOf('}', i);

								if (Model.Text.ToLower(CultureInfo.CurrentCulture)[i - 1].Equals('c'))
								{
									if (Model.Text[i + 1].Equals('['))
									{
										int indexSqrBrektEnd = Model.Text.IndexOf(']', i);
										string environmentSection = Model.Text.Substring(i + 2, indexSqrBrektEnd - i - 2);

										// A key of length zero leaves the placeholder in the text.
										if ((indexOfCloseBracket - indexSqrBrektEnd - 1) > 0)
										{
											string environmentKey = Model.Text.Substring(indexSqrBrektEnd + 1, indexOfCloseBracket - indexSqrBrektEnd - 1);
											// For example, "%C{[S]K}" with i = 2 has its closing
											// brace at 7. The length is 7 - 2 + 3 = 8, which is
											// the whole placeholder. The section is "S" and the
											// key is "K".
											string stringToBeReplaced = Model.Text.Substring(i - 2, indexOfCloseBracket - i + 3); // +3 is for "%" "C"/"U"/"S" and "}"
											// A missing environment entry is shown as "unknown".
											string valueFromConfigFile = _controlSoftware.Instrument.Environment.GetValue(environmentSection, environmentKey) ?? "unknown";
											// Replace substitutes every occurrence of the same
											// placeholder at once.
											Model.Text = Model.Text.Replace(stringToBeReplaced, valueFromConfigFile);
										}
									}
								}
								else if (Model.Text.ToLower(CultureInfo.CurrentCulture)[i - 1].Equals('u'))
								{
									int indexOfClosingCurlyBracket = Model.Text.IndexOf('}', i); //  we need to check the end of usageData key, but not end of text
									string usageDataId = Model.Text.Substring(i + 1, indexOfClosingCurlyBracket - i - 1);
									string stringToBeReplaced = Model.Text.Substring(i - 2, indexOfCloseBracket - i + 3); // +3 is for "%" "C"/"U" and "}"

								    string usageDataValue = _controlSoftware.Instrument.GetFormattedUsageData(usageDataId);
                                    Model.Text = Model.Text.Replace(stringToBeReplaced, usageDataValue);
								}
								else if (Model.Text.ToLower(CultureInfo.CurrentCulture)[i - 1].Equals('s'))
								{
									int indexOfClosingCurlyBracket = Model.Text.IndexOf('}', i); //  we need to check the end of usageData key, but not end of text
									string usageDataId = Model.Text.Substring(i + 1, indexOfClosingCurlyBracket - i - 1);
									string stringToBeReplaced = Model.Text.Substring(i - 2, indexOfCloseBracket - i + 3); // +3 is for "%" "C"/"U" and "}"

									// Matches the status key ignoring case and takes the first
									// match. A missing key is shown as "unknown".
									var statusItem = _controlSoftware.Instrument.InstrumentData.GetStatusData().FirstOrDefault(
                                            s => s.Key.Equals(usageDataId, StringComparison.OrdinalIgnoreCase));

									var usageDataValue = statusItem != null ? statusItem.Value : "unknown";

									Model.Text = Model.Text.Replace(stringToBeReplaced, usageDataValue);
								}
							}
						}
					}

				}
				return Model.Text;
			}
			set
			{
				Model.Text = value;
				RaisePropertyChanged(() => Text);
				RaisePropertyChanged(() => TextVisible);
			}
		}

		public bool TextVisible
		{
			get
			{
				// Based on the stored text, without any placeholder expansion.
				return String.IsNullOrEmpty(Model.Text) is false;
			}
		}
		/// <summary>
		/// Gets or sets UserConfirmationBeforeClose property
		/// </summary>
		public bool UserConfirmationBeforeClose
		{
			get
			{
				return Model.UserConfirmationBeforeClose;
			}
			set
			{
				Model.UserConfirmationBeforeClose = value;
				RaisePropertyChanged(() => UserConfirmationBeforeClose);
			}
		}

		/// <summary>
		/// Gets or sets the experiment processing status.
		/// </summary>
		public bool IsProcessed
		{
			get
			{
				return _isProcessed;
			}
			set
			{
				if (_isProcessed == value)
				{
					return;
				}

				_isProcessed = value;
				// A processed page is disabled and enabled again when the flag clears. Only
				// IsEnabled raises a notification.
				IsEnabled = !_isProcessed;
			}
		}
		/// <summary>
		/// Gets ExperimentList
		/// </summary>

		public List<Experiment> ExperimentList
		{
			get
			{
				return Model.ExperimentList;
			}
		}

		#endregion

		#region Public Methods
		public bool Verify(out string errorMessage)
		{
			return Model.Verify(out errorMessage);
		}

		/// <summary>
		/// Hook for derived pages when the page is shown. The base does nothing.
		/// </summary>
		public virtual void InitializePage()
		{
		}

		public virtual void PreviousStepSelected()
		{
		}
		#endregion

		#region object has buffer selector

		////////////////////////////////////////////////////////////

		#region properties

		public BufferSelectorViewModel BufferSelectorViewModel
		{
			get;
			private set;
		}

		public bool SupportBufferSelector
		{
			get
			{
				// Requires both a control-software selector option other than None and
				// model support.
				return _controlSoftware.Buffer.SelectorOption != BufferSelectorOption.None && Model.SupportBufferSelection;
			}
		}

		#endregion properties

		#region interface methods

		public void UpdateBufferRuntimeEstimates()
		{
			// The activity's buffer position is copied only while the final position is undefined.
			// Queued run times are recalculated in every case.
			if (Model.IsFinalBufferPositionDefined is false)
			{
				var task = _controlSoftware.GetInstrumentActivity(Model.RequestId);
				task.BufferPosition = Model.BufferPosition;
			}

			// Reflect the changed buffer position to the time estimate calculation.
			_controlSoftware.UpdateAllQueuedRunTimes();
		}

		#endregion interface methods

		////////////////////////////////////////////////////////////

		#endregion object has buffer selector


	}
}
