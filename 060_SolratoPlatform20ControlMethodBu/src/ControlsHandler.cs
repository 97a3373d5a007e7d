/*
 * Keeps a cache, keyed by solution name, of the method's ControlTypeSolution entries so a
 * solution's control type can be read and changed. Each change that adds, removes or alters an
 * entry is written to Method.ControlTypeSolutions and reruns positioning through the positioning
 * handler. RefreshControls, also called by the constructor, rebuilds the cache from the method and
 * sets each entry's GxPLocked flag. The set of solutions in locked steps used by
 * IsSolutionInLockedStep is taken once in the constructor and is not updated later.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Common.Comparer;
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Common.MethodBuilderModel.Models.Commands;
using Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters;
using Solrato.Platform20.Control.Common;

namespace Solrato.Platform20.Control.MethodBuilderModel
{
    public sealed class ControlsHandler: IControlsHandler
    {
        /// <summary>
        /// Holds the same ControlTypeSolution instances as Method.ControlTypeSolutions, so changing
        /// an entry here changes the method's entry too.
        /// </summary>
        private Dictionary<string, ControlTypeSolution> CachedControlTypes { get; } = new Dictionary<string, ControlTypeSolution>();
        private readonly HashSet<string> _solutionInLockedAssayStep;

        public ControlsHandler(Method method, bool isPublishedMode, IPositioningHandler positioningHandler)
        {
            Method = method ?? throw new System.ArgumentNullException(nameof(method));
            IsPublishedMode = isPublishedMode;
            PositioningHandler = positioningHandler ?? throw new System.ArgumentNullException(nameof(positioningHandler));
            _solutionInLockedAssayStep = Method.GetAllSolutionsFromLockedAssaySteps().ToHashSet();

            RefreshControls();
        }

        private Method Method { get; }
        private bool IsPublishedMode { get; }
        public IPositioningHandler PositioningHandler { get; }

        public void ChangeControl(string? name, MethodRunInjectionControlType injectionControlType)
        {
            // Null, empty or whitespace-only names are ignored.
            if (string.IsNullOrWhiteSpace(name))
            {
                return;
            }

            // None means "not a control": the entry is removed instead of being stored with
            // that value.
            if (injectionControlType == MethodRunInjectionControlType.None)
            {
                // Setting None on a name that has no entry does nothing and runs no positioning.
                if (!CachedControlTypes.TryGetValue(name, out var controlTypeSolution))
                {
                    return;
                }

                CachedControlTypes.Remove(name);
                Method.ControlTypeSolutions.Remove(controlTypeSolution);

                PositioningHandler.RunPositioning();

                return;
            }

            if (CachedControlTypes.TryGetValue(name, out var onExistingControlTypeSolution))
            {
                var changed = onExistingControlTypeSolution.ControlType != injectionControlType;
                onExistingControlTypeSolution.ControlType = injectionControlType;
                // Positioning reruns only when the type really changes; setting the same type
                // again does nothing more.
                if (changed)
                {
                    PositioningHandler.RunPositioning();
                }
            }
            else
            {
                // The locked flag of a new entry comes from the method's current locked steps, not
                // from the set captured in the constructor.
                var newControlTypeSolution = new ControlTypeSolution(Method.GetAllSolutionsFromLockedAssaySteps().ToHashSet().Contains(name), name, injectionControlType);
                CachedControlTypes.Add(name, newControlTypeSolution);
                Method.ControlTypeSolutions.Add(newControlTypeSolution);
                PositioningHandler.RunPositioning();
            }
        }

        public MethodRunInjectionControlType ControlTypeFor(string? name)
        {
            // A null name, or one with no entry, reads as None.
            if (name != null && CachedControlTypes.TryGetValue(name, out var onExistingControlTypeSolution))
            {
                return onExistingControlTypeSolution.ControlType;
            }
            return MethodRunInjectionControlType.None;
        }

        public bool IsGxpPublishedMode()
        {
            return IsPublishedMode;
        }

        public void RefreshControls()
        {
            var controlTypesNotLocked = Method.GetAllSolutionsFromLockedAssaySteps().ToHashSet();
            CachedControlTypes.Clear();
            foreach (var element in Method.ControlTypeSolutions)
            {
                // GxPLocked is true exactly when the entry's solution is used in a locked assay
                // step.
                element.GxPLocked = controlTypesNotLocked.Contains(element.Solution);
                // The indexer assignment lets a later entry with the same solution name replace an
                // earlier one rather than throwing.
                CachedControlTypes[element.Solution] = element;
            }
        }

        public bool IsSolutionInLockedStep(string? solution)
        {
            return _solutionInLockedAssayStep != null && _solutionInLockedAssayStep.Contains(solution);
        }

    }
}
