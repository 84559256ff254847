// Stand-in for iTextSharp 5 (iTextSharp.text), which no registry here serves. Each class holds the
// live object of iTextSharp.LGPLv2.Core (a port of iTextSharp 4.1.6) and hands every call on to it.
extern alias lgpl;
using L = lgpl::iTextSharp.text;

namespace iTextSharp.text
{
    /// <summary>
    /// Only the four edges and the size are exposed; iTextSharp 5's Rectangle also carries
    /// rotation, borders and colors.
    /// </summary>
    public class Rectangle
    {
        internal readonly L.Rectangle Inner;

        internal Rectangle(L.Rectangle inner)
        {
            Inner = inner;
        }

        public Rectangle(float llx, float lly, float urx, float ury) : this(new L.Rectangle(llx, lly, urx, ury))
        {
        }

        public float Left => Inner.Left;
        public float Bottom => Inner.Bottom;
        public float Right => Inner.Right;
        public float Top => Inner.Top;
        public float Width => Inner.Width;
        public float Height => Inner.Height;
    }

    public class Document
    {
        /// <summary>
        /// The port's default page size and margins always apply, since no constructor takes them,
        /// and there is no Add as iTextSharp 5 has.
        /// </summary>
        internal readonly L.Document Inner = new L.Document();
        internal System.IO.Stream Output;

        public void Open() => Inner.Open();

        // As in iTextSharp 5, closing the document also closes the stream its PdfWriter was given.
        public void Close()
        {
            Inner.Close();
            Output?.Dispose();
        }

        public bool NewPage() => Inner.NewPage();
        public bool SetPageSize(Rectangle pageSize) => Inner.SetPageSize(pageSize.Inner);
    }

    public class Font
    {
        internal readonly L.Font Inner;

        internal Font(L.Font inner)
        {
            Inner = inner;
        }

        public Font(pdf.BaseFont bf, float size, int style) : this(new L.Font(bf.Inner, size, style))
        {
        }

        public pdf.BaseFont BaseFont => Inner.BaseFont == null ? null : new pdf.BaseFont(Inner.BaseFont);
    }

    public static class FontFactory
    {
        public static Font GetFont(string fontname, float size, int style) =>
            new Font(L.FontFactory.GetFont(fontname, size, style));
    }

    public class Image
    {
        internal readonly L.Image Inner;

        private Image(L.Image inner)
        {
            Inner = inner;
        }

        public static Image GetInstance(byte[] imgb) => new Image(L.Image.GetInstance(imgb));

        public void ScaleAbsoluteWidth(float newWidth) => Inner.ScaleAbsoluteWidth(newWidth);
        public void ScaleAbsoluteHeight(float newHeight) => Inner.ScaleAbsoluteHeight(newHeight);
        public void SetAbsolutePosition(float absoluteX, float absoluteY) => Inner.SetAbsolutePosition(absoluteX, absoluteY);
    }
}
