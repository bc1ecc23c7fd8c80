using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using PdfSharp.Drawing;
using PdfSharp.Pdf;
using PdfSharp.Pdf.IO;
using Xunit;

namespace PDFBooklet.Tests
{
    public class BookletTests
    {
        [Fact]
        public void Create_LaysSixPagesOutAsTwoFoldedSheetsWithBlankHalves()
        {
            // Source page n is 400 + n points wide, so the bounding box of the form
            // that draws it on a booklet page tells which page it is.
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".pdf");
            PdfDocument source = new PdfDocument();
            for (int n = 1; n <= 6; n++)
            {
                PdfPage page = source.AddPage();
                page.Width = XUnit.FromPoint(400 + n);
                page.Height = XUnit.FromPoint(300);
            }
            source.Save(path);

            // Saved and read back as the program saves it, which writes out the drawings.
            MemoryStream saved = new MemoryStream();
            try { Booklet.Create(path).Save(saved); }
            finally { File.Delete(path); }
            PdfDocument doc = PdfReader.Open(saved, PdfDocumentOpenMode.ReadOnly);

            Assert.Equal(4, doc.PageCount);
            string[] halves = doc.Pages.Cast<PdfPage>().Select(page =>
            {
                Assert.Equal(802, page.Width.Point);
                Assert.Equal(300, page.Height.Point);
                string content = page.Contents.Elements.GetDictionary(0).Stream.ToString();
                PdfDictionary forms = page.Resources.Elements.GetDictionary("/XObject");
                string[] half = { "blank", "blank" };
                foreach (Match m in Regex.Matches(content, @"(\S+) 0 cm 100 Tz (/Fm\d+) Do"))
                {
                    var box = (PdfArray)forms.Elements.GetDictionary(m.Groups[2].Value).Elements["/BBox"];
                    half[m.Groups[1].Value == "0" ? 0 : 1] = (box.Elements.GetReal(2) - 400).ToString();
                }
                return string.Join("|", half);
            }).ToArray();
            Assert.Equal(new[] { "blank|1", "2|blank", "6|3", "4|5" }, halves);
        }
    }
}
