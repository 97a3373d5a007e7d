/*
 * Wraps one artifact-with-signatures model as a selectable row that shows its type, name and last
 * modifier. Selection state lives with the caller: the caller's predicate reports whether the row
 * is selected, and the caller's action records a new selection, so many rows can share one
 * selection.
 */
using Solrato.Platform20.Common.GxP.Models.ArtifactSignatures.SignatureModels;
using Solrato.Platform20.Common.PropertyChangedSupport;
using System;
using System.Linq.Expressions;

namespace Solrato.Platform20.Common.GxP.ViewModels.ArtifactSignatures.Signing
{
    public class ArtifactSelectionViewModel : PropertyChangedNotifier
    {
        private readonly ArtifactWithSignaturesModel _model;
        private readonly Action<ArtifactWithSignaturesModel> _selectAction;
        private readonly Func<ArtifactWithSignaturesModel, bool> _isSelectedFunc;

        public string ArtifactType => _model.ArtifactTypeDisplayName;

        public string Name => _model.Name;

        public string UserName => UserDisplayName();

        public string UserId => UserDisplayId();

        /// <summary>
        /// Joins the name and the bracketed id with a space, so the name "Lab User" and the
        /// identity "lu1" give "Lab User (lu1)".
        /// </summary>
        public string UserNameAndId => UserDisplayName() + " " + UserDisplayId();

        private string UserDisplayName()
        {
            return _model.Artifact.ModifiedByUserName;
        }

        private string UserDisplayId()
        {
            return "(" + _model.Artifact.ModifiedByUserIdentityName + ")"; 
        }

        public bool IsSelected
        {
            get => _isSelectedFunc(_model);
            // Setting false deselects nothing, because the getter still asks the predicate. The
            // change notification makes the view re-read whatever the owner now reports.
            set
            {
                if(value)
                    _selectAction(_model);
                RaisePropertyChanged(() => IsSelected);
            }
        }

        public ArtifactSelectionViewModel(ArtifactWithSignaturesModel model, Action<ArtifactWithSignaturesModel> selectAction, Func<ArtifactWithSignaturesModel, bool> isSelectedFunc)
        {
            _model = model;
            _selectAction = selectAction;
            _isSelectedFunc = isSelectedFunc;
        }
    }
}
