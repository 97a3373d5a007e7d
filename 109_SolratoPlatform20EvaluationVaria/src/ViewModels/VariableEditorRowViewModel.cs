/*
 * Represents one editor row as a wrapper around a curve-editing model. InjectionModels and RunId
 * are read through Model on every access, so replacing Model changes them, but the setter raises
 * no change notification.
 */
#nullable enable
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels.VariableEdit;

namespace Solrato.Platform20.Evaluation.VariableEditor.ViewModels
{
    using System;
    using System.Collections.Generic;
    using Solrato.Platform20.Evaluation.VariableEditor.Models;

    public class VariableEditorRowViewModel : PropertyChangedNotifier
    {
        public EditCurvesModel Model { get; set; }

        public IList<IInjectionModel> InjectionModels => Model.InjectionModels;

        public Guid RunId => Model.RunId;

        public VariableEditorRowViewModel(EditCurvesModel model)
        {
            Model = model;
        }
    }
}
