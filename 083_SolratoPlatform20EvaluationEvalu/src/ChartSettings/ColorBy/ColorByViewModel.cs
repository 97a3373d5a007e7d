/*
 * Builds a chart's color-by options from general, inject and user-defined variables and keeps the
 * selected one in sync with the settings model by display name. It also answers curve color
 * requests. Construction goes through Create, which runs Initialize; the choices must exist before
 * the color table, because the table is seeded from SelectedColorByChoice. Update and
 * UpdateFromModel rebuild or reselect after the curves or the model change. Each selection change
 * points the shared CurveColorMap at the new choice's keys and colors and notifies an optional
 * settings callback.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Common.Resources.Styles.BrushesAndCommon;
using Solrato.Platform20.Common.Services;
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.EvalItemSettingsPanel;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationManagement.SensorgramChart.ViewModels;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.ChartSettings.ColorBy
{
    public class ColorByViewModel : ExpandableSettingItemViewModelBase, ICurveColorProvider
    {
        /// <summary>
        /// CreateAvailableChoices replaces this whole list, and only when the newly built set
        /// differs from the current one.
        /// </summary>
        public List<ColorByChoiceViewModel> ColorByChoices { get; private set; }
        /// <summary>
        /// Fallback color source for when the selected choice's own map gives ChartColor.Unset; its
        /// key generator is switched on each selection.
        /// </summary>
        private CurveColorMap _colorTable;

        private readonly ChartSettingsModel _model;
        /// <summary>
        /// Holds at most one callback; AddSelectedColorByCallback overwrites any earlier one.
        /// </summary>
        private ISensorgramSettingsChangedCallback _selectedColorByCallback;

        /// <summary>
        /// Each builder and update method queries this afresh, so every rebuild sees the current
        /// curve set.
        /// </summary>
        protected IColorByAllCurvesProvider AllCurvesProvider { get; }

        /// <summary>
        /// Lock state is read live from the feature object on each access.
        /// </summary>
        public bool IsLocked => _gxPFeature.IsLocked;
        public bool IsLockable => _gxPFeature.IsLockable;

        /// <summary>
        /// Cached selection; it stays null until the getter first resolves it or a value is
        /// assigned.
        /// </summary>
        private ColorByChoiceViewModel _selectedColorByChoice;
        private readonly IGxPFeature _gxPFeature;

        public virtual ColorByChoiceViewModel SelectedColorByChoice
        {
            get
            {
                if (_selectedColorByChoice != null)
                {
                    return _selectedColorByChoice;
                }

                // The first read resolves the model's stored name by exact match and falls back to
                // the first choice when the name is missing or unknown. The result is cached, so
                // later model changes take effect only through UpdateFromModel or Update.
                var foundChoice =
                    ColorByChoices.FirstOrDefault(c =>
                        c.DisplayName.Equals(_model.SelectedColorByName));
                _selectedColorByChoice = foundChoice ?? ColorByChoices.FirstOrDefault();

                return _selectedColorByChoice;
            }
            set => AssignSelectedColorByChoice(value);
        }

        protected virtual void AssignSelectedColorByChoice(ColorByChoiceViewModel value)
        {
            if (value == null)
            {
                return;
            }

            BusyMouseCursor.Show();
            // Compares the wrapped ColorByChoice objects rather than view model instances.
            // Assigning an equivalent rebuilt choice still updates the model and color table but
            // does not fire the callback.
            var colorByChoiceChanged = !_selectedColorByChoice.ColorByChoice.Equals(value.ColorByChoice);

            _selectedColorByChoice = value;
            // Storing the display name lets the selection be found again by name after the choices
            // are rebuilt.
            _model.SelectedColorByName = _selectedColorByChoice.DisplayName;

            // The key generator reads the field when it is called, so the table keeps following
            // the selection; the color map is taken from the new choice right away.
            _colorTable.SetColorKeyGenerator(c => _selectedColorByChoice.ValueFor(c), _selectedColorByChoice.ColorMap);

            if (colorByChoiceChanged)
            {
                _selectedColorByCallback?.ColorByChanged();
            }

            RaisePropertyChanged(() => SelectedColorByChoice);
        }

        protected void SetSelectedColorByChoiceWithoutUpdate(ColorByChoiceViewModel value)
        {
            SelectedColorByChoice = value;
        }

        public static ColorByViewModel Create(ChartSettingsModel model, IColorByAllCurvesProvider allCurvesProvider, IGxPFeature gxPFeature)
        {
            // Initialize runs only after construction completes, so an overriding AddSources sees
            // a fully constructed derived instance.
            var settings = new ColorByViewModel(model, allCurvesProvider, gxPFeature);
            settings.Initialize();
            return settings;
        }

        protected ColorByViewModel(ChartSettingsModel model, IColorByAllCurvesProvider allCurvesProvider, IGxPFeature gxPFeature)
            : base("Color by")
        {
            _model = model ?? throw new ArgumentNullException(nameof(model));
            _gxPFeature = gxPFeature;
            AllCurvesProvider = allCurvesProvider;
        }

        protected void Initialize()
        {
            CreateAvailableChoices();
            CreateColorTable();
        }

        private void CreateColorTable()
        {
            // The key generator goes through the SelectedColorByChoice property, so building the
            // table also resolves the selection if nothing was selected yet.
            _colorTable = new CurveColorMap(c => SelectedColorByChoice.ValueFor(c), GetSelectedColorMap());
        }

        public void AddSelectedColorByCallback(ISensorgramSettingsChangedCallback callback)
        {
            _selectedColorByCallback = callback;
        }

        private Dictionary<string, ChartColor> GetSelectedColorMap()
        {
            return SelectedColorByChoice.ColorMap;
        }

        public void UpdateFromModel()
        {
            var selectedName = _model.SelectedColorByName;
            // Names match by substring here, unlike the exact match in the getter. A stored name
            // picks the first choice whose display name contains it; an empty or unmatched name
            // selects the first choice.
            if (string.IsNullOrEmpty(selectedName) || !ColorByChoicesContains(selectedName))
            {
                SelectedColorByChoice = ColorByChoices.FirstOrDefault();
                return;
            }

            SelectedColorByChoice = ColorByChoices.FirstOrDefault(c => c.DisplayName.Contains(selectedName));
        }

        public void Update()
        {
            Update("");
        }

        public void Update(string selectedName)
        {
            var curves = AllCurvesProvider.CreateAllColorByCurvesList();
            // When the rebuilt choices equal the current ones, the method stops here, keeps the
            // current selection and ignores selectedName.
            var hasChoicesChanged = CreateAvailableChoices();

            if (!hasChoicesChanged)
            {
                return;
            }

            // An empty or unknown requested name falls back to the name stored in the model.
            if (string.IsNullOrEmpty(selectedName) || !ColorByChoicesContains(selectedName))
            {
                selectedName = _model.SelectedColorByName;
            }

            // With no curves, only the color table is rebuilt, seeded from whatever selection the
            // getter resolves. No assignment runs, so the model and the callback are left as they
            // were.
            if (curves == null || curves.Count == 0)
            {
                CreateColorTable();
                return;
            }

            if (string.IsNullOrEmpty(selectedName) || !ColorByChoicesContains(selectedName))
            {
                SelectedColorByChoice = ColorByChoices.FirstOrDefault();
                return;
            }

            SelectedColorByChoice = ColorByChoices.FirstOrDefault(c => c.DisplayName.Contains(selectedName));

        }

        private bool ColorByChoicesContains(string selectedName)
        {
            return ColorByChoices.Any(c => c.DisplayName.Contains(selectedName));
        }
        private bool CreateAvailableChoices()
        {
            var curves = AllCurvesProvider.CreateAllColorByCurvesList();
            var newColorByChoices = AddSources();

            // Choices count as unchanged when both lists have the same length and every current
            // choice equals some new one under ColorByChoice equality; order is ignored. The first
            // call always replaces, because ColorByChoices starts as null.
            if (ColorByChoices != null && newColorByChoices != null
                                       && ColorByChoices.Count == newColorByChoices.Count
                                       && ColorByChoices.All(c => newColorByChoices.Any(cb => cb.Equals(c))))
            {
                return false;
            }

            ColorByChoices = newColorByChoices;

            // Change notification is raised only when the curve list is non-null, though the list
            // is replaced either way.
            if (curves != null)
            {
                RaisePropertyChanged(() => ColorByChoices);
            }

            return true;
        }

        protected virtual List<ColorByChoiceViewModel> AddSources()
        {
            var colorBys = new List<ColorByGroup>();

            AddGeneralSources(colorBys);
            AddInjectSources(colorBys);
            AddUserDefinedVariableSources(colorBys);

            var allCurves = AllCurvesProvider.CreateAllColorByCurvesList();
            var sourceList = new List<ColorByChoiceViewModel>();

            foreach (var colorByGroup in colorBys)
            {
                // Groups are handled in the order General, Inject, User defined, which sets the
                // order of the result. Each group receives the choices collected so far, and only
                // options that tell curves apart by value are kept.
                sourceList.AddRange(colorByGroup.CreateColorByToAdd(sourceList).Where(c => c.IsVisible(allCurves)));
            }

            if (!sourceList.Any())
            {
                // When no option varies across the curves, a cycle-id choice is added without the
                // visibility filter, so that option is still offered.
                sourceList.AddRange(new GeneralColorByChoice(GeneralVariableType.CycleId).CreateColorByToAdd(sourceList));
            }

            return sourceList;
        }

        public ChartColor GetColorForCurve(ICurveModel curve)
        {
            // The choice's own map decides first; only ChartColor.Unset falls through to the
            // shared table, which looks the color up by the curve's key.
            var color = SelectedColorByChoice.ColorFor(curve);
            if (color == ChartColor.Unset)
            {
                return _colorTable.FindColor(curve);
            }

            return color;
        }

        public ChartColor GetColorForKey(string key)
        {
            var color = SelectedColorByChoice.ColorFor(key);
            if (color == ChartColor.Unset)
            {
                return _colorTable.FindColor(key);
            }

            return color;
        }

        public ChartColor GetColorForAllCurvesOrBlackNoMatch(IEnumerable<ICurveModel> curves)
        {
            // Only curves whose markers are included count. Included curves colored red and red
            // give red; red and blue give black; no included curves give black.
            var matchingColors = curves.Where(c => c.Markers.Included)
                .Select(GetColorForCurve).Distinct().ToList();
            if (!matchingColors.Any() || matchingColors.Count > 1)
            {
                return ChartColor.Black;
            }

            return matchingColors.First();
        }

        private static void AddGeneralSources(ICollection<ColorByGroup> plotColorByGroups)
        {
            // Fixed group built on every rebuild; AddSources still drops any entry whose value
            // does not vary across the curves.
            var generalGroup = new ColorByGroup("General")
            {
                Items =
                {
                    new GeneralColorByChoice(GeneralVariableType.CycleId),
                    new GeneralColorByChoice(GeneralVariableType.Channel),
                    new GeneralColorByChoice(GeneralVariableType.RunNumber),
                    new GeneralColorByChoice(GeneralVariableType.CurveId),
                    new GeneralColorByChoice(GeneralVariableType.Type),
                    new GeneralColorByChoice(GeneralVariableType.FlowCell),
                    new GeneralColorByChoice(GeneralVariableType.AnalysisStepPurpose),
                    new GeneralColorByChoice(GeneralVariableType.AnalysisStepName),
                    new GeneralColorByChoice(GeneralVariableType.Temperature),
                    new GeneralColorByChoice(GeneralVariableType.Markers),
                    new GeneralColorByChoice(GeneralVariableType.ImmobilizedLigand),
                    new GeneralColorByChoice(GeneralVariableType.ImmobilizedLigandLevel),
                    new GeneralColorByChoice(GeneralVariableType.ImmobilizedLigandMolecularWeight)
                }
            };
            plotColorByGroups.Add(generalGroup);
        }

        private void AddInjectSources(ICollection<ColorByGroup> plotColorByGroups)
        {
            var curves = AllCurvesProvider.CreateAllColorByCurvesList();
            // A null curve list adds no inject group, while an empty list adds an empty one.
            if (curves == null)
            {
                return;
            }

            var injectsGroup = new ColorByGroup("Inject variables");

            // Each distinct inject type and index across all curves adds the full set of 23 inject
            // variables. Two different inject entries therefore give 46 candidate choices before
            // filtering.
            foreach (var injectionType in curves.SelectMany(c => c.Injections.InjectTypeAndIndexModels).Distinct())
            {
                injectsGroup.Items.Add(new InjectColorByChoice(injectionType, InjectVariableType.SolutionA));
                injectsGroup.Items.Add(new InjectColorByChoice(injectionType, InjectVariableType.ConcentrationA));
                injectsGroup.Items.Add(new InjectColorByChoice(injectionType, InjectVariableType.MolecularWeightA));
                injectsGroup.Items.Add(new InjectColorByChoice(injectionType, InjectVariableType.ContactTimeA));
                injectsGroup.Items.Add(new InjectColorByChoice(injectionType, InjectVariableType.Solution));
                injectsGroup.Items.Add(new InjectColorByChoice(injectionType, InjectVariableType.SolutionB));
                injectsGroup.Items.Add(new InjectColorByChoice(injectionType, InjectVariableType.Concentration));
                injectsGroup.Items.Add(new InjectColorByChoice(injectionType, InjectVariableType.ConcentrationB));
                injectsGroup.Items.Add(new InjectColorByChoice(injectionType, InjectVariableType.InjectionType));
                injectsGroup.Items.Add(new InjectColorByChoice(injectionType, InjectVariableType.ControlType));
                injectsGroup.Items.Add(new InjectColorByChoice(injectionType, InjectVariableType.ControlTypeA));
                injectsGroup.Items.Add(new InjectColorByChoice(injectionType, InjectVariableType.ControlTypeB));
                injectsGroup.Items.Add(new InjectColorByChoice(injectionType, InjectVariableType.MolecularWeight));
                injectsGroup.Items.Add(new InjectColorByChoice(injectionType, InjectVariableType.MolecularWeightB));
                injectsGroup.Items.Add(new InjectColorByChoice(injectionType, InjectVariableType.ContactTime));
                injectsGroup.Items.Add(new InjectColorByChoice(injectionType, InjectVariableType.ContactTimeB));
                injectsGroup.Items.Add(new InjectColorByChoice(injectionType, InjectVariableType.DissociationTime));
                injectsGroup.Items.Add(new InjectColorByChoice(injectionType, InjectVariableType.PreAnalyteSolution));
                injectsGroup.Items.Add(
                    new InjectColorByChoice(injectionType, InjectVariableType.PreAnalyteContactTime));
                injectsGroup.Items.Add(new InjectColorByChoice(injectionType, InjectVariableType.FlowRate));
                injectsGroup.Items.Add(new InjectColorByChoice(injectionType, InjectVariableType.MixSolution));
                injectsGroup.Items.Add(new InjectColorByChoice(injectionType, InjectVariableType.MixRatio));
                injectsGroup.Items.Add(new InjectColorByChoice(injectionType, InjectVariableType.Dilution));
            }

            plotColorByGroups.Add(injectsGroup);
        }

        private static IEnumerable<UserDefinedVariableModel> UserDefinedVariables(IEnumerable<ICurveModel> allCurves)
        {
            // UserDefinedVariableTypeComparer removes duplicates, so a variable carried by many
            // curves yields one choice per match under that comparer.
            return allCurves
                .SelectMany(c => c.Injections.AllUserDefinedVariableModels())
                .Distinct(new UserDefinedVariableTypeComparer());
        }

        private void AddUserDefinedVariableSources(List<ColorByGroup> plotColorByGroups)
        {
            var curves = AllCurvesProvider.CreateAllColorByCurvesList();
            if (curves == null)
            {
                return;
            }

            var variables = UserDefinedVariables(curves).ToList();
            // The group is left out when no curve carries user-defined variables, unlike the
            // inject group, which is added even when empty.
            if (!variables.Any())
            {
                return;
            }

            var userDefinedGroup = new ColorByGroup("User defined");
            foreach (var variable in variables)
            {
                userDefinedGroup.Items.Add(new UserDefinedColorByChoice(variable));
            }
            plotColorByGroups.Add(userDefinedGroup);
        }

    }
}
