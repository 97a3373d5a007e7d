/*
 * Data models for the predefined method editor. PredefinedMethodFolder forms a tree of named
 * folders holding PredefinedMethod entries. PredefinedMethod pairs a name and description with a
 * template model and report point definitions, which are either supplied up front or built on
 * first access through an IEvaluationTemplateModelFactory. FlattendTreeItem wraps one method and
 * its path for a flat list, and keeps observable lists of the method's item names and of the items
 * that match a compared item.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using Solrato.Platform20.Evaluation.EvaluationManagement.Item;
using Solrato.Platform20.Evaluation.EvaluationManagement.PredefinedEvaluationMethod;
using Solrato.Platform20.Evaluation.EvaluationManagement.ReportPointDefinition;
using Solrato.Platform20.Evaluation.EvaluationWorkspace.Models.Template;
using Solrato.Platform20.Evaluation.Workflow.PredefinedMethodEditor.DataService;

namespace Solrato.Platform20.Evaluation.Workflow.PredefinedMethodEditor.Models.DataModels
{
    public class FlattendTreeItem
    {
        public PredefinedMethod PredefinedMethod { get; }

        /// <summary>
        /// These properties delegate to PredefinedMethod, so reading EvaluationTemplateModel on a
        /// lazily parsed method triggers its conversion.
        /// </summary>
        public string DisplayName => PredefinedMethod.Name;

        public string Path { get; }

        /// <summary>
        /// Each backslash starts an indented new line: "A\B" becomes "A", newline, tab, "B".
        /// </summary>
        public string DisplayPath => Path.Replace(@"\", "\n\t");

        public EvaluationTemplateModel EvaluationTemplateModel => PredefinedMethod.EvaluationTemplateModel;

        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly",
            Justification = "Binding to view.")] public ObservableCollection<string> EqualItems { get; set; }

        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly",
            Justification = "Binding to view.")] public ObservableCollection<string> EvaluationItemNames { get; set; }

        /// <summary>
        /// Rebuilds the name list from the current template items in their order; it needs a
        /// non-null template model with a non-null item list.
        /// </summary>
        public void CleanUpdateName()
        {
            EvaluationItemNames.Clear();
            foreach (var item in EvaluationTemplateModel.EvaluationItems)
            {
                EvaluationItemNames.Add(item.Name);
            }
        }

        public FlattendTreeItem(PredefinedMethod predefinedMethod, string path)
        {
            PredefinedMethod = predefinedMethod;
            Path = path;
            EqualItems = new ObservableCollection<string>();
            EvaluationItemNames = new ObservableCollection<string>();
            // Because the constructor fills the names, creating an item forces a lazily parsed
            // method to convert at this point.
            CleanUpdateName();
        }

        /// <summary>
        /// Matches by exact, case-sensitive name. With isRename, every name match is added without
        /// comparing content; otherwise a match is added only when the comparer reports IsEqual.
        /// EqualItems is not cleared here, so repeated calls add to earlier results.
        /// </summary>
        public void CompareItem(EvaluationItemBaseTemplateModel evaluationItem, bool isRename)
        {
            foreach (var item in EvaluationTemplateModel.EvaluationItems)
            {
                if (item.Name.Equals(evaluationItem.Name))
                {
                    if (!isRename)
                    {
                        if (EqualityComparer.EvaluationItemComparer.CompareEvaluationItems(item, evaluationItem).IsEqual)
                        {
                            EqualItems.Add(item.Name);
                        }
                    }
                    else
                    {
                        EqualItems.Add(item.Name);
                    }
                }
            }
        }
    }

    public class PredefinedMethod
    {
        private readonly PredefinedEvaluationMethodFile _predefinedEvaluationMethodFile;
        private readonly IEvaluationTemplateModelFactory _evaluationTemplateModelFactory;
        /// <summary>
        /// Cache of the converted model pair; it stays null until first access on the lazy path.
        /// </summary>
        private EvaluationTemplateModelAndReportPoints _evaluationTemplateModelAndReportPoints;

        public string Name { get; }

        public string Description { get; }

        public EvaluationTemplateModel EvaluationTemplateModel => EvaluationTemplateModelAndReportPoints.EvaluationTemplateModel;

        public ReportPointDefinitionsModel ReportPointDefinitionsModel =>
            EvaluationTemplateModelAndReportPoints.ReportPointDefinitionsModel;

        private EvaluationTemplateModelAndReportPoints EvaluationTemplateModelAndReportPoints
        {
            // On first access the factory converts the stored file and the result is cached. The
            // eager constructor sets the cache directly, so the factory is never consulted on that
            // path.
            get => _evaluationTemplateModelAndReportPoints ?? (_evaluationTemplateModelAndReportPoints =
                _evaluationTemplateModelFactory.CreateEvaluationTemplateModel(_predefinedEvaluationMethodFile));
            set => _evaluationTemplateModelAndReportPoints = value;
        }

        public static PredefinedMethod CreatePredefinedMethod(string name, string description,
            EvaluationTemplateModelAndReportPoints evaluationTemplateModelAndReportPoints)
        {
            return new PredefinedMethod(name, description, evaluationTemplateModelAndReportPoints);
        }

        public static PredefinedMethod CreatePredefinedMethodLazyParse(string name, string description,
            PredefinedEvaluationMethodFile predefinedEvaluationMethodFile,
            IEvaluationTemplateModelFactory evaluationTemplateModelFactory)
        {
            return new PredefinedMethod(name, description, predefinedEvaluationMethodFile,
                evaluationTemplateModelFactory);
        }

        /// <summary>
        /// Eager path: no file and no factory are kept, only the already converted pair.
        /// </summary>
        private PredefinedMethod(string name, string description, EvaluationTemplateModelAndReportPoints evaluationTemplateModelAndReportPoints)
        {
            Name = name;
            Description = description;
            EvaluationTemplateModelAndReportPoints = evaluationTemplateModelAndReportPoints;
        }

        /// <summary>
        /// Lazy path: keeps the read file and the factory and leaves the cache empty until first
        /// access.
        /// </summary>
        private PredefinedMethod(string name, string description, PredefinedEvaluationMethodFile predefinedEvaluationMethodFile,
            IEvaluationTemplateModelFactory evaluationTemplateModelFactory)
        {
            _predefinedEvaluationMethodFile = predefinedEvaluationMethodFile;
            _evaluationTemplateModelFactory = evaluationTemplateModelFactory;
            Name = name;
            Description = description;
        }
    }

    public class PredefinedMethodFolder
    {
        public string DisplayName { get; }

        /// <summary>
        /// Used by the saver as the folder name on disk; DisplayName is kept separately.
        /// </summary>
        internal string Name { get; }

        public IReadOnlyList<PredefinedMethodFolder> Subfolders { get; private set; }

        public IReadOnlyList<PredefinedMethod> Methods { get; private set; }


        public PredefinedMethodFolder(string displayName, string name)
        {
            DisplayName = displayName;
            Name = name;
            Subfolders = new List<PredefinedMethodFolder>();
            Methods = new List<PredefinedMethod>();
        }

        /// <summary>
        /// Builds a new read-only list on each add instead of changing the old one, so a list
        /// obtained earlier keeps its contents; each add copies the whole list.
        /// </summary>
        public void AddSubfolder(PredefinedMethodFolder subfolder)
        {
            Subfolders = Subfolders.Concat(new List<PredefinedMethodFolder> {subfolder}).ToList().AsReadOnly();
        }

        public void AddMethod(PredefinedMethod method)
        {
            Methods = Methods.Concat(new List<PredefinedMethod> {method}).ToList().AsReadOnly();
        }
    }
}
