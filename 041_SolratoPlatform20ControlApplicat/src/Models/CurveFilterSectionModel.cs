/*
 * Represents one named filter section as a list of items, each marked as included or excluded. A
 * section takes part in filtering only when at least one item is excluded. Its included display
 * names then form the list that callers match curves against. Clone and Equals use only the name,
 * so item lists are neither copied nor compared.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Solrato.Platform20.Common.AssayManagement.Models;

namespace Solrato.Platform20.Control.ApplicationManagement.Models
{
    public class CurveFilterSectionModel : ModelBase
    {
        private bool _disposed;

        public CurveFilterSectionModel(string name)
        {
            Name = name;
        }

        private ModelBase LastOpenedModel { get; set; }

        /// <summary>
        /// Returns true as soon as any item is excluded. A null list, an empty list or one with
        /// every item included gives false, so the section then filters nothing.
        /// </summary>
        internal bool IsFilterUsedForFiltering
        {
            get
            {
                if (FilterSectionItems != null)
                    foreach (var item in FilterSectionItems)
                        if (!item.IsIncluded)
                            return true;

                return false;
            }
        }

        internal string Name { get; private set; }

        internal Collection<CurveFilterSectionItemModel> FilterSectionItems { get; set; }

        /// <summary>
        /// Builds a new array on every read, in list order, and keeps duplicate names. A null list
        /// gives an empty array.
        /// </summary>
        internal string[] FilterSectionItemsIncluded
        {
            get
            {
                var curveFilterSectionsItems = new List<string>();

                if (FilterSectionItems != null)
                    foreach (var item in FilterSectionItems)
                        if (item.IsIncluded)
                            curveFilterSectionsItems.Add(item.DisplayName);

                return curveFilterSectionsItems.ToArray();
            }
        }

        public override object Clone()
        {
            return new CurveFilterSectionModel(Name);
        }

        public override bool Equals(ModelBase other)
        {
            return other is CurveFilterSectionModel model &&
                   model.Name.Equals(Name);
        }

        /// <summary>
        /// Disposes the previous snapshot before replacing it with a clone that carries only the
        /// name.
        /// </summary>
        public override bool Open()
        {
            LastOpenedModel?.Dispose();

            LastOpenedModel = Clone() as ModelBase;

            return true;
        }

        public override bool Save()
        {
            return true;
        }

        protected override void Dispose(bool disposing)
        {
            if (!_disposed)
                _disposed = true;

            base.Dispose(disposing);
        }
    }
}
