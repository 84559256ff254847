// Stand-in for iTextSharp 5 (iTextSharp.text.pdf), which no registry here serves. Each class holds
// the live object of iTextSharp.LGPLv2.Core (a port of iTextSharp 4.1.6) and hands every call on
// to it, so a change made through a wrapper shows in the stamped output.
extern alias lgpl;
using System.Collections.Generic;
using System.IO;
using iTextSharp.text;
using L = lgpl::iTextSharp.text.pdf;

namespace iTextSharp.text.pdf
{
    public abstract class PdfObject
    {
        internal abstract L.PdfObject InnerObject { get; }
    }

    public class PdfName : PdfObject
    {
        internal readonly L.PdfName Inner;

        private PdfName(L.PdfName inner)
        {
            Inner = inner;
        }

        internal override L.PdfObject InnerObject => Inner;

        /// <summary>
        /// Only RECT is defined here; iTextSharp 5's PdfName offers a static field for each
        /// standard name.
        /// </summary>
        public static readonly PdfName RECT = new PdfName(L.PdfName.Rect);
    }

    public class PdfNumber : PdfObject
    {
        internal readonly L.PdfNumber Inner;

        internal PdfNumber(L.PdfNumber inner)
        {
            Inner = inner;
        }

        public PdfNumber(float value) : this(new L.PdfNumber(value))
        {
        }

        internal override L.PdfObject InnerObject => Inner;

        public float FloatValue => Inner.FloatValue;
    }

    public class PdfArray : PdfObject
    {
        internal readonly L.PdfArray Inner;

        internal PdfArray(L.PdfArray inner)
        {
            Inner = inner;
        }

        internal override L.PdfObject InnerObject => Inner;

        public PdfNumber GetAsNumber(int idx)
        {
            var number = Inner.GetAsNumber(idx);
            return number == null ? null : new PdfNumber(number);
        }

        /// <summary>
        /// Writes into the underlying array itself, which the form shares with its field widget.
        /// </summary>
        public void Set(int idx, PdfObject obj)
        {
            // This returns nothing, whereas iTextSharp 5's Set returns the object it replaced.
            Inner.ArrayList[idx] = obj.InnerObject;
        }
    }

    public class PdfDictionary : PdfObject
    {
        internal readonly L.PdfDictionary Inner;

        internal PdfDictionary(L.PdfDictionary inner)
        {
            Inner = inner;
        }

        internal override L.PdfObject InnerObject => Inner;

        public PdfArray GetAsArray(PdfName key)
        {
            var array = Inner.GetAsArray(key.Inner);
            return array == null ? null : new PdfArray(array);
        }
    }

    public class BaseFont
    {
        public const string IDENTITY_H = L.BaseFont.IDENTITY_H;

        internal readonly L.BaseFont Inner;

        internal BaseFont(L.BaseFont inner)
        {
            Inner = inner;
        }

        public static BaseFont CreateFont(string name, string encoding, bool embedded) =>
            new BaseFont(L.BaseFont.CreateFont(name, encoding, embedded));
    }

    public class PdfReader
    {
        internal readonly L.PdfReader Inner;

        /// <summary>
        /// The document's bytes, which the text extraction reads again.
        /// </summary>
        internal readonly byte[] Content;

        public PdfReader(string filename) : this(File.ReadAllBytes(filename))
        {
        }

        public PdfReader(byte[] pdfIn)
        {
            Content = pdfIn;
            Inner = new L.PdfReader(pdfIn);
        }

        public int NumberOfPages => Inner.NumberOfPages;

        public Rectangle GetPageSize(int index) => new Rectangle(Inner.GetPageSize(index));

        public void Close() => Inner.Close();
    }

    public class AcroFields
    {
        internal readonly L.AcroFields Inner;

        internal AcroFields(L.AcroFields inner)
        {
            Inner = inner;
        }

        public IDictionary<string, Item> Fields
        {
            get
            {
                // Each read builds a new dictionary of new wrappers, so adding or removing keys in
                // it leaves the form alone; iTextSharp 5 returns the form's own dictionary.
                var fields = new Dictionary<string, Item>();
                foreach (var name in Inner.Fields.Keys)
                {
                    fields[name] = new Item(Inner.Fields[name]);
                }
                return fields;
            }
        }

