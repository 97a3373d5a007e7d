/*
 * Page subclass whose only behaviour is setting ToolPageType to "UPLOAD".
 */
namespace Solrato.Platform20.Control.ToolDriver.Models
{
    public class UploadPage : PageBase
    {
        public UploadPage()
        {
            ToolPageType = "UPLOAD";
        }
    }
}
