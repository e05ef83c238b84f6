/*
 * Tests run the built programs erecept.exe and part.exe under mono in a fresh temporary folder,
 * then inspect the files they write there. The signing test puts a PFX certificate and a
 * prescription XML under the Erecept path and passes two arguments. It then checks the signed
 * output against that certificate and its issuer name. The report test writes a text file
 * containing a form feed and expects a two-page PDF, whose second page has an image resource only
 * when a logo file was supplied.
 */
using System;
using System.Diagnostics;
using System.IO;
using PdfSharp.Pdf;
using PdfSharp.Pdf.IO;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography.Xml;
using System.Xml;
using Xunit;

public class JobTests
{
    static readonly string Here = AppDomain.CurrentDomain.BaseDirectory;
    const string Erecept = @"C:\OpenSSL\bin\erecept\";

    // Starts the built program with mono in a fresh folder, as its users run it.
    static void Run(string exe, string folder, string args = "")
    {
        // The exe path is quoted so spaces in the base directory survive, while args are appended
        // unquoted. WorkingDirectory is the test folder, so relative output lands there.
        var start = new ProcessStartInfo("mono", "\"" + Path.Combine(Here, exe) + "\" " + args) { WorkingDirectory = folder, UseShellExecute = false };
        using (Process p = Process.Start(start))
        {
            // ExitCode is only readable after the process exits.
            p.WaitForExit();
            Assert.Equal(0, p.ExitCode);
        }
    }

    static string NewFolder()
    {
        string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        Directory.CreateDirectory(folder);
        return folder;
    }

    [Fact]
    public void EreceptSignsPrescriptionWithPfxCertificate()
    {
        string folder = NewFolder();
        File.Copy(Path.Combine(Here, "data", "lekar.pfx"), Path.Combine(folder, Erecept + "lekar.pfx"));
        File.WriteAllText(Path.Combine(folder, Erecept + "z_test.xml"), "<Recept>\n  <Pacient>Jiří Novák</Pacient>\n</Recept>\n");

        Run("erecept.exe", folder, "lekar heslo");

        // PreserveWhitespace keeps the whitespace the signature digest covered; dropping it would
        // make CheckSignature fail.
        var doc = new XmlDocument { PreserveWhitespace = true };
        doc.Load(new StringReader(File.ReadAllText(Path.Combine(folder, Erecept + "z_testSign.xml"))));
        var signed = new SignedXml(doc);
        signed.LoadXml((XmlElement)doc.GetElementsByTagName("Signature", SignedXml.XmlDsigNamespaceUrl)[0]);
        var cert = new X509Certificate2(Path.Combine(Here, "data", "lekar.pfx"), "heslo");
        // True means verify only the signature, without building the certificate chain.
        Assert.True(signed.CheckSignature(cert, true));
        Assert.Equal(cert.IssuerName.Name, doc.GetElementsByTagName("X509IssuerName", SignedXml.XmlDsigNamespaceUrl)[0].InnerText);
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void PartWritesReportPagesWithLogoUnderLastLine(bool withLogo)
    {
        string folder = NewFolder();
        File.WriteAllText(Path.Combine(folder, "sestava.txt"), "Sestava příjmů\n\f\nCelkem\x01030125,00\n");
        if (withLogo) File.Copy(Path.Combine(Here, "data", "sestava.jpg"), Path.Combine(folder, "sestava.jpg"));

        Run("part.exe", folder);

        PdfDocument pdf = PdfReader.Open(Path.Combine(folder, "sestava.pdf"), PdfDocumentOpenMode.Import);
        // The form feed splits the text into two pages.
        Assert.Equal(2, pdf.PageCount);
        Assert.Equal(withLogo, pdf.Pages[1].Resources.Elements.ContainsKey("/XObject"));
    }
}
