/*
 * Fills the PDF form templates in the Templates folder from an Attestat and opens the result.
 * Index 0 selects the single-page "D" template and any other index the two-page "SFT" template.
 * FillFields sets each field's font and size from settings, shifts the field rectangles by the
 * configured offsets, writes the data, flattens the form and closes the stamper it was given.
 * Print opens the filled template directly. Check first lays it over a blank background with
 * MergeTwoPdfsToSingle and opens the merged file. Subject names are loaded once, at construction,
 * from DataService, and grade rows look up their names in that cache.
 */
#region using directives

using FillBlank.Model;
using iTextSharp.text;
using iTextSharp.text.pdf;
using iTextSharp.text.pdf.parser;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows;

#endregion

namespace FillBlank.ViewModel
{
    /// <summary>
    /// Owns a DataService instance, so Dispose must be called to release it.
    /// </summary>
    public class DocPDF : IDisposable
    {
        /// <summary>
        /// Source of subject names. It is created in the constructor and disposed only through
        /// Dispose(true).
        /// </summary>
        private readonly DataService _proxy;

        /// <summary>
        /// Cache filled by GetSubjectNames. FindGradeDict searches it by Id when grade rows are
        /// written.
        /// </summary>
        public List<SubjectName> _SubjectNames;

        public int Qualification { get; set; }

        /// <summary>
        /// Genitive month names, indexed by Month - 1, so month 3 maps to index 2. Dates are built
        /// as "dd &lt;month&gt; yyyy года".
        /// </summary>
        private readonly List<string> _months = new List<string>
        {
            "января", "февраля", "марта", "апреля", "мая",
            "июня","июля","августа","сентября","октября","ноября","декабря"
        };

        /// <summary>
        /// Supplies the font names and sizes, the D4 caption and the D/F/B position offsets that
        /// FillFields reads. It is fetched once per instance.
        /// </summary>
        private readonly ISettingsModel _settings = SettingsModelBuilder.GetNewSettings();
        /// <summary>
        /// The empty default is replaced by the constructor argument, so all field data comes from
        /// the Attestat passed in.
        /// </summary>
        private Attestat _dip = new Attestat();

        /// <summary>
        /// Subject names are loaded before the Attestat is stored, so a DataService failure
        /// surfaces here and no instance is created.
        /// </summary>
        public DocPDF(Attestat dip)
        {
            _proxy = new DataService();
            _SubjectNames = new List<SubjectName>();
            GetSubjectNames();
            _dip = dip;
        }

        #region Methods

        /// <summary>
        /// The only resource released is _proxy. Nothing happens when disposing is false.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Runs only for an explicit Dispose call.
                _proxy.Dispose();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Clearing first means a repeated call refreshes the cache instead of appending duplicate
        /// entries.
        /// </summary>
        private void GetSubjectNames()
        {
            _SubjectNames.Clear();
            foreach (var subjectName in _proxy.GetSubjectNames())
            {
                _SubjectNames.Add(subjectName);
            }
        }
        // Преобразует стиль шрифта из графического представления в число
        private static int ConvertFontStyle(System.Drawing.FontStyle fontStyle)
        {
            // Only single flags have a case. A combined value such as Bold | Italic (numeric 3)
            // falls through to -1.
            switch (fontStyle)
            {
                case System.Drawing.FontStyle.Regular:
                    return 0;
                case System.Drawing.FontStyle.Bold:
                    return 1;
                case System.Drawing.FontStyle.Italic:
                    return 2;
                case System.Drawing.FontStyle.Underline:
                    return 4;
                case System.Drawing.FontStyle.Strikeout:
                    return 8;
                default:
                    return -1;
            }
        }

        /// <summary>
        /// Zero becomes an empty string rather than "0". Every other value uses its default
        /// ToString form.
        /// </summary>
        private string IntString(int value)
        {
            switch (value)
            {
                case 0:
                    return string.Empty;
                default:
                    return value.ToString();
            }
        }

