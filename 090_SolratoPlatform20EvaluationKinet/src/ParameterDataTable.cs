/*
 * Collects parameter rows in a DataTable, and can build one table by merging several such tables.
 */
using System;
using System.Collections.Generic;
using System.Data;


namespace Solrato.Platform20.Evaluation.KineticsAffinityPresentation.ViewModels
{
    public class ParameterDataTable : DataTable
    {
        public ParameterDataTable()
        {
        }

        /// <summary>
        /// Merges the tables one after another in enumeration order. An empty sequence gives an
        /// empty table, and null throws.
        /// </summary>
        public ParameterDataTable(IEnumerable<ParameterDataTable> tables)
        {
            if (tables == null)
            {
                throw new ArgumentNullException("tables");
            }

            foreach (var table in tables)
            {
                Merge(table);
            }
        }
    }
}
