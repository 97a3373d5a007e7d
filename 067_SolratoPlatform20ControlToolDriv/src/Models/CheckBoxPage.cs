/*
 * A checkbox list page keeps its options in order and derives the page's final buffer position
 * from them unless one is set directly. Verify passes as soon as any option is checked.
 */
using Solrato.Platform20.Control.Interfaces;
using System.Collections.Generic;

namespace Solrato.Platform20.Control.ToolDriver.Models
{
    public class CheckBoxPage : PageBase
    {
        public CheckBoxPage()
        {
            ToolPageType = "CHECKBOXLIST";
            CheckOptionList = new List<CheckBox>();
        }

        /// <summary>
        /// this() runs first to set the page type, then the given list replaces the empty one. The
        /// list is held by reference, so later changes to it show up here.
        /// </summary>
        public CheckBoxPage(List<CheckBox> checkBoxList):this()
        {
            CheckOptionList = checkBoxList;
        }

        public override BufferPosition FinalBufferPosition
        {
            get
            {
                // A directly set position wins. Otherwise the first checked option in list order
                // with a real position decides: options [unchecked A, checked None, checked B]
                // give B. With no such option the result is None.
                if (_finalBufferPosition != BufferPosition.None || CheckOptionList == null) return _finalBufferPosition;
                foreach (var cb in CheckOptionList)
                {
                    if (cb.State && cb.FinalBufferPosition != BufferPosition.None)
                    {
                        return cb.FinalBufferPosition;
                    }
                }
                return BufferPosition.None;
            }
            set
            {
                _finalBufferPosition = value;
            }
        }
        private BufferPosition _finalBufferPosition;
        public List<CheckBox> CheckOptionList { get; private set; }
        public bool FirstExperiment { get; set; }
        public bool LastExperiment { get; set; }
        /// <summary>
        /// Returns true at the first checked option, so an empty list fails with the message.
        /// </summary>
        public override bool Verify(out string errorMessage)
        {
            errorMessage = "";

            foreach (var checkBox in CheckOptionList)
            {
                if (checkBox.State)
                {
                    return true;
                }
            }

            errorMessage = "Please select at least one setting.";

            return false;
        }
    }
}