        /// <summary>
        /// Returns the font slot FillFields uses: 0 for title font, 1 for data font, 2 for text
        /// font. For example, "T3" gives 1, "D4" gives 0, and "F1" or "D6" gives the default 2.
        /// </summary>
        public int DefineFontField(string fld)
        {
            var curfnd = 2;
            if (fld == "T1" || fld == "T2" || fld == "T3" || fld == "T4")
                curfnd = 1;
            if (fld == "D4" || fld == "D2" || fld == "F5")
                curfnd = 0;
            return curfnd;
        }

        /// <summary>
        /// Tries an exclusive read/write open. Any IOException, including FileNotFoundException for
        /// a missing file, is reported as locked.
        /// </summary>
        private bool IsFileLocked(FileInfo file)
        {
            FileStream stream = null;

            try
            {
                stream = file.Open(FileMode.Open, FileAccess.ReadWrite, FileShare.None);
            }
            catch (IOException)
            {
                //the file is unavailable because it is:
                //still being written to
                //or being processed by another thread
                //or does not exist (has already been processed)
                return true;
            }
            finally
            {
                // Closing in finally keeps the probe itself from leaving the file held open.
                stream?.Close();
            }

            //file is not locked
            return false;
        }

        /// <summary>
        /// Reads the height of the named field in the SFT template and returns how many lines of
        /// the data font fit in it. Opening a stamper writes ImageSFT$.pdf as a side effect. For
        /// example, height 200 with FntDataSize 10 gives 200 / 13.3 = 15.04, which truncates to 15.
        /// </summary>
        public int CalcMaxLines(string fld)
        {
            var cur = Directory.GetCurrentDirectory();
            var template = $"{cur}\\Templates\\TemplateSFT.pdf";
            var imageFileName = $"{cur}\\Templates\\ImageSFT$.pdf";

            var reader = new PdfReader(template);
            var stamper = new PdfStamper(reader,
                new FileStream(imageFileName, FileMode.Create));
            // Размеры поля
            var item = stamper.AcroFields.GetFieldItem(fld);
            // Only the first widget is measured. The RECT array is [llx, lly, urx, ury], so
            // Rectangle.Height is ury - lly.
            var widget = item.GetWidget(0);
            var rect = widget.GetAsArray(PdfName.RECT);
            var rectangle = new Rectangle(rect.GetAsNumber(0).FloatValue, rect.GetAsNumber(1).FloatValue,
                rect.GetAsNumber(2).FloatValue, rect.GetAsNumber(3).FloatValue);
            var height = rectangle.Height;

            var fsize = (float)_settings.FntDataSize;
            // Both are closed before returning, so the scratch output file is released.
            stamper.Close();
            reader.Close();

            // The cast truncates toward zero, so a partial line is never counted.
            var cnt = (int)(height / (1.33 * fsize));
            return cnt;
        }

