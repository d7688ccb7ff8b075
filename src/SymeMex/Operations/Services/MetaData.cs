namespace SymeMex.Operations.Services
{
    using System.IO;
    using System.Xml;
    using System.Xml.Serialization;

    /// <summary>
    /// What the upload tells the server about a results file; ToString gives the XML it sends.
    /// </summary>
    public class MetaData
    {
        public int NoOfCases { get; set; }

        public override string ToString()
        {
            var text = new StringWriter();
            using (var writer = XmlWriter.Create(text, new XmlWriterSettings { OmitXmlDeclaration = true }))
            {
                new XmlSerializer(typeof(MetaData)).Serialize(writer, this, new XmlSerializerNamespaces(new[] { XmlQualifiedName.Empty }));
            }
            return text.ToString();
        }
    }
}
