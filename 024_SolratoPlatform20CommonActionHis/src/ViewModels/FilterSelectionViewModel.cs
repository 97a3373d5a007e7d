/*
 * Supplies the entries of a data grid filter, each implementing ISearchCriteria with an Id, a
 * display Title, a selection flag, a service-mode flag and a child list. Most entries hold their
 * own IsSelected flag and start with no children. CheckBoxSearchCriteria instead binds to a
 * BooleanFilterCriteria object read through an expression, and it can group children whose
 * selection it mirrors. Instruments are keyed by their numeric id, chips and identities by their
 * name, and the entry for missing values by the fixed text "N/A".
 */
using Solrato.Platform20.DAL.Entity.Models;
using Solrato.Platform20.Common.Resources.Components.DataGridFilter;
using System;
using System.Collections.Generic;
using System.Linq.Expressions;

namespace Solrato.Platform20.Common.ActionHistory.ViewModels
{
    public class InstrumentSelectionViewModel : ISearchCriteria
    {
        public int InstrumentId { get; private set; }
        public string Title { get; private set; }
        public string InstrumentType { get; private set; }
        public bool IsSelected { get; set; }

        public bool RequireServiceMode => false;

        /// <summary>
        /// The numeric id is turned into text with the current culture and serves as the filter
        /// key.
        /// </summary>
        public string Id => InstrumentId.ToString(System.Globalization.CultureInfo.CurrentCulture);

        public List<ISearchCriteria> ChildrenList { get; }

        public InstrumentSelectionViewModel(int instrumentId, string title, string type, bool isSelected)
        {
            InstrumentId = instrumentId;
            Title = title;
            InstrumentType = type;
            IsSelected = isSelected;
            ChildrenList = new List<ISearchCriteria>();
        }
    }

    public class CheckBoxSearchCriteria<T> : ISearchCriteria
    {
        /// <summary>
        /// The criteria object obtained by invoking the constructor's expression once; its Selected
        /// flag is the selection state when there are no children.
        /// </summary>
        private readonly DAL.Data.Service.Predicate.BooleanFilterCriteria<T> _searchCriteria;

        public string Id { get; }

        public string Title { get; }

        public bool RequireServiceMode { get; }

        public List<ISearchCriteria> ChildrenList { get; }

        public bool IsSelected
        {
            // With children, the entry counts as selected only when every child is. For example,
            // three children with one unchecked give false even if the entry's own flag is true.
            get => ChildrenList.Count == 0 
                ? _searchCriteria.Selected 
                : ChildrenList.TrueForAll(item => item.IsSelected);
            set
            {
                // Setting writes the own flag and pushes the same value to every child, so
                // checking a group checks all of its members.
                _searchCriteria.Selected = value;
                foreach (var item in ChildrenList)
                {
                    item.IsSelected = value;
                }
            }
        }

        public CheckBoxSearchCriteria(string title, Expression<Func<DAL.Data.Service.Predicate.BooleanFilterCriteria<T>>> propertyExpression, bool requireServiceMode)
        {
            // The expression body must be a member access such as () => filter.SomeCriteria; any
            // other shape makes this cast throw. The member name becomes the Id.
            var memberExpression = (MemberExpression)propertyExpression.Body;
            Title = title;
            Id = memberExpression.Member.Name;
            ChildrenList = new List<ISearchCriteria>();
            RequireServiceMode = requireServiceMode;
#pragma warning disable CA1062 // Validate arguments of public methods
            // Compiling and invoking the expression reads the criteria object once; later
            // reassignment of that member is not followed.
            _searchCriteria = propertyExpression.Compile()();
#pragma warning restore CA1062 // Validate arguments of public methods
        }

        /// <summary>
        /// Same as the first constructor, except that RequireServiceMode stays false.
        /// </summary>
        public CheckBoxSearchCriteria(string title, Expression<Func<DAL.Data.Service.Predicate.BooleanFilterCriteria<T>>> propertyExpression)
        {
            var memberExpression = (MemberExpression)propertyExpression.Body;
            Title = title;
            Id = memberExpression.Member.Name;
            ChildrenList = new List<ISearchCriteria>();
#pragma warning disable CA1062 // Validate arguments of public methods
            _searchCriteria = propertyExpression.Compile()();
#pragma warning restore CA1062 // Validate arguments of public methods
        }

        /// <summary>
        /// Uses the given list directly as the children, so IsSelected follows those entries;
        /// RequireServiceMode stays false.
        /// </summary>
        public CheckBoxSearchCriteria(string title, Expression<Func<DAL.Data.Service.Predicate.BooleanFilterCriteria<T>>> propertyExpression, List<ISearchCriteria> childrenList)
        {
            var memberExpression = (MemberExpression)propertyExpression.Body;
            Title = title;
            Id = memberExpression.Member.Name;
            ChildrenList = childrenList;
#pragma warning disable CA1062 // Validate arguments of public methods
            _searchCriteria = propertyExpression.Compile()();
#pragma warning restore CA1062 // Validate arguments of public methods
        }
    }

    /// <summary>
    /// Entry for rows with no value, identified and shown as "N/A".
    /// </summary>
    public class IncludeNullSearchCriteria : ISearchCriteria
    {
        public string Id => "N/A";

        public string Title => "N/A";

        public bool IsSelected { get; set; }

        public bool RequireServiceMode => false;

        public List<ISearchCriteria> ChildrenList { get; }

        public IncludeNullSearchCriteria(bool isSelected)
        {
            IsSelected = isSelected;
            ChildrenList = new List<ISearchCriteria>();
        }
    }

    public class ChipSelectionViewModel : ISearchCriteria
    {
        public string Name { get; private set; }
        public bool IsSelected { get; set; }
        public List<Chip> ChipList { get; }

        public string Id => Name;

        public string Title => Name;

        public bool RequireServiceMode => false;

        public List<ISearchCriteria> ChildrenList { get; }

        public ChipSelectionViewModel(Chip chip, string name, bool isSelected)
        {
            // The chip list starts with just the given chip.
            ChipList = new List<Chip> { chip };
            Name = name;
            IsSelected = isSelected;
            ChildrenList = new List<ISearchCriteria>();
        }
    }

    public class IdentityNameViewModel : ISearchCriteria
    {

        public string IdentityName { get; }
        public string FullName { get; }
        public bool IsSelected { get; set; }

        public bool RequireServiceMode => false;

        public string Id => IdentityName;

        /// <summary>
        /// Shows the full name followed by the identity in parentheses, while Id keeps only the
        /// identity name.
        /// </summary>
        public string Title => $"{FullName} ({IdentityName})";

        public List<ISearchCriteria> ChildrenList { get; }

        public IdentityNameViewModel(string identityName, string fullName, bool isSelected)
        {
            IdentityName = identityName;
            FullName = fullName;
            IsSelected = isSelected;
            ChildrenList = new List<ISearchCriteria>();
        }
    }
}
