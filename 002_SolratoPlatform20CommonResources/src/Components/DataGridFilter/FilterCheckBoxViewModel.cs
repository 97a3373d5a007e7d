/*
 * Keeps a one- or two-level list of search criteria in step with a checkbox tree shown to the
 * user, and records whether the selection narrows the data. OpenFilterCommand builds a new tree
 * from Criteria, so the user edits a separate copy. ApplyFilterCommand writes that copy back and
 * raises OnFilterApplied. The same Criteria list can also be saved to and restored from XML, reset
 * to all-selected, or summarized as text. IsFilterApplied is the shared flag: it gates XML output
 * and the description, and it is recomputed by apply, reset and read.
 */
using Solrato.Platform20.Common.Commands;
using Solrato.Platform20.Common.PropertyChangedSupport;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

namespace Solrato.Platform20.Common.Resources.Components.DataGridFilter
{
    public class FilterCheckBoxViewModel : PropertyChangedNotifier, IFilterContext
    {
        private bool _isFilterApplied;
        public bool IsFilterApplied
        {
            get
            {
                return _isFilterApplied;
            }
            set
            {
                if (_isFilterApplied != value)
                {
                    _isFilterApplied = value;
                    RaisePropertyChanged(() => IsFilterApplied);
                }
            }
        }


        /// <summary>
        /// The checkbox tree under edit; it stays null until OpenFilter runs.
        /// </summary>
        private HierarchicalFilterCheckBoxViewModel _filterData;
        public HierarchicalFilterCheckBoxViewModel FilterData
        {
            get
            {
                return _filterData;
            }
            set
            {
                if (_filterData != value)
                {
                    _filterData = value;
                    RaisePropertyChanged(() => FilterData);
                }
            }
        }

        public delegate void FilterEventHandler(object sender, EventArgs e);
        public event FilterEventHandler OnFilterApplied;

        public List<ISearchCriteria> Criteria { get; set; }

        public bool IncludeSubLevels { get; set; }

        public DelegateCommand OpenFilterCommand { get; }

        public DelegateCommand ApplyFilterCommand { get; }

        public FilterCheckBoxViewModel(List<ISearchCriteria> criteria, bool includeSubLevels)
        {
            OpenFilterCommand = new DelegateCommand(OpenFilter);
            ApplyFilterCommand = new DelegateCommand(ApplyFilter);

            Criteria = criteria;
            IncludeSubLevels = includeSubLevels;

            // Starts as applied if any top-level or child criterion is already deselected,
            // whatever IncludeSubLevels is.
            IsFilterApplied = IsAnyDeSelected();
        }

        private void OpenFilter()
        {
            FilterData = CreateCheckboxFilter(Criteria, IncludeSubLevels);
        }

        /// <summary>
        /// Reads FilterData, so OpenFilter must have run first. The filter counts as applied
        /// whenever the root "All" node is not fully true, which covers both false and null.
        /// </summary>
        private void ApplyFilter()
        {
            IsFilterApplied = FilterData.Selected != true;
            CopyToSearchCriteria(FilterData.ChildrenList, Criteria, false);
            // The event is raised with null arguments, so handlers must not read e.
            if (OnFilterApplied != null) OnFilterApplied(this, null);
        }

        public void ResetFilter()
        {
            foreach (var criteria in Criteria)
            {
                // all structures must be select when reseting
                foreach (var subCriteria in criteria.ChildrenList)
                {
                    subCriteria.IsSelected = true;
                }
                criteria.IsSelected = true;
            }
            IsFilterApplied = false;
        }

