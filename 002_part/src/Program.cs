/*
 * Converts a plain-text report into a PDF, drawing each input line in a monospaced font. Main
 * reads the file line by line, starts a new page at a form-feed line, and may split a line at a
 * separator into two separately placed parts. It then places an optional image under the last line
 * and saves.
 */
using System;
using System.IO;
using PdfSharp.Pdf;  
using PdfSharp.Drawing;
using PdfSharp.Fonts;

class Program
{
    static void Main(string[] args)
    {
        string s = null;
        TextReader reader = new StreamReader("sestava.txt");
        int y = 20, odskok = 12, idred;
        string hh = "", pp = "";

        // A line equal to a single form feed starts a new page, and a character with code 1
        // separates a line's left part from its right part.
        string stransestava = "" + (char)12, oddelovac = "" + (char)1;

        // Create a new PDF document
        PdfDocument dokument = new PdfDocument();
        dokument.Info.Title = "TXT to PDF";

        // Create an empty page
        PdfPage stranka = dokument.AddPage();

        // Get an XGraphics object for drawing
        XGraphics grafika = XGraphics.FromPdfPage(stranka);
        XPdfFontOptions opt = new XPdfFontOptions(PdfFontEncoding.Unicode, PdfFontEmbedding.Default);
        GlobalFontSettings.UseWindowsFontsUnderWindows = true;
        GlobalFontSettings.FallbackFontResolver = new LiberationFontResolver();
        // Create a font
        XFont fontNoSpace = new XFont("Courier New", 10, XFontStyleEx.Regular, opt);
        while (true)
        {
            s = reader.ReadLine();
            if (s == null) break;
            if (s == stransestava) 	// A new page
            {
                stranka = dokument.AddPage();
                grafika = XGraphics.FromPdfPage(stranka);
                // Drawing still runs for this line, so the next line lands at y = 12.
                y = 0;
            }

            hh = s;
            pp = "";
            if (s.Contains(oddelovac))
            {
                idred = s.IndexOf(oddelovac);
                hh = s.Substring(0, idred);
                pp = s.Substring(idred + 1);
            }
            grafika.DrawString(hh, fontNoSpace, XBrushes.Black, 20, y);

            if (pp.Length > 0)
            {
                // The first three characters of the right part give its column, for example
                // "005Total" draws "Total" at x = 5*7+10 = 45.
                idred = VAL(pp, 0, 3) * 7 + 10;
                pp = pp.Substring(3);
                grafika.DrawString(pp, fontNoSpace, XBrushes.Black, idred, y);
            }
            y += odskok;
        }

        if (File.Exists("sestava.jpg"))
        {
            XImage logo = XImage.FromFile("sestava.jpg");
            // The image goes on the final page, two line spacings below where the next line would
            // start.
            grafika.DrawImage(logo, 30, y + 2 * odskok, 300, 50);
        }
        // Save the document
        String nazev = "sestava.pdf";
        dokument.Save(nazev);
        reader.Close();
        reader = null;
    }


    /// <summary>
    /// A length of zero takes the rest of the string, and a positive length takes that many
    /// characters.
    /// </summary>
    static int VAL(string h1, int od, int delka)
    {
        int odpoved = 0;
        string pom = null;
        if (delka > 0) pom = h1.Substring(od, delka);
        if (delka == 0) pom = h1.Substring(od);
        odpoved = int.Parse(pom);
        return odpoved;
    }

}
