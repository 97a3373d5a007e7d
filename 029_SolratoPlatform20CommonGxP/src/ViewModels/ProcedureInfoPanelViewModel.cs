/*
 * Holds a titled info panel made of an optional subtitle and a list of header and content items.
 * Each change to either one raises notifications for the changed data and for HasContent, which a
 * view can use to hide an empty panel.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Common.PropertyChangedSupport;

namespace Solrato.Platform20.Common.GxP.ViewModels
{
    public class ProcedureInfoPanelViewModel : PropertyChangedNotifier
    {
        public ProcedureInfoPanelViewModel(string title)
        {
            Title = title;
        }

        public string Title { get; }

        private string _subtitle;

        public string Subtitle
        {
            get => _subtitle;
            set
            {
                _subtitle = value;
                RaisePropertyChanged(() => (Subtitle));
                RaisePropertyChanged(() => (HasContent));
            }
        }

        private readonly List<ProcedureInfoViewModel> _infoPanelItemSettings = new List<ProcedureInfoViewModel>();

        /// <summary>
        /// A whitespace-only subtitle with no items gives false; a single item alone gives true.
        /// </summary>
        public bool HasContent => !string.IsNullOrWhiteSpace(Subtitle)
                                   || InfoItems.Any();

        /// <summary>
        /// Returns a new copy on each call, so a caller enumerating it is unaffected by a later
        /// AddInfo or Clear.
        /// </summary>
        public IEnumerable<ProcedureInfoViewModel> InfoItems => _infoPanelItemSettings.ToList();

        public void AddInfo(string header, string content)
        {
            _infoPanelItemSettings.Add(new ProcedureInfoViewModel(header, content));

            RaisePropertyChanged(() => (InfoItems));
            RaisePropertyChanged(() => (HasContent));
        }

        public void Clear()
        {
            _infoPanelItemSettings.Clear();
            // Going through the property raises the Subtitle and HasContent notifications by
            // itself.
            Subtitle = null;

            RaisePropertyChanged(() => (InfoItems));
            RaisePropertyChanged(() => (HasContent));
        }
    }
}
