/*
 * Builds a preview as a titled table of titled sections, each holding key/value rows, and flattens
 * it into three-column grid rows. PreviewDataGridRowsFactory walks sections and rows in insertion
 * order and passes each row to an injected single-row factory, putting the section title in the
 * first column of each section's first row only. The constructors and Add methods reject null
 * titles, keys, collections and elements before storing anything.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.EvaluationMethods
{
    public class PreviewDataGridRow : IPreviewDataGridRow
    {
        public string Column1 { get; }
        public string Column2 { get; }
        public string Column3 { get; }

        public PreviewDataGridRow(string column1, string column2, string column3)
        {
            Column1 = column1;
            Column2 = column2;
            Column3 = column3;
        }
    }

    public class PreviewDataGridRowFactory : IPreviewDataGridRowFactory
    {
        public IPreviewDataGridRow CreatPreviewDataGridRow(string column1, string column2, string column3)
        {
            return new PreviewDataGridRow(column1, column2, column3);
        }
    }

    public class PreviewDataGridRowsFactory
    {
        private readonly IPreviewDataGridRowFactory _previewDataGridRowFactory;
        /// <summary>
        /// Falls back to the plain PreviewDataGridRow factory when none is injected.
        /// </summary>
        public PreviewDataGridRowsFactory() : this(new PreviewDataGridRowFactory())
        {

        }

        public PreviewDataGridRowsFactory(IPreviewDataGridRowFactory previewDataGridRowFactory)
        {
            _previewDataGridRowFactory = previewDataGridRowFactory;
        }

        /// <summary>
        /// Example: section "A" with rows (k1,v1),(k2,v2) and section "B" with no rows give
        /// ("A",k1,v1) and ("",k2,v2); an empty section yields no grid row, so its title does not
        /// appear.
        /// </summary>
        public IEnumerable<IPreviewDataGridRow> CreateDataGridRows(PreviewTable table)
        {
            if (table == null)
            {
                throw new ArgumentNullException(nameof(table));
            }

            var result = new List<IPreviewDataGridRow>();

            foreach (PreviewSection section in table.Sections)
            {
                // Reset per section so each section's title shows once, on its first row.
                var first = true;

                foreach (PreviewRow row in section.Rows)
                {
                    result.Add(_previewDataGridRowFactory.CreatPreviewDataGridRow(first ? section.Title : string.Empty, row.Key, row.Value));
                    first = false;
                }
            }

            return result;
        }
    }

    public class PreviewSection
    {
        public string Title { get; private set; }

        private readonly List<PreviewRow> _rows = new List<PreviewRow>();
        /// <summary>
        /// AsReadOnly wraps the live list, so callers see later Add calls but cannot modify the
        /// list themselves.
        /// </summary>
        public ReadOnlyCollection<PreviewRow> Rows { get { return _rows.AsReadOnly(); } }

        public PreviewSection(string title, params PreviewRow[] rows)
        {
            if (title == null)
            {
                throw new ArgumentNullException(nameof(title));
            }

            Title = title;
            // With no rows passed, params supplies an empty array, so the section starts empty.
            Add(rows);
        }

        public void Add(params PreviewRow[] rows)
        {
            if (rows == null)
            {
                throw new ArgumentNullException(nameof(rows));
            }

            // The whole array is checked before AddRange, so a null element leaves the section
            // unchanged.
            if (rows.Any(s => s == null))
            {
                throw new ArgumentException(@"At least one row is null.", nameof(rows));
            }

            _rows.AddRange(rows);
        }

        public void Add(IEnumerable<PreviewRow> rows)
        {
            if (rows == null)
            {
                throw new ArgumentNullException(nameof(rows));
            }

            // Materialized once so the sequence is enumerated a single time and the check and the
            // add see the same elements.
            var rowsArray = rows.ToArray();
            if (rowsArray.Any(s => s == null))
            {
                throw new ArgumentException(@"At least one row is null.", nameof(rows));
            }

            _rows.AddRange(rowsArray);
        }
    }

    public class PreviewTable
    {
        public string Title { get; private set; }

        private readonly List<PreviewSection> _sections = new List<PreviewSection>();
        /// <summary>
        /// Read-only view over the live list; sections added later appear in it.
        /// </summary>
        public ReadOnlyCollection<PreviewSection> Sections { get { return _sections.AsReadOnly(); } }

        public PreviewTable(string title, params PreviewSection[] sections)
        {
            if (title == null)
            {
                throw new ArgumentNullException(nameof(title));
            }

            Title = title;
            Add(sections);
        }

        public void Add(params PreviewSection[] sections)
        {
            if (sections == null)
            {
                throw new ArgumentNullException(nameof(sections));
            }

            if (sections.Any(s => s == null))
            {
                throw new ArgumentException(@"At least one section is null.", nameof(sections));
            }

            _sections.AddRange(sections);
        }

        public void Add(IEnumerable<PreviewSection> sections)
        {
            if (sections == null)
            {
                throw new ArgumentNullException(nameof(sections));
            }

            var sectionArray = sections.ToArray();
            // Same all-or-nothing rule as the params overload: any null element aborts before
            // anything is added.
            if (sectionArray.Any(s => s == null))
            {
                throw new ArgumentException(@"At least one section is null.", nameof(sections));
            }

            _sections.AddRange(sectionArray);
        }
    }

    public class PreviewRow
    {
        public string Key { get; private set; }
        public string Value { get; private set; }

        /// <summary>
        /// Key is required; value may be null, which the key-only constructor relies on.
        /// </summary>
        public PreviewRow(string key, string value)
        {
            if (key == null)
            {
                throw new ArgumentNullException(nameof(key));
            }

            Key = key;
            Value = value;
        }
        /// <summary>
        /// Booleans become the text "Yes" or "No".
        /// </summary>
        public PreviewRow(string key, bool value) : this(key, value ? "Yes" : "No")
        {
        }

        public PreviewRow(string key) : this(key, null)
        {

        }
    }
}
