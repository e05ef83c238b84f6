// Stand-in for the Windows font folder that PDFsharp 1.x read through GDI and Linux lacks:
// every face resolves to Liberation Mono (Debian's fonts-liberation), which has Courier New's metrics.
using System.IO;
using PdfSharp.Fonts;

class LiberationFontResolver : IFontResolver
{
    public FontResolverInfo ResolveTypeface(string familyName, bool isBold, bool isItalic)
    {
        // Unlike the Windows font folder, bold and italic requests also get this one regular face.
        return new FontResolverInfo("LiberationMono-Regular");
    }

    public byte[] GetFont(string faceName)
    {
        return File.ReadAllBytes("/usr/share/fonts/truetype/liberation/" + faceName + ".ttf");
    }
}
