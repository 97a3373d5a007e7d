/*
 * Maps a page-type string to a new instance of the matching PageBase subclass, so callers can
 * build pages from type names without branching themselves.
 */
namespace Solrato.Platform20.Control.ToolDriver.Factory
{
    using Models;

    //The factory pattern is used to reduce the amount of if-else code that will always be required for perfoming the creation of a unknown object.
    public static class PageFactory
    {
        public static PageBase CreateInstance(string pageType)
        {
            PageBase pageBase;

            // Uppercasing with the invariant culture makes "checkboxlist" and "CheckBoxList"
            // select the same page; a null pageType throws a NullReferenceException here before
            // any case is tried.
            switch (pageType.ToUpperInvariant())
            {
                case "CHECKBOXLIST":
                    pageBase = new CheckBoxPage();
                    break;
                case "INSERTCHIP":
                    pageBase = new ChipPage();
                    break;
                case "INPUT":
                    pageBase = new InputPage();
                    break;
                case "OPTIONLIST":
                    pageBase = new OptionsPage();
                    break;
                case "TEXT":
                    pageBase = new TextPage();
                    break;
                case "UPLOAD":
                    pageBase = new UploadPage();
                    break;
                case "RUN":
                    pageBase = new RunPage();
                    break;
                case "POSITIONING":
                    pageBase = new PositioningPage();
                    break;
                case "RADIOBUTTONLIST":
                    pageBase = new RadioButtonPage();
                    break;
                // Any unmatched type, including an empty string or a misspelling, yields a
                // TextPage instead of an error.
                default:
                    pageBase = new TextPage();
                    break;
            }

            return pageBase;
        }
    }
}
