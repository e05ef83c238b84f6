/*
 * Signs an XML file in place with an enveloped RSA-SHA256 XML signature. Main loads a PFX named by
 * args[0] with password args[1], copies its private key into a fresh provider, loads the input
 * XML, signs the whole document with exclusive canonicalization, attaches key info, then appends
 * the signature to the root and writes a new file.
 */
using System;
using System.Xml; 
using System.Text; 
using System.Security; 
using System.Security.Cryptography; 
using System.Security.Cryptography.X509Certificates; 
using System.Security.Cryptography.Xml; 
using System.Deployment.Internal.CodeSigning;

public class CreateDSAKeyPair
{

    static void Main(string[] args)
    {
     // sign with RSAPKCS1SHA256SignatureDescription
        Type t = typeof(System.Deployment.Internal.CodeSigning.RSAPKCS1SHA256SignatureDescription);
        // Mapping the SHA-256 signature URI to this description lets SignedXml resolve the method
        // set below; without it ComputeSignature cannot find the algorithm.
        CryptoConfig.AddAlgorithm(t, "http://www.w3.org/2001/04/xmldsig-more#rsa-sha256"); 
        
        X509Certificate2 subjecUser = new X509Certificate2(@"C:\OpenSSL\bin\erecept\" + args[0] + ".pfx", args[1], X509KeyStorageFlags.Exportable);
        // Export with the private part works only because the certificate was loaded with the
        // Exportable flag.
        string subjectUserPrivateKey = subjecUser.PrivateKey.ToXmlString(true);
        RSACryptoServiceProvider cryptoUser = new RSACryptoServiceProvider(new CspParameters(24));
        // The imported key is not kept in the key container after the provider is released.
        cryptoUser.PersistKeyInCsp = false;
        cryptoUser.FromXmlString(subjectUserPrivateKey);
      
        string filenameUser = @"C:\OpenSSL\bin\erecept\z_test.xml";      // celkovy xml
        string outputFile = @"C:\OpenSSL\bin\erecept\z_testSign.xml";    // podpisane celkovy xml
        
        XmlDocument doc = new XmlDocument();
        // Whitespace must be kept so the written file canonicalizes to the same bytes that were
        // digested.
        doc.PreserveWhitespace = true;
        XmlTextReader reader = new XmlTextReader(filenameUser);
        // With no resolver, external DTDs and entities are not fetched while loading.
        reader.XmlResolver = null;
        doc.Load(reader);
          
      // Create a SignedXml object.
        SignedXml signedXmlUser = new SignedXml(doc);
       // Assign the RSA key to the SignedXml object.
        signedXmlUser.SigningKey = cryptoUser;
      // Sign with SHA256    
        signedXmlUser.SignedInfo.SignatureMethod = "http://www.w3.org/2001/04/xmldsig-more#rsa-sha256"; 
     // Set up the SignedXml.SignedInfo.CanonicalizationMethod property (http://www.w3.org/2001/10/xml-exc-c14n#WithComments) 
        signedXmlUser.SignedInfo.CanonicalizationMethod = SignedXml.XmlDsigExcC14NWithCommentsTransformUrl; 
     // Create a reference to be signed.
        Reference referenceUser = new Reference();      
        // The signature ends up inside the signed document, so it must be removed from the digest
        // input.
        referenceUser.AddTransform(new  XmlDsigEnvelopedSignatureTransform()); 
        referenceUser.AddTransform(new XmlDsigExcC14NTransform());
        // An empty URI references the whole document.
        referenceUser.Uri = ""; 
     // Digest SHA256
        referenceUser.DigestMethod = "http://www.w3.org/2001/04/xmlenc#sha256";                
        signedXmlUser.AddReference(referenceUser);

    // VYTVORENI KEYINFO SLOZKY   
        KeyInfo keyInfoUser = new KeyInfo();

     // public key
        RSACryptoServiceProvider userPublicKeyXmlFormat = ((RSACryptoServiceProvider)subjecUser.PublicKey.Key);
        RSAKeyValue rsaKeyUserInfo = new RSAKeyValue(userPublicKeyXmlFormat);                // Add the key to the RSAKeyValue KeyInfo       
        keyInfoUser.AddClause(rsaKeyUserInfo);
       
     // we have the X509 object       
        keyInfoUser.AddClause(new KeyInfoX509Data(subjecUser));
        // This second X509Data clause also carries issuer name and serial number, so KeyInfo holds
        // the key value and two X509Data entries.
        KeyInfoX509Data userKeyInfoClause = new KeyInfoX509Data(subjecUser);
        userKeyInfoClause.AddIssuerSerial(subjecUser.IssuerName.Name, subjecUser.SerialNumber);        
        keyInfoUser.AddClause(userKeyInfoClause);
        
     // Add the KeyInfo object to the SignedXml object.
        signedXmlUser.KeyInfo = keyInfoUser;
        signedXmlUser.ComputeSignature();
        XmlElement xmlSignature = signedXmlUser.GetXml();
        // ImportNode is needed because GetXml returns an element owned by another document.
        doc.DocumentElement.AppendChild(doc.ImportNode(xmlSignature, true));
        // UTF8Encoding(false) writes no byte order mark.
        XmlTextWriter xmlWriter = new XmlTextWriter(outputFile, new UTF8Encoding(false));

        doc.WriteTo(xmlWriter);
        xmlWriter.Close();
    }
}
