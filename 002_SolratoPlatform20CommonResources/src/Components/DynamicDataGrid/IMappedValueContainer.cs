/*
 * Holds a mapped grid value for reading, clipboard copy and paste, and a setter that reports
 * success, and tells whether the value is numeric.
 */
using Solrato.Platform20.Common.UiServicesInfrastructure;


namespace Solrato.Platform20.Common.Resources.Components.DynamicDataGrid
{
    [PermissionSetAwareType]
    public interface IMappedValueContainer
    {
        object Value();

        object CopyToClipboardValue();

        void ClipboardPaste(string value);

        bool SetValue(object value);

        bool IsNumeric { get; }
    }
}
