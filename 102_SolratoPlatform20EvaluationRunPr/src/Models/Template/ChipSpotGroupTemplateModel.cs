/*
 * Groups chip spot template entries under one group identifier for IGroupTemplateModel. The list
 * property is settable and can be replaced whole, which the suppression allows.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;

namespace Solrato.Platform20.Evaluation.RunPropertiesEditor.Models.Template
{
    public class ChipSpotGroupTemplateModel : IGroupTemplateModel
    {
        public string GroupId { get; set; }
        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly")]
        public List<ChipSpotTemplateModel> ChipSpots { get; set; }
    }
}
