/*
 * Lays a PDF's pages out as a booklet of folded sheets. Create opens the file as a form, rounds
 * the page count up to a multiple of four, and adds a front and a back landscape page for each
 * sheet, drawing source pages into the left and right halves. Each sheet puts the lowest unused
 * pages on its inner halves and the highest on its outer halves. Padding slots stay blank on the
 * first sheets.
 */
using PdfSharp;
using PdfSharp.Pdf;
using PdfSharp.Drawing;

namespace PDFBooklet
{
    /// <summary>
    /// Lays the pages of a PDF out as a booklet of folded sheets.
    /// </summary>
    public static class Booklet
    {
        public static PdfDocument Create(string filename)
        {
            PdfDocument doc =new PdfDocument();
            doc.PageLayout = PdfPageLayout.SinglePage;

            XGraphics gfx;
            XRect leftrect;

            XPdfForm form = XPdfForm.FromFile(filename);
            double swidth = form.PixelWidth;
            double sheight = form.PixelHeight;
            int pcount =form.PageCount;
            // add dummy pages to the booklet
            int blocks = pcount / 4;
            // This rounds up. For example, 6 pages give 1 block, which is then raised to 2, so
            // there are 8 slots and 2 blanks.
            if (blocks * 4 < pcount)
                blocks++;
            int totalpages = blocks * 4;
            int dummycount = totalpages - pcount;

            for (int p = 1; p <= blocks; p++)
            {
                PdfPage page = doc.AddPage();
                page.Orientation = PageOrientation.Landscape;
                // Each output page holds two source pages side by side, so it is twice the source
                // width.
                page.Width = (XUnit)(2*swidth);
                page.Height = (XUnit)sheight;
                double width = (double)page.Width;
                double height = (double)page.Height;
                gfx = XGraphics.FromPdfPage(page);

                // Slots past pcount are the outer ones, numbered totalpages, totalpages-1 and so
                // on, and the first sheets reach them first. Blanks are spent here until
                // dummycount runs out.
                if (dummycount <= 0)
                {
                    // For p=2 with 8 slots, this is page 6.
                    form.PageNumber = totalpages+2*(1-p);
                    leftrect = new XRect(0.0, 0.0,width/2.0,height);
                    gfx.DrawImage(form, leftrect);
                }
                else
                    dummycount--;

                form.PageNumber = 2*p-1;
                XRect rightrect = new XRect(width/2.0, 0.0,width/2.0,height);
                gfx.DrawImage(form, rightrect);

                page = doc.AddPage();
                page.Orientation = PageOrientation.Landscape;
                page.Width = (XUnit)(2*swidth);
                page.Height = (XUnit)sheight;
                gfx = XGraphics.FromPdfPage(page);

                form.PageNumber = 2*p;
                leftrect = new XRect(0.0, 0.0,width/2.0,height);
                gfx.DrawImage(form, leftrect);

                if (dummycount <= 0)
                {
                    // For p=2 with 8 slots, this is page 5.
                    form.PageNumber = totalpages+1-2*p;
                    rightrect = new XRect(width/2.0, 0.0,width/2.0,height);
                    gfx.DrawImage(form, rightrect);
                }
                else
                    dummycount--;
            }
            return doc;
        }
    }
}
