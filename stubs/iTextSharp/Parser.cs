// Stand-in for iTextSharp 5 (iTextSharp.text.pdf.parser), which no registry here serves. The port
// behind the other wrappers has no text extraction, so this hands on to PdfPig: it reads the page's
// letters and the strategies put them together as text.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UglyToad.PdfPig.Content;

namespace iTextSharp.text.pdf.parser
{
    public interface ITextExtractionStrategy
    {
        string GetResultantText();
    }

    /// <summary>
    /// What PdfTextExtractor feeds each letter of the page to, in content order.
    /// </summary>
    internal interface ILetterListener
    {
        void RenderText(Letter letter);
    }

    public static class PdfTextExtractor
    {
        public static string GetTextFromPage(PdfReader reader, int pageNumber, ITextExtractionStrategy strategy)
        {
            using (var document = UglyToad.PdfPig.PdfDocument.Open(reader.Content))
            {
                foreach (var letter in document.GetPage(pageNumber).Letters)
                {
                    ((ILetterListener)strategy).RenderText(letter);
                }
            }
            return strategy.GetResultantText();
        }
    }

    /// <summary>
    /// Keeps the content order: a new line where the baseline moves, a space where a gap opens.
    /// </summary>
    public class SimpleTextExtractionStrategy : ITextExtractionStrategy, ILetterListener
    {
        private readonly StringBuilder _text = new StringBuilder();
        private Letter _last;

        void ILetterListener.RenderText(Letter letter)
        {
            if (_last != null)
            {
                if (Math.Abs(letter.StartBaseLine.Y - _last.StartBaseLine.Y) > _last.FontSize / 2)
                    _text.Append('\n');
                else if (letter.StartBaseLine.X - _last.EndBaseLine.X > _last.FontSize / 4)
                    _text.Append(' ');
            }
            _text.Append(letter.Value);
            _last = letter;
        }

        public string GetResultantText() => _text.ToString();
    }

    /// <summary>
    /// Orders the letters by their place on the page: lines from the top down, each from the left.
    /// </summary>
    public class LocationTextExtractionStrategy : ITextExtractionStrategy, ILetterListener
    {
        private readonly List<Letter> _letters = new List<Letter>();

        void ILetterListener.RenderText(Letter letter) => _letters.Add(letter);

        public string GetResultantText()
        {
            var lines = new List<List<Letter>>();
            foreach (var letter in _letters.OrderByDescending(l => l.StartBaseLine.Y))
            {
                var line = lines.LastOrDefault();
                if (line == null || line[0].StartBaseLine.Y - letter.StartBaseLine.Y > line[0].FontSize / 2)
                    lines.Add(line = new List<Letter>());
                line.Add(letter);
            }
            var simple = lines.Select(line =>
            {
                ITextExtractionStrategy strategy = new SimpleTextExtractionStrategy();
                foreach (var letter in line.OrderBy(l => l.StartBaseLine.X))
                    ((ILetterListener)strategy).RenderText(letter);
                return strategy.GetResultantText();
            });
            return string.Join("\n", simple);
        }
    }

    public abstract class RenderFilter
    {
        internal abstract bool AllowText(Letter letter);
    }

    /// <summary>
    /// Lets through the letters whose baseline starts or ends inside the region.
    /// </summary>
    public class RegionTextRenderFilter : RenderFilter
    {
        private readonly Rectangle _region;

        public RegionTextRenderFilter(Rectangle filterRect)
        {
            _region = filterRect;
        }

        internal override bool AllowText(Letter letter) =>
            Contains(letter.StartBaseLine) || Contains(letter.EndBaseLine);

        private bool Contains(UglyToad.PdfPig.Core.PdfPoint point) =>
            point.X >= _region.Left && point.X <= _region.Right && point.Y >= _region.Bottom && point.Y <= _region.Top;
    }

    /// <summary>
    /// Hands on only the letters that every filter lets through.
    /// </summary>
    public class FilteredTextRenderListener : ITextExtractionStrategy, ILetterListener
    {
        private readonly ITextExtractionStrategy _delegate;
        private readonly RenderFilter[] _filters;

        public FilteredTextRenderListener(ITextExtractionStrategy deleg, params RenderFilter[] filters)
        {
            _delegate = deleg;
            _filters = filters;
        }

        void ILetterListener.RenderText(Letter letter)
        {
            if (_filters.All(filter => filter.AllowText(letter)))
                ((ILetterListener)_delegate).RenderText(letter);
        }

        public string GetResultantText() => _delegate.GetResultantText();
    }
}
