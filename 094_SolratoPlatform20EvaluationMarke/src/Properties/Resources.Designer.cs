namespace Solrato.Platform20.Evaluation.MarkerDefinitionsEditor.Properties
{
    [System.CodeDom.Compiler.GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [System.Diagnostics.DebuggerNonUserCode]
    internal class Resources
    {
        private static System.Resources.ResourceManager resourceMan;

        internal static System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    resourceMan = new System.Resources.ResourceManager("Solrato.Platform20.Evaluation.MarkerDefinitionsEditor.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        internal static System.Globalization.CultureInfo Culture { get; set; }

        internal static string MarkerDefinitionsEditDialogViewModel_RemoveSelectedMarkerTemplate_CONFIRM_REMOVE_MARKER_TEMPLATED_MESSAGE
        {
            get { return ResourceManager.GetString("MarkerDefinitionsEditDialogViewModel_RemoveSelectedMarkerTemplate_CONFIRM_REMOVE_MARKER_TEMPLATED_MESSAGE", Culture); }
        }

        internal static string MarkerDefinitionsEditDialogViewModel_ShouldAddMarkerDefinition_MARKER_DEFINITION_NAME_TOO_LONG_MESSAGE
        {
            get { return ResourceManager.GetString("MarkerDefinitionsEditDialogViewModel_ShouldAddMarkerDefinition_MARKER_DEFINITION_NAME_TOO_LONG_MESSAGE", Culture); }
        }

        internal static string MarkerDefinitionsEditDialogViewModel_ShouldAddMarkerDefinition_MARKER_DEFINITION_ALREADY_EXSITS_MESSAGE
        {
            get { return ResourceManager.GetString("MarkerDefinitionsEditDialogViewModel_ShouldAddMarkerDefinition_MARKER_DEFINITION_ALREADY_EXSITS_MESSAGE", Culture); }
        }

        internal static string MarkerDefinitionsEditDialogViewModel_ShouldPerformRemove_CONFIRM_REMOVE_ASSIGNED_MARKER_MESSAGE
        {
            get { return ResourceManager.GetString("MarkerDefinitionsEditDialogViewModel_ShouldPerformRemove_CONFIRM_REMOVE_ASSIGNED_MARKER_MESSAGE", Culture); }
        }

        internal static string MarkerDefinitionsEditDialogViewModel_RemoveAllMarkers_CONFIRM_REMOVE_ALL_MARKERS_MESSAGE
        {
            get { return ResourceManager.GetString("MarkerDefinitionsEditDialogViewModel_RemoveAllMarkers_CONFIRM_REMOVE_ALL_MARKERS_MESSAGE", Culture); }
        }

        internal static string MarkerDefinitionsEditDialogViewModel_ShouldPerformRemoveAll_CONFIRM_REMOVE_ALL_MARKERS_WHERE_ASSIGNED_EXISTS_MESSAGE
        {
            get { return ResourceManager.GetString("MarkerDefinitionsEditDialogViewModel_ShouldPerformRemoveAll_CONFIRM_REMOVE_ALL_MARKERS_WHERE_ASSIGNED_EXISTS_MESSAGE", Culture); }
        }

        internal static string MarkerDefinitionsEditDialogViewModel_ShouldSaveMarkerTemplate_CONFIRM_OVERWRITE_MARKER_TEMPLATE_MESSAGE
        {
            get { return ResourceManager.GetString("MarkerDefinitionsEditDialogViewModel_ShouldSaveMarkerTemplate_CONFIRM_OVERWRITE_MARKER_TEMPLATE_MESSAGE", Culture); }
        }
    }
}
