/*
 * Holds the parts of a variable editor setup that a template keeps: the columns that are shown and
 * the chip spot edits.
 */
namespace Solrato.Platform20.Evaluation.VariableEditor.Models.Template
{
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;

    using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.VariableEdit;
    using Solrato.Platform20.Evaluation.RunPropertiesEditor.Models.Template;

    public class VariableEditorTemplateModel
    {
        /// <summary>
        /// The list properties are settable so that the mapper's object initialisers can assign
        /// whole lists. The suppression stops code analysis from reporting that.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly")]
        public List<ColumnDescriptionEntity> ShownColumns
        {
            get;
            set;
        }

        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly")]
        public List<ChipSpotTemplateModel> ChipSpotEdits
        {
            get;
            set;
        }
    }
}