        /// <summary>
        /// Extracts the text of every page of BlankD.pdf and concatenates it with no separator
        /// between pages.
        /// </summary>
        public static string ReadText()
        {
            var pdfReader = new PdfReader(Directory.GetCurrentDirectory() + "\\Templates\\BlankD.pdf");
            var stringBuilder = new StringBuilder();

            for (var page = 1; page <= pdfReader.NumberOfPages; page++)
            {
                ITextExtractionStrategy it =
                    new SimpleTextExtractionStrategy();
                var s = PdfTextExtractor.GetTextFromPage(pdfReader, page, it);
                // Round trip through the system default code page: any character that code page
                // cannot encode is already replaced when GetBytes runs.
                s = Encoding.UTF8.GetString(Encoding.Convert(Encoding.Default, Encoding.UTF8,
                    Encoding.Default.GetBytes(s)));
                stringBuilder.Append(s);
            }
            pdfReader.Close();

            return stringBuilder.ToString();
        }
        /// <summary>
        /// Extracts only the text of BlankD.pdf lying inside a region whose left and bottom come
        /// from fld1's rectangle and right and top from fld2's. The rectangles are read from
        /// TemplateD.pdf. Each page contributes one AppendLine, so a page with nothing in the
        /// region still adds a line break.
        /// </summary>
        public static string GetText(string fld1, string fld2)
        {
            var pdfReader = new PdfReader(Directory.GetCurrentDirectory() + "\\Templates\\BlankD.pdf");

            var prect1 = GetRectangleInsert(fld1);
            var prect2 = GetRectangleInsert(fld2);
            var rect = new Rectangle(prect1.Left, prect1.Bottom, prect2.Right, prect2.Top);
            var filters = new RenderFilter[1];
            // A single region filter. Text outside the rectangle is dropped by the
            // FilteredTextRenderListener built for each page.
            filters[0] = new RegionTextRenderFilter(rect);

            var stringBuilder = new StringBuilder();
            for (var page = 1; page <= pdfReader.NumberOfPages; page++)
            {
                // A new strategy per page, because a LocationTextExtractionStrategy accumulates
                // text and would otherwise carry earlier pages into later results.
                var strategy = new FilteredTextRenderListener(
                    new LocationTextExtractionStrategy(), filters);
                stringBuilder.AppendLine(PdfTextExtractor.GetTextFromPage(pdfReader, page, strategy));
            }
            pdfReader.Close();

            return stringBuilder.ToString();
        }

        /// <summary>
        /// Same measurement as CalcMaxLines but against TemplateD.pdf. Each call rewrites
        /// ImageD$.pdf, and GetText calls it twice.
        /// </summary>
        public static Rectangle GetRectangleInsert(string fld)
        {
            var cur = Directory.GetCurrentDirectory();
            var template = $"{cur}\\Templates\\TemplateD.pdf";
            var imageFileName = $"{cur}\\Templates\\ImageD$.pdf";

            var reader = new PdfReader(template);
            var stamper = new PdfStamper(reader,
                new FileStream(imageFileName, FileMode.Create));

            var item = stamper.AcroFields.GetFieldItem(fld);
            var widget = item.GetWidget(0);
            var rect = widget.GetAsArray(PdfName.RECT);
            var rectangle = new Rectangle(rect.GetAsNumber(0).FloatValue, rect.GetAsNumber(1).FloatValue,
                rect.GetAsNumber(2).FloatValue, rect.GetAsNumber(3).FloatValue);
            stamper.Close();
            reader.Close();
            return rectangle;
        }

        /// <summary>
        /// Linear search by Id. An unknown id yields "", which FillFields still counts as one line
        /// and writes as an empty row.
        /// </summary>
        private string FindGradeDict(int cod)
        {
            foreach (var subjectName in _SubjectNames)
            {
                if (subjectName.Id == cod)
                    return subjectName.Name;
            }

            return "";
        }

        /// <summary>
        /// Puts each space-separated word on its own line, each followed by "\n". Consecutive
        /// spaces produce empty tokens, which are skipped, so "A  B" gives "A\nB\n". A null input
        /// returns null.
        /// </summary>
        private string TokenizeFio(string fio)
        {
            char[] splitter = { ' ' };
            var result = "";

            if (fio == null)
                return null;

            var tokenFio = fio.Split(splitter);

            foreach (var token in tokenFio)
            {
                if (token != " " && token != "")
                {
                    result = result + token + "\n";
                }
            }

            return result;
        }

        /// <summary>
        /// Puts the first word on its own line and joins the rest with spaces, leaving a trailing
        /// space. "A B C" gives "A\nB C ". FillFields uses it for D2 and F5.
        /// </summary>
        private string TokenizeFioVar0(string fio)
        {
            char[] splitter = { ' ' };
            var result = "";

            if (fio == null)
                return null;

            var tokenFio = fio.Split(splitter);

            var index = 0;
            foreach (var token in tokenFio)
            {
                if (token != " " && token != "")
                {
                    if (index == 0)
                        result = result + token + "\n";
                    else
                        result = result + token + " ";
                    index++;
                }
            }

            return result;
        }