        /// <summary>
        /// Returns at the first deselected item, checking each parent before its children.
        /// </summary>
        private bool IsAnyDeSelected()
        {
            foreach (var item in Criteria)
            {
                if (item.IsSelected == false)
                {
                    return true;
                }
                foreach (var subItem in item.ChildrenList)
                {
                    if (subItem.IsSelected == false)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Matches tree nodes to criteria by Value against Id. Nodes with no matching criterion are
        /// skipped. A null (indeterminate) Selected state is stored as false.
        /// </summary>
        static void CopyToSearchCriteria(ObservableCollection<HierarchicalFilterCheckBoxViewModel> source, List<ISearchCriteria> target, bool excludeSubLevel)
        {
            foreach (var child in source)
            {
                var criteria = target.FirstOrDefault(item => item.Id == child.Value);
                if (criteria != null)
                {
                    criteria.IsSelected = child.Selected ?? false;

                    if (!excludeSubLevel)
                    {
                        foreach (var subChild in child.ChildrenList)
                        {
                            var subCriteria = criteria.ChildrenList.FirstOrDefault(item => item.Id == subChild.Value);

                            if (subCriteria != null)
                            {
                                subCriteria.IsSelected = subChild.Selected ?? false;
                            }
                        }
                    }

                }
            }
        }

        static HierarchicalFilterCheckBoxViewModel CreateCheckboxFilter(List<ISearchCriteria> source, bool includceSubLevel)
        {
            // Builds a root "All" node with one node per criterion. A criterion gets nested child
            // nodes only when it has children and sub-levels are included; otherwise it becomes a
            // leaf carrying its own IsSelected and RequireServiceMode.
            return new HierarchicalFilterCheckBoxViewModel("All", "All", new ObservableCollection<HierarchicalFilterCheckBoxViewModel>(
                from item in source
                select item.ChildrenList.Count > 0 & includceSubLevel ? new HierarchicalFilterCheckBoxViewModel(item.Id, item.Title,
                    new ObservableCollection<HierarchicalFilterCheckBoxViewModel>(from subItem in item.ChildrenList
                                                                                      select new HierarchicalFilterCheckBoxViewModel(subItem.Id, subItem.Title, subItem.IsSelected, subItem.RequireServiceMode)))
                                                                                      : new HierarchicalFilterCheckBoxViewModel(item.Id, item.Title, item.IsSelected, item.RequireServiceMode)));

        }

        /// <summary>
        /// Writes nothing while every criterion is selected, so an unfiltered state leaves no
        /// element in the XML.
        /// </summary>
        public void AddXmlElement(XElement target, string title)
        {
            if (IsFilterApplied)
            {
                AddXmlElement(target, title, Criteria, IncludeSubLevels);
            }
        }

        /// <summary>
        /// Produces an element named title containing one Option per criterion, e.g. &lt;Option
        /// Value="a"&gt;true&lt;/Option&gt;. With sub-levels, a parent Option holds nested child
        /// Options instead of its own flag.
        /// </summary>
        public static void AddXmlElement(XElement target, string title, List<ISearchCriteria> data, bool includeSubLevels)
        {
            target.Add(new XElement(title, data.Select(item =>
            {
                if (item.ChildrenList.Count != 0)
                {
                    if (includeSubLevels)
                    {
                        return new XElement("Option",
                                item.ChildrenList.Select(subItem => new XElement("Option", subItem.IsSelected, new XAttribute("Value", subItem.Id))),
                                new XAttribute("Value", item.Id));
                    }
                }
                return new XElement("Option", item.IsSelected, new XAttribute("Value", item.Id));
            })));
        }

        /// <summary>
        /// Expects source to be the element holding the Option children; options are looked up by
        /// their Value attribute. Convert.ToBoolean throws a FormatException when an option's text
        /// is not a boolean.
        /// </summary>
        public void ReadFromXml(XElement source)
        {
            var hasSelected = false;
            foreach (var criteria in Criteria)
            {
                var option = source.Elements().FirstOrDefault(item => item.Attribute("Value")?.Value == criteria.Id);

                if (option != null)
                {
                    // On this path the parent's flag comes from the XML. On the other path only
                    // the children are set, and the parent's IsSelected keeps its previous value.
                    if (criteria.ChildrenList.Count == 0 | !IncludeSubLevels)
                    {
                        criteria.IsSelected = Convert.ToBoolean(option.Value, CultureInfo.InvariantCulture);
                        hasSelected = hasSelected || criteria.IsSelected;
                    }
                    else
                    {
                        foreach (var subCriteria in criteria.ChildrenList)
                        {
                            var subOption = option.Elements().FirstOrDefault(item => item.Attribute("Value")?.Value == subCriteria.Id);
                            if (subOption != null)
                            {
                                subCriteria.IsSelected = Convert.ToBoolean(subOption.Value, CultureInfo.InvariantCulture);
                                hasSelected = hasSelected || subCriteria.IsSelected;
                            }
                            else
                            {
                                subCriteria.IsSelected = false;
                            }
                        }
                    }
                }
                else
                {
                    // A criterion missing from the XML is treated as deselected, together with all
                    // its children.
                    criteria.IsSelected = false;
                    foreach (var subCriteria in criteria.ChildrenList)
                    {
                        subCriteria.IsSelected = false;
                    }
                }
            }

            // if no filter was selected, apply all, otherwise IsFilterApplied is true
            if (!hasSelected)
            {
                ResetFilter();
            }
            else
            {
                // Marked as applied whenever at least one item is selected, even when the XML
                // selects every item.
                IsFilterApplied = true;
            }
        }

        public string GetFilterDescription()
        {
            var filterDescription = string.Empty;
            if (IsFilterApplied)
            {
                var targetCriteria = new List<ISearchCriteria>();
                foreach (var criteria in Criteria)
                {
                    // Flattens to the items the user actually sees: the children when sub-levels
                    // are shown, otherwise the criterion itself.
                    if (IncludeSubLevels && criteria.ChildrenList.Count > 0)
                    {
                        foreach (var subCriteria in criteria.ChildrenList)
                        {
                            targetCriteria.Add(subCriteria);
                        }
                    }
                    else
                    {
                        targetCriteria.Add(criteria);
                    }
                }

                // Integer division decides the wording. With 10 items and 3 selected, 3 < 5, so
                // the selected titles are listed. With 5 items and 2 selected, 2 < 2 is false, so
                // the text reads "All except" followed by the three unselected titles.
                if (targetCriteria.Count(criteria => criteria.IsSelected) < targetCriteria.Count / 2)
                {
                    foreach (var item in targetCriteria.Where(criteria => criteria.IsSelected))
                    {
                        filterDescription += ", " + item.Title;
                    }
                    if (filterDescription.StartsWith(", ", StringComparison.Ordinal))
                    {
                        // Removes the leading ", " added before the first title.
                        filterDescription = filterDescription.Substring(2, filterDescription.Length - 2);
                    }
                }
                else
                {
                    filterDescription = "All except ";
                    var separator = string.Empty;
                    foreach (var item in targetCriteria.Where(criteria => !criteria.IsSelected))
                    {
                        filterDescription += separator + item.Title;
                        separator = ", ";
                    }
                }
            }
            else
            {
                filterDescription = "All";
            }
            return filterDescription;
        }

    }

}