        public Item GetFieldItem(string name)
        {
            var item = Inner.GetFieldItem(name);
            return item == null ? null : new Item(item);
        }

        /// <summary>
        /// A null value leaves the field empty; the port underneath refuses null.
        /// </summary>
        public bool SetField(string name, string value) => Inner.SetField(name, value ?? "");

        public bool SetFieldProperty(string field, string name, object value, int[] inst) =>
            Inner.SetFieldProperty(field, name, value is BaseFont font ? font.Inner : value, inst);

        /// <summary>
        /// One position for each widget of the field, or null when the form has no such field.
        /// </summary>
        public IList<FieldPosition> GetFieldPositions(string name)
        {
            var values = Inner.GetFieldPositions(name);
            if (values == null)
                return null;
            var positions = new List<FieldPosition>();
            for (var i = 0; i + 4 < values.Length; i += 5)
            {
                positions.Add(new FieldPosition
                {
                    page = (int)values[i],
                    position = new Rectangle(values[i + 1], values[i + 2], values[i + 3], values[i + 4])
                });
            }
            return positions;
        }

        public class Item
        {
            internal readonly L.AcroFields.Item Inner;

            internal Item(L.AcroFields.Item inner)
            {
                Inner = inner;
            }

            public PdfDictionary GetWidget(int idx) => new PdfDictionary(Inner.GetWidget(idx));
        }

        public class FieldPosition
        {
            public int page;
            public Rectangle position;
        }
    }

    public class PdfImportedPage
    {
        internal readonly L.PdfImportedPage Inner;

        internal PdfImportedPage(L.PdfImportedPage inner)
        {
            Inner = inner;
        }
    }

    /// <summary>
    /// Only image and template drawing are passed on; iTextSharp 5's PdfContentByte also draws
    /// paths and text.
    /// </summary>
    public class PdfContentByte
    {
        internal readonly L.PdfContentByte Inner;

        internal PdfContentByte(L.PdfContentByte inner)
        {
            Inner = inner;
        }

        public void AddImage(Image image) => Inner.AddImage(image.Inner);

        public void AddTemplate(PdfImportedPage template, float x, float y) => Inner.AddTemplate(template.Inner, x, y);
    }

    /// <summary>
    /// Unlike iTextSharp 5's PdfStamper, this class is not IDisposable, so it cannot sit in a using
    /// block and Close must be called directly.
    /// </summary>
    public class PdfStamper
    {
        internal readonly L.PdfStamper Inner;
        private readonly Stream _os;

        public PdfStamper(PdfReader reader, Stream os)
        {
            Inner = new L.PdfStamper(reader.Inner, os);
            _os = os;
        }

        public AcroFields AcroFields => new AcroFields(Inner.AcroFields);

        public bool FormFlattening
        {
            set => Inner.FormFlattening = value;
        }

        public PdfContentByte GetOverContent(int pageNum) => new PdfContentByte(Inner.GetOverContent(pageNum));

        public PdfContentByte GetUnderContent(int pageNum) => new PdfContentByte(Inner.GetUnderContent(pageNum));

        public PdfImportedPage GetImportedPage(PdfReader reader, int pageNumber) =>
            new PdfImportedPage(Inner.GetImportedPage(reader.Inner, pageNumber));

        // iTextSharp 5 closes the output stream with the stamper; the port leaves it open.
        public void Close()
        {
            Inner.Close();
            _os.Dispose();
        }
    }

    public class PdfWriter
    {
        internal readonly L.PdfWriter Inner;

        private PdfWriter(L.PdfWriter inner)
        {
            Inner = inner;
        }

        public static PdfWriter GetInstance(Document document, Stream os)
        {
            document.Output = os;
            return new PdfWriter(L.PdfWriter.GetInstance(document.Inner, os));
        }

        public PdfContentByte DirectContent => new PdfContentByte(Inner.DirectContent);

        public PdfImportedPage GetImportedPage(PdfReader reader, int pageNumber) =>
            new PdfImportedPage(Inner.GetImportedPage(reader.Inner, pageNumber));
    }
}