        /// <summary>
        /// Like TokenizeFio but with a blank line after each word: "A B" gives "A\n\nB\n\n".
        /// </summary>
        private string Tokenize2Fio(string fio)
        {
            char[] splitter = { ' ' };
            var result = "";

            if (fio == null)
                return null;

            var tokenFio = fio.Split(splitter);

            foreach (var token in tokenFio)
            {
                if (token != " " && token != "")
                {
                    result = result + token + "\n\n";
                }
            }

            return result;
        }
        /// <summary>
        /// Splits on line feeds, drops empty lines and writes the remaining lines double-spaced.
        /// Any '\r' before a '\n' stays at the end of its line.
        /// </summary>
        private string TokenizeString(string fld)
        {
            char[] splitter = { '\n' };
            var result = "";

            if (fld == null)
                return null;

            var tokenFld = fld.Split(splitter);

            foreach (var token in tokenFld)
            {
                if (token != " " && token != "")
                {
                    result = result + token + "\n\n";
                }
            }

            return result;
        }

        /// <summary>
        /// Maps three family names to their .ttf files in the Windows Fonts folder, with times.ttf
        /// for anything else. Identity-H lets the field text use any Unicode glyph the font has. If
        /// loading fails for any reason, the built-in Helvetica at size 8 is returned instead. The
        /// size 12 set here has no effect in FillFields, which takes only BaseFont and sets
        /// textsize separately.
        /// </summary>
        private Font CreateFontFromTtf(string fndttf)
        {
            Font newfont = null;
            string ttfFontName = null;
            switch (fndttf)
            {
                case "Arial":
                    ttfFontName = "arial.ttf";
                    break;
                case "Times New Roman":
                    ttfFontName = "times.ttf";
                    break;
                case "Courier New":
                    ttfFontName = "cour.ttf";
                    break;
                default:
                    ttfFontName = "times.ttf";
                    break;
            }
            try
            {
                var encoding = BaseFont.IDENTITY_H;
                BaseFont baseFont = BaseFont.CreateFont(System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Fonts),
                    ttfFontName), encoding, false);
                newfont = new Font(baseFont, 12, 0);

            }
            catch
            {
                newfont = FontFactory.GetFont("Helvetica", 8, 0);
            }
            return newfont;
        }

        /// <summary>
        /// Works in three stages: per-field font, size and position; data for the chosen sheet;
        /// then flattening. Closing the stamper at the end writes the output, so the stamper cannot
        /// be reused afterwards. Callers close their PdfReader only after this returns.
        /// </summary>
        public void FillFields(PdfStamper stamper, int indtab)
        {
            var formFields = stamper.AcroFields;
            float sizedata = 0;
            var arialData = CreateFontFromTtf(_settings.FntTitle.ToString());
            var regularData = CreateFontFromTtf(_settings.FntData.ToString());
            var textData = CreateFontFromTtf(_settings.FntText.ToString());
            Font ftd = null;

            if (formFields != null && formFields.Fields != null && formFields.Fields.Count > 0)
            {
                var indfld = 0;
                foreach (var field in formFields.Fields.Keys)
                {
                    var fndind = DefineFontField(field);
                    if (fndind == 0)
                    {
                        ftd = arialData;
                        sizedata = (float)_settings.FntTitleSize;
                    }

                    if (fndind == 1)
                    {
                        ftd = regularData;
                        sizedata = (float)_settings.FntDataSize;
                    }

                    if (fndind == 2)
                    {
                        ftd = textData;
                        sizedata = (float)_settings.FntTextSize;
                    }

                    // ftd is always set here, because DefineFontField only returns 0, 1 or 2.
                    formFields.SetFieldProperty(field, "textfont", ftd.BaseFont, null);
                    formFields.SetFieldProperty(field, "textsize", sizedata, null);

                    //Передвигаем на "перепечатанное" положение
                    var item = formFields.GetFieldItem(field);
                    var widget = item.GetWidget(0);
                    var rect = widget.GetAsArray(PdfName.RECT);
                    // The first letter of the field name chooses the offset pair ('D' for D, 'F'
                    // for F, 'T' for B). Other fields keep their position. Subtracting from both
                    // corners moves the field without resizing it: lly 100 and ury 120 with DTop 5
                    // become 95 and 115.
                    var curfield = field[0];
                    switch (curfield)
                    {
                        case 'D':
                            rect.Set(1, new PdfNumber(rect.GetAsNumber(1).FloatValue - _settings.DTop));
                            rect.Set(0, new PdfNumber(rect.GetAsNumber(0).FloatValue - _settings.DLeft));
                            rect.Set(3, new PdfNumber(rect.GetAsNumber(3).FloatValue - _settings.DTop));
                            rect.Set(2, new PdfNumber(rect.GetAsNumber(2).FloatValue - _settings.DLeft));

                            break;
                        case 'F':
                            rect.Set(1, new PdfNumber(rect.GetAsNumber(1).FloatValue - _settings.FTop));
                            rect.Set(0, new PdfNumber(rect.GetAsNumber(0).FloatValue - _settings.FLeft));
                            rect.Set(3, new PdfNumber(rect.GetAsNumber(3).FloatValue - _settings.FTop));
                            rect.Set(2, new PdfNumber(rect.GetAsNumber(2).FloatValue - _settings.FLeft));

                            break;
                        case 'T':
                            rect.Set(1, new PdfNumber(rect.GetAsNumber(1).FloatValue - _settings.BTop));
                            rect.Set(0, new PdfNumber(rect.GetAsNumber(0).FloatValue - _settings.BLeft));
                            rect.Set(3, new PdfNumber(rect.GetAsNumber(3).FloatValue - _settings.BTop));
                            rect.Set(2, new PdfNumber(rect.GetAsNumber(2).FloatValue - _settings.BLeft));

                            break;
                    }

                    indfld++;
                }
            }

            // Front sheet: caption, issue date, name, two text fields and a QR code drawn in the
            // D6 frame.
            if (indtab == 0) // 3 рабочий лист свидетельства(диплома)
            {
                formFields.SetField("D4", _settings.Caption);

                string day, month, snum;
                // Zero-pads single-digit days, so 7 becomes "07" while 12 stays "12".
                if (_dip.D1.Day <= 9)
                    day = "0" + _dip.D1.Day;
                else
                    day = _dip.D1.Day.ToString();
                // D1.Month runs 1–12, so Month - 1 is always a valid index into the 12 names.
                month = _months[_dip.D1.Month - 1];
                snum = _dip.D1.Year.ToString();

                formFields.SetField("D1", day + " " + month + " " + snum + " года");

                // The first word goes on the field's first line and the remaining words on the
                // next.
                var fiotokenize = TokenizeFioVar0(_dip.D2);

                formFields.SetField("D2", fiotokenize);
                formFields.SetField("D3", _dip.D3);
                formFields.SetField("D5", _dip.D5);

                // D6 is used only as the frame for the QR image. When GetFieldPositions returns
                // null, no code is drawn.
                var dframe = formFields.GetFieldPositions("D6");
                if (dframe != null)
                {
                    var dwidth = dframe[0].position.Width;
                    var dheight = dframe[0].position.Height;
                    var drect = dframe[0].position;

                    // The payload joins D2, D7, F4 and the formatted date with underscores. It is
                    // encoded at error-correction level Q with 8 pixels per module, then decoded
                    // from Base64 into an iText image.
                    var qrText = _dip.D2 + "_" + _dip.D7 + "_" + _dip.F4 + "_" + day + " " + month + " " + snum;
                    var gen = new QRCoder.QRCodeGenerator();
                    var data = gen.CreateQrCode(qrText, QRCoder.QRCodeGenerator.ECCLevel.Q);
                    var qRcode = new QRCoder.Base64QRCode(data);

                    var qrCodeImage = qRcode.GetGraphic(8);
                    var gr = iTextSharp.text.Image.GetInstance(Convert.FromBase64String(qrCodeImage));
                    // Width and height are scaled independently to fill the D6 rectangle exactly,
                    // so a non-square frame stretches the code.
                    gr.ScaleAbsoluteWidth(dwidth);
                    gr.ScaleAbsoluteHeight(dheight);
                    gr.SetAbsolutePosition(drect.Left, drect.Bottom);
                    // Drawn on page 1 over the existing content, before flattening.
                    stamper.GetOverContent(1).AddImage(gr);
                }
            }
            else // 4-ый лист приложения к диплому
            {
                // Supplement sheet: header fields, two dates, and the subject/mark table split
                // across T1/T2 and T3/T4.
                var splitter = new[] { '\n' };
                formFields.SetField("F1", _dip.F1);

                string day, month, snum;
                if (_dip.D1.Day <= 9)
                    day = "0" + _dip.D1.Day;
                else
                    day = _dip.D1.Day.ToString();
                month = _months[_dip.D1.Month - 1];
                snum = _dip.D1.Year.ToString();
                formFields.SetField("F2", day + " " + month + " " + snum + " года");
                // F3 takes the same D5 value used on the front sheet.
                formFields.SetField("F3", _dip.D5);
                formFields.SetField("F4", _dip.F4);

                var fiotokenize = TokenizeFioVar0(_dip.D2);
                formFields.SetField("F5", fiotokenize);

                // F6 uses its own date with the same dd <month> yyyy format.
                if (_dip.F6.Day <= 9)
                    day = "0" + _dip.F6.Day;
                else
                    day = _dip.F6.Day.ToString();
                month = _months[_dip.F6.Month - 1];
                snum = _dip.F6.Year.ToString();
                formFields.SetField("F6", day + " " + month + " " + snum + " года");

                // Line capacity of the T1 column, which decides when rows move to the second
                // table.
                var nlines = CalcMaxLines("T1");

                var t1Text = new StringBuilder();
                var t2Text = new StringBuilder();
                var ccnt = 0;
                var nextpart = false;
                // T1/T3 receive subject names and T2/T4 the marks, line by line. The line count is
                // checked before the current subject is appended, so the subject that reaches the
                // limit starts the second table. With nlines 15 and one-line names, subjects 1–14
                // go to T1/T2 and subject 15 onward to T3/T4. After the first split, nothing
                // further is checked.
                foreach (var mark in _dip.SubjectGrades)
                {
                    var tSub = FindGradeDict(mark.NameId);

                    // A subject name may contain line feeds. An empty name still counts as one
                    // line.
                    var fLines = tSub.Split(splitter).Length;
                    ccnt += fLines;
                    if (ccnt >= nlines && !nextpart)
                    {
                        formFields.SetField("T1", t1Text.ToString());
                        formFields.SetField("T2", t2Text.ToString());
                        nextpart = true;
                        t1Text.Clear();
                        t2Text.Clear();
                    }

                    t1Text.Append(tSub).AppendLine();

                    // The mark text comes from the MarkType member name. A leading '_' means
                    // character 1 is written first and the rest goes in parentheses, with a
                    // trailing '_' turned into '.'. So "_5abc_" gives "5 (abc.)", "_5abc" gives "5
                    // (abc)", and "abc_" without the leading '_' gives "abc.".
                    var tMark = (MarkType)mark.MarkId;
                    var tMarkStr = tMark.ToString();
                    if (tMarkStr[0] == '_')
                    {
                        var prefix = "";
                        var last = tMarkStr.Length - 1;
                        if (tMarkStr[last] == '_')
                            prefix = $"{tMarkStr[1]} ({tMarkStr.Substring(2, last - 2)}.)";
                        else
                            prefix = $"{tMarkStr[1]} ({tMarkStr.Substring(2, last - 1)})";

                        t2Text.Append(prefix).AppendLine();
                    }
                    else
                    {
                        if (tMarkStr[tMarkStr.Length - 1] == '_')
                        {
                            var prefix = tMarkStr.Substring(0, tMarkStr.Length - 1) + ".";
                            t2Text.Append(prefix).AppendLine();
                        }
                        else
                            t2Text.Append(tMarkStr).AppendLine();
                    }

                    // Pads the mark column with blank lines so the next mark lines up with the
                    // next subject when a name spans several lines.
                    for (var nls = 1; nls < fLines; nls++)
                    {
                        t2Text.AppendLine();
                    }
                }

                // With no overflow, everything goes into T1/T2 and T3/T4 keep their template
                // values.
                if (nextpart)
                {
                    formFields.SetField("T3", t1Text.ToString());
                    formFields.SetField("T4", t2Text.ToString());
                }
                else
                {
                    formFields.SetField("T1", t1Text.ToString());
                    formFields.SetField("T2", t2Text.ToString());
                }
            }

            // Flattening turns the filled fields and their appearances into static page content.
            stamper.FormFlattening = true;
            stamper.Close();
        }

        /// <summary>
        /// Builds a preview: fills the template into a TemplateX$ file, overlays it on the blank
        /// background into a CheckX$ file, and starts a process for that file.
        /// </summary>
        public void Check(int indtab)
        {
            var cur = Directory.GetCurrentDirectory();
            string template, imageFileName, blank;
            string imageFileName2 = null;
            if (indtab == 0)
            {
                blank = cur + "\\Templates\\BlankD.pdf";
                template = cur + "\\Templates\\TemplateD.pdf";
                imageFileName = cur + "\\Templates\\TemplateD$.pdf";
                imageFileName2 = cur + "\\Templates\\CheckD$.pdf";
            }
            else
            {
                blank = cur + "\\Templates\\BlankSFT.pdf";
                template = cur + "\\Templates\\TemplateSFT.pdf";
                imageFileName = cur + "\\Templates\\TemplateSFT$.pdf";
                imageFileName2 = cur + "\\Templates\\CheckSFT$.pdf";
            }

            // Locks are checked only when the preview already exists. If it is still held open,
            // FileMode.Create in MergeTwoPdfsToSingle would fail.
            if (File.Exists(imageFileName2))
            {
                if (IsFileLocked(new FileInfo(imageFileName2)))
                {
                    MessageBox.Show("Завершите программу просмотра(печати) документа!!!");
                    return;
                }

                if (IsFileLocked(new FileInfo(template)))
                {
                    MessageBox.Show("Завершите программу просмотра(печати) документа!!!");
                    return;
                }
            }

            // The stamper owns the FileStream it is given, and FillFields closes it.
            var reader = new PdfReader(template);
            var stamper = new PdfStamper(reader, new FileStream(imageFileName, FileMode.Create));

            FillFields(stamper, indtab);
            reader.Close();
            // The front sheet merges one page. The supplement passes true, so both its blank and
            // filled files need a second page.
            if (indtab == 0)
                MergeTwoPdfsToSingle(blank, imageFileName, imageFileName2, false);
            else
                MergeTwoPdfsToSingle(blank, imageFileName, imageFileName2, true);

            System.Diagnostics.Process fileProcess = new System.Diagnostics.Process();
            var procInfo = new System.Diagnostics.ProcessStartInfo();
            procInfo.WindowStyle = System.Diagnostics.ProcessWindowStyle.Normal;
            procInfo.FileName = imageFileName2;
            fileProcess.StartInfo = procInfo;
            fileProcess.Start();
        }

        /// <summary>
        /// Creates outputFile with the page size of inputFile1's first page. On each page it draws
        /// the first file's page and then the second file's page at the origin, so the second is
        /// drawn on top. When twop is set, page 2 of each file is added the same way.
        /// </summary>
        public static void MergeTwoPdfsToSingle(string inputFile1, string inputFile2, string outputFile, bool twop)
        {
            var firstContent = new PdfReader(inputFile1);
            var secondContent = new PdfReader(inputFile2);
            var document = new Document();
            try
            {
                var pdfWriter = PdfWriter.GetInstance(document, new FileStream(outputFile, FileMode.Create));

                document.Open();

                var directContent = pdfWriter.DirectContent;
                document.SetPageSize(firstContent.GetPageSize(1));
                document.NewPage();

                var page = pdfWriter.GetImportedPage(firstContent, 1);
                PdfImportedPage page2;

                var page11 = pdfWriter.GetImportedPage(secondContent, 1);
                directContent.AddTemplate(page, 0, 0);
                directContent.AddTemplate(page11, 0, 0);
                if (twop)
                {
                    page2 = pdfWriter.GetImportedPage(firstContent, 2);
                    var page22 = pdfWriter.GetImportedPage(secondContent, 2);
                    document.NewPage();
                    directContent.AddTemplate(page2, 0, 0);
                    directContent.AddTemplate(page22, 0, 0);
                }
            }
            catch (Exception)
            {
                // Rethrows unchanged, so the finally block is the only added behaviour.
                throw;
            }
            finally
            {
                // The document and both readers are closed on success and on failure.
                document.Close();
                firstContent.Close();
                secondContent.Close();
            }
        }

        /// <summary>
        /// Draws page 1 of pdf beneath the existing content of every page of src and returns the
        /// resulting bytes.
        /// </summary>
        public byte[] AddQrCode(byte[] src, byte[] pdf)
        {
            //Image
            var readerpicture = new PdfReader(src);
            //Document
            var readerdocument = new PdfReader(pdf);

            using (var memoryStream = new MemoryStream())
            {
                var stamper = new PdfStamper(readerpicture, memoryStream);

                var page = stamper.GetImportedPage(readerdocument, 1);
                var number_of_pages = readerpicture.NumberOfPages;

                for (int sheet = 1; sheet <= number_of_pages; sheet++)
                {
                    stamper.GetOverContent(sheet);

                    // Under-content places the imported page behind everything already on each
                    // page.
                    stamper.GetUnderContent(sheet).AddTemplate(page, 0, 0);
                }
                stamper.Close();
                readerpicture.Close();
                readerdocument.Close();
                // MemoryStream.ToArray still returns the data after the stream has been closed.
                return memoryStream.ToArray();
            }
        }

        /// <summary>
        /// Same file selection, lock checks and filling as Check, but without the background merge:
        /// the filled PrintX$ file is started directly.
        /// </summary>
        public void Print(int indtab)
        {
            var cur = Directory.GetCurrentDirectory();
            string template, imageFileName;
            if (indtab == 0)
            {
                template = cur + "\\Templates\\TemplateD.pdf";
                imageFileName = cur + "\\Templates\\PrintD$.pdf";
            }
            else
            {
                template = cur + "\\Templates\\TemplateSFT.pdf";
                imageFileName = cur + "\\Templates\\PrintSFT$.pdf";
            }

            // Locks are only checked when a previous output exists. A viewer holding it open would
            // make FileMode.Create fail.
            if (File.Exists(imageFileName))
            {
                if (IsFileLocked(new FileInfo(imageFileName)))
                {
                    MessageBox.Show("Завершите программу просмотра(печати) документа!!!");
                    return;
                }

                if (IsFileLocked(new FileInfo(template)))
                {
                    MessageBox.Show("Завершите программу просмотра(печати) документа!!!");
                    return;
                }
            }

            var reader = new PdfReader(template);
            var stamper = new PdfStamper(reader, new FileStream(imageFileName, FileMode.Create));

            // FillFields closes the stamper, which writes imageFileName before it is opened below.
            FillFields(stamper, indtab);

            reader.Close();

            System.Diagnostics.Process fileProcess = new System.Diagnostics.Process();
            var procInfo = new System.Diagnostics.ProcessStartInfo();
            procInfo.WindowStyle = System.Diagnostics.ProcessWindowStyle.Normal;
            procInfo.FileName = imageFileName;
            fileProcess.StartInfo = procInfo;
            fileProcess.Start();
        }
        #endregion
    }
}
