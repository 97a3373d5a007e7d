/*
 * Drives the version history screen. It keeps the headings and artifact details, builds one
 * selection row per history version, and exposes the details-and-signatures of the row selected
 * most recently. Each row's action writes SelectedItem, which raises a change so the view swaps
 * the shown version. Rows don't clear each other, so SelectedItem follows the latest row set to
 * selected.
 */
using Solrato.Platform20.Common.PropertyChangedSupport;
using System.Collections.Generic;
using System.Linq;

namespace Solrato.Platform20.Common.GxP.ViewModels.VersionHistory
{
    public class VersionHistoryViewModel : PropertyChangedNotifier
    {
        private HistoryVersionDetailsAndSignaturesViewModel _selectedItem;

        public string Heading { get; }

        public string RevisionSelectionHeading { get; }

        public string ArtifactName { get; }

        public string ArtifactType { get; }

        public string HeadingWithArtifactName => Heading + " - " + ArtifactName;

        public List<DetailItem> ArtifactDetails { get; }

        public List<HistoryVersionSelectionViewModel> VersionSelectionItems { get; }

        public HistoryVersionDetailsAndSignaturesViewModel SelectedItem
        {
            get => _selectedItem;
            private set
            {
                _selectedItem = value;
                RaisePropertyChanged(() => SelectedItem);
            }
        }

        public VersionHistoryViewModel(string heading,
                                       string revisionSelectionHeading,
                                       string artifactName,
                                       string artifactType,
                                       List<DetailItem> artifactDetails,
                                       List<HistoryVersion> items)
        {
            Heading = heading;
            RevisionSelectionHeading = revisionSelectionHeading;
            ArtifactName = artifactName;
            ArtifactType = artifactType;
            ArtifactDetails = artifactDetails;
            // Each lambda captures its own item p, so selecting a row shows that row's version.
            VersionSelectionItems = items.Select(p => new HistoryVersionSelectionViewModel(p.Version, p.Status, () => SelectAction(p)))
                .ToList();

            // Selecting the last row runs SelectAction through the row's setter, so the screen
            // opens on the last version in the list. With no items, SelectedItem stays null.
            if(VersionSelectionItems.Any())
                VersionSelectionItems.Last().IsSelected = true;
           
        }

        private void SelectAction(HistoryVersion item) => SelectedItem = item.HistoryVersionDetailsAndSignatures;
    }
}
