/*
 * Builds a PowerPoint package on the given stream with a fixed skeleton of one theme, one slide
 * master and one blank layout, all written as literal XML. Slides are then appended on demand,
 * each linked to that shared layout and listed in the presentation's slide id list. The
 * constructor must run first, because AddSlide depends on the layout part and on the Presentation
 * element it creates. Nothing is committed until Dispose saves the presentation and closes the
 * package.
 */
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Presentation;
using A = DocumentFormat.OpenXml.Drawing;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.ExportPresentation.OpenXmlImplementation
{
    /// <summary>
    /// A PowerPoint document written to a stream: one blank slide master, layout and theme, and
    /// 16:9 slides measured in points (960 x 540). The document is saved on Dispose.
    /// </summary>
    internal sealed class OpenXmlPresentationDocument : IPresentationDocument
    {
        private const int SlideWidthPoints = 960;
        private const int SlideHeightPoints = 540;
        /// <summary>
        /// Prefix declarations shared by the layout and master XML strings, so their a:, r: and p:
        /// elements resolve.
        /// </summary>
        private const string Namespaces = "xmlns:a=\"http://schemas.openxmlformats.org/drawingml/2006/main\" xmlns:r=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships\" xmlns:p=\"http://schemas.openxmlformats.org/presentationml/2006/main\"";
        /// <summary>
        /// Minimal shape tree reused by both the master and the layout; the layout variant gets its
        /// name by string replacement of the opening cSld tag.
        /// </summary>
        private const string EmptyShapeTree = "<p:cSld><p:spTree><p:nvGrpSpPr><p:cNvPr id=\"1\" name=\"\"/><p:cNvGrpSpPr/><p:nvPr/></p:nvGrpSpPr><p:grpSpPr/></p:spTree></p:cSld>";

        private readonly PresentationDocument _document;
        private readonly SlideLayoutPart _layoutPart;
        /// <summary>
        /// Each AddSlide takes the current value and increments it, so the first slide gets id 256
        /// and the second 257.
        /// </summary>
        private uint _nextSlideId = 256U;

        public OpenXmlPresentationDocument(Stream targetStream)
        {
            _document = PresentationDocument.Create(targetStream, DocumentFormat.OpenXml.PresentationDocumentType.Presentation);
            var presentationPart = _document.AddPresentationPart();
            // Relationship ids are fixed here because the literal XML refers to them by value: the
            // master's sldLayoutId uses r:id rId1 for the layout, and the SlideMasterId below uses
            // rId1 for the master.
            var masterPart = presentationPart.AddNewPart<SlideMasterPart>("rId1");
            _layoutPart = masterPart.AddNewPart<SlideLayoutPart>("rId1");
            var themePart = masterPart.AddNewPart<ThemePart>("rId2");
            // The layout links back to the master, and the theme is also related to the
            // presentation part, so both parts can reach it.
            _layoutPart.AddPart(masterPart);
            presentationPart.AddPart(themePart, "rId2");

            Feed(themePart, ThemeXml());
            Feed(_layoutPart, "<p:sldLayout " + Namespaces + " preserve=\"1\">" + EmptyShapeTree.Replace("<p:cSld>", "<p:cSld name=\"Blank\">") + "<p:clrMapOvr><a:masterClrMapping/></p:clrMapOvr></p:sldLayout>");
            Feed(masterPart, "<p:sldMaster " + Namespaces + ">" + EmptyShapeTree
                + "<p:clrMap bg1=\"lt1\" tx1=\"dk1\" bg2=\"lt2\" tx2=\"dk2\" accent1=\"accent1\" accent2=\"accent2\" accent3=\"accent3\" accent4=\"accent4\" accent5=\"accent5\" accent6=\"accent6\" hlink=\"hlink\" folHlink=\"folHlink\"/>"
                + "<p:sldLayoutIdLst><p:sldLayoutId id=\"2147483649\" r:id=\"rId1\"/></p:sldLayoutIdLst></p:sldMaster>");

            // SlideSize is given in EMUs as the format requires; the point constants are passed
            // through AsEmus.
            presentationPart.Presentation = new Presentation(
                new SlideMasterIdList(new SlideMasterId { Id = 2147483648U, RelationshipId = "rId1" }),
                new SlideIdList(),
                new SlideSize { Cx = SlideWidthPoints.AsEmus(), Cy = SlideHeightPoints.AsEmus() },
                new NotesSize { Cx = SlideHeightPoints.AsEmus(), Cy = SlideWidthPoints.AsEmus() },
                new DefaultTextStyle());
        }

        /// <summary>
        /// Given in points, the same units as the constants, not in EMUs.
        /// </summary>
        public Rectangle SlideExtent => new Rectangle(0, 0, SlideWidthPoints, SlideHeightPoints);

        public IPresentationSlide AddSlide()
        {
            // A bare null cannot convert to Color, so this resolves to the private Color? overload
            // and the slide gets no background.
            return AddSlide(null);
        }

        public IPresentationSlide AddSlide(Color backgroundColor)
        {
            // The cast selects the private nullable overload; without it this call would resolve
            // to this same method again.
            return AddSlide((Color?)backgroundColor);
        }

        public void Dispose()
        {
            // The Presentation element holds the slide id list that AddSlide appends to, and it is
            // saved before the package is disposed.
            _document.PresentationPart.Presentation.Save();
            _document.Dispose();
        }

        private IPresentationSlide AddSlide(Color? backgroundColor)
        {
            var presentationPart = _document.PresentationPart;
            var slidePart = presentationPart.AddNewPart<SlidePart>();
            var slideData = new CommonSlideData(new ShapeTree(
                new NonVisualGroupShapeProperties(
                    new NonVisualDrawingProperties { Id = 1U, Name = string.Empty },
                    new NonVisualGroupShapeDrawingProperties(),
                    new ApplicationNonVisualDrawingProperties()),
                new GroupShapeProperties(new A.TransformGroup())));
            // Without a colour, no Background element is written at all.
            if (backgroundColor.HasValue)
            {
                slideData.Background = new Background(new BackgroundProperties(backgroundColor.Value.AsSolidFill(), new A.EffectList()));
            }

            slidePart.Slide = new Slide(slideData, new ColorMapOverride(new A.MasterColorMapping()));
            // Every slide shares the single blank layout created in the constructor.
            slidePart.AddPart(_layoutPart);
            // The relationship id comes from the new slide part, so each SlideId points to its own
            // part.
            presentationPart.Presentation.SlideIdList.AppendChild(new SlideId { Id = _nextSlideId++, RelationshipId = presentationPart.GetIdOfPart(slidePart) });
            return new OpenXmlPresentationSlide(slidePart);
        }

        /// <summary>
        /// Writes the XML text as UTF-8 bytes into the part's stream.
        /// </summary>
        private static void Feed(OpenXmlPart part, string xml)
        {
            using (var stream = new MemoryStream(Encoding.UTF8.GetBytes(xml)))
            {
                part.FeedData(stream);
            }
        }

        private static string ThemeXml()
        {
            // Each entry is a name=value pair split on '=' and wrapped as an element, e.g.
            // "dk2=44546A" becomes <a:dk2><a:srgbClr val="44546A"/></a:dk2>; dk1 and lt1 are
            // written separately as system colours.
            var colors = new[] { "dk2=44546A", "lt2=E7E6E6", "accent1=4472C4", "accent2=ED7D31", "accent3=A5A5A5", "accent4=FFC000", "accent5=5B9BD5", "accent6=70AD47", "hlink=0563C1", "folHlink=954F72" }
                .Select(c => c.Split('='))
                .Aggregate(string.Empty, (x, c) => x + "<a:" + c[0] + "><a:srgbClr val=\"" + c[1] + "\"/></a:" + c[0] + ">");
            const string font = "<a:latin typeface=\"Calibri\"/><a:ea typeface=\"\"/><a:cs typeface=\"\"/>";
            const string fill = "<a:solidFill><a:schemeClr val=\"phClr\"/></a:solidFill>";
            // The fill, line, effect and background style lists each receive three identical
            // entries through this helper.
            string Three(string s) => s + s + s;
            return "<a:theme xmlns:a=\"http://schemas.openxmlformats.org/drawingml/2006/main\" name=\"Office\"><a:themeElements>"
                + "<a:clrScheme name=\"Office\"><a:dk1><a:sysClr val=\"windowText\" lastClr=\"000000\"/></a:dk1><a:lt1><a:sysClr val=\"window\" lastClr=\"FFFFFF\"/></a:lt1>" + colors + "</a:clrScheme>"
                + "<a:fontScheme name=\"Office\"><a:majorFont>" + font + "</a:majorFont><a:minorFont>" + font + "</a:minorFont></a:fontScheme>"
                + "<a:fmtScheme name=\"Office\"><a:fillStyleLst>" + Three(fill) + "</a:fillStyleLst><a:lnStyleLst>" + Three("<a:ln w=\"6350\">" + fill + "</a:ln>") + "</a:lnStyleLst>"
                + "<a:effectStyleLst>" + Three("<a:effectStyle><a:effectLst/></a:effectStyle>") + "</a:effectStyleLst><a:bgFillStyleLst>" + Three(fill) + "</a:bgFillStyleLst></a:fmtScheme>"
                + "</a:themeElements></a:theme>";
        }
    }
}
