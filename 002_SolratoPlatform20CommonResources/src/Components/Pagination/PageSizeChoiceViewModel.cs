/*
 * Represents one selectable page size. Values below 1 are rejected when it is built, and the
 * number is shown as text formatted with the current culture.
 */
using System;
using System.Globalization;
using Solrato.Platform20.Common.ViewModels;

namespace Solrato.Platform20.Common.Resources.Components.Pagination
{
    public class PageSizeChoiceViewModel : ValidatingViewModel
    {
        public int Size
        {
            get;
        }

        public string DisplayText
        {
            get { return Size.ToString(CultureInfo.CurrentCulture); }
        }

        public PageSizeChoiceViewModel(int size)
        {
            // Zero and negative sizes throw, so every instance holds a size of at least 1.
            if (size < 1)
            {
                throw new ArgumentException(@"Page size cannot be below 1", "size");
            }

            Size = size;
        }
    }
}
