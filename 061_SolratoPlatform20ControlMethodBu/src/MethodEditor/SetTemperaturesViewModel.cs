/*
 * Presents a step that sets the analysis (flow cell) and sample compartment temperatures as text
 * fields. Each setter keeps the typed text and validates it against a configured real-valued
 * range. It then writes a whole number or null into the AssayStepTemperatures model, raises a
 * comment change, tells the parent callback that the comments changed and asks the method builder
 * method to update compatibility. The constructor fills both fields from the model through those
 * setters. Clone copies the model into the method's assay steps. The remaining step-queue hooks do
 * nothing.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq.Expressions;
using Solrato.Platform20.Common.MethodBuilder.Configuration;
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Common.Validation;
using Solrato.Platform20.Control.MethodBuilderModel;

namespace Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.MethodEditor
{
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = @"Accepted")]
    public class SetTemperaturesViewModel : ValidationBase, IStepQueueItemContentViewModel
    {
        /// <summary>
        /// The owning method; Clone passes its assay steps when it copies the step model.
        /// </summary>
        private readonly Method _method;
        /// <summary>
        /// Supplies the limits for both temperatures: TempRange for analysis and TempTrayRange for
        /// the sample compartment.
        /// </summary>
        private readonly ITempsConfiguration _configuration;
        private readonly MethodBuilderMethod _methodBuilderMethod;
        /// <summary>
        /// Text as typed, kept even when it is not a valid number, so the field keeps showing what
        /// was entered.
        /// </summary>
        private string _sampleCompartmentTemperature;
        private string _analysisTemperature;

        public string Name { get; set; }

        /// <summary>
        /// Comment1 and Comment2 expose the two temperature texts as the step's comments.
        /// </summary>
        public string Comment1 => AnalysisTemperature;

        public string Comment2 => SampleCompartmentTemperature;

        public bool IsGxPMode { get; }

        public bool IsGxPPublished { get; }

        public AssayStepTemperatures Model { get; }

        public bool IsGxPLocked { get; set; }
        
        public bool IsTemperatureStep => true;

        /// <summary>
        /// Both texts joined by a space; a null field adds nothing, so only the other text and the
        /// space remain.
        /// </summary>
        public string Description => SampleCompartmentTemperature + " " + AnalysisTemperature;

        /// <summary>
        /// Callback interface to the parent.
        /// </summary>
        public IStepItemContentViewModelCallback StepContentItemViewModelCallback { get; set; }

        public string SampleCompartmentTemperature
        {
            get => _sampleCompartmentTemperature;
            set
            {
                // Writes to the model's SampleCompartmentTemperature and checks against the tray
                // range.
                SetViewModelNullableIntProperty(value, ref _sampleCompartmentTemperature, () => SampleCompartmentTemperature, v => Model.SampleCompartmentTemperature = v, v => VerifySampleCompartmentTemperature().Validate(v));
                RaisePropertyChanged(() => Comment1);
                // The callback is still null while the constructor runs these setters, so the call
                // is skipped then.
                StepContentItemViewModelCallback?.CommentsChanged();
                // Skipped when no MethodBuilderMethod was given.
                _methodBuilderMethod?.UpdateCompatibility();
            }
        }

        public string AnalysisTemperature
        {
            get => _analysisTemperature;
            set
            {
                SetViewModelNullableIntProperty(value, ref _analysisTemperature, () => AnalysisTemperature, v => Model.FlowCellTemperature = v, v => VerifyFlowCellTemperature().Validate(v));
                RaisePropertyChanged(() => Comment2);
                StepContentItemViewModelCallback?.CommentsChanged();
                _methodBuilderMethod?.UpdateCompatibility();
            }
        }

        /// <summary>
        /// Keeps the text as typed, validates it and writes it to the model as a whole number;
        /// text that is no whole number gives null.
        /// </summary>
        private void SetViewModelNullableIntProperty(string newValue, ref string viewModelVariable, Expression<Func<string>> viewModelProperty,
                                                     Action<int?> modelSetProperty, Func<string, DoubleValidationResult> validationLimits)
        {
            viewModelVariable = newValue;
            HandleDoubleValidation(viewModelProperty, validationLimits(newValue));
            // Parses as a current-culture integer: "37" stores 37, while "37.5" or empty text
            // stores null, even though the check above judged the text as a double.
            modelSetProperty(int.TryParse(newValue, NumberStyles.Integer, CultureInfo.CurrentCulture, out var parsed) ? parsed : null);
            RaisePropertyChanged(viewModelProperty);
        }

        private ValidationDouble VerifyFlowCellTemperature()
        {
            return new ValidationDouble(_configuration.TempRange.MinReal, _configuration.TempRange.MaxReal);
        }

        public ValidationDouble VerifySampleCompartmentTemperature()
        {
            return new ValidationDouble(_configuration.TempTrayRange.MinReal, _configuration.TempTrayRange.MaxReal);
        }

        public SetTemperaturesViewModel(bool isGxPMode, bool isGxPPublished, AssayStepTemperatures stepModel, Method model, ITempsConfiguration configurations, MethodBuilderMethod methodBuilderMethod)
        {
            _method = model;
            _configuration = configurations;
            _methodBuilderMethod = methodBuilderMethod;

            IsGxPMode = isGxPMode;
            IsGxPPublished = isGxPPublished;

            Model = stepModel;
            Name = "Set temp";
            // Goes through the setters, so the initial text is validated and written back to the
            // model; a null model value becomes null text and stays null.
            AnalysisTemperature = Model.FlowCellTemperature?.ToString(CultureInfo.CurrentCulture);
            SampleCompartmentTemperature = Model.SampleCompartmentTemperature?.ToString(CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// A temperature step has no selection, flow cell, ligand table or error hooks, so these
        /// bodies are empty.
        /// </summary>
        public void StepItemSelected(object sender)
        {
        }

        public void UpdateUsedFlowCells()
        {
        }

        public void DisposeCycleInLigandTableLogicProvider()
        {
        }

        public void TriggerHasErrorUpdate()
        {
        }

        public object Clone()
        {
            // Copies the step model against the method's assay steps. The object initializer then
            // sets the copied texts through the setters, which write them into the copied model
            // again.
            var commands = Model.Clone(_method.AssaySteps);
            return new SetTemperaturesViewModel(IsGxPMode, IsGxPPublished, commands, _method, _configuration, _methodBuilderMethod)
            {
                AnalysisTemperature = _analysisTemperature,
                SampleCompartmentTemperature = _sampleCompartmentTemperature
            };
        }
    }
}
