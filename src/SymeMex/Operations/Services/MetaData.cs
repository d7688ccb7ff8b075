namespace SymeMex.Operations.Services
{
    using System.IO;
    using System.Xml.Serialization;

    /// <summary>
    /// What the upload tells the server about a results file; ToString gives the XML it sends.
    /// </summary>
    public class MetaData
    {
        public int NoOfCases { get; set; }

        public override string ToString()
        {
            using (var writer = new StringWriter())
            {
                new XmlSerializer(typeof(MetaData)).Serialize(writer, this);
                return writer.ToString();
            }
        }
    }
}
