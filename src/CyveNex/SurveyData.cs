/*
 * Plain record describing a survey entry, shown by its displayname through ToString.
 */
using System.Windows;
using System.Xml.Serialization;

namespace CyveNex
{
    public class SurveyData
    {
        public string folder { get; set; }
        public string displayname { get; set; }
        public string name { get; set; }
        public string msf { get; set; }
        public bool HasPartials { get; set; }

        public override string ToString()
        {
            return this.displayname;
        }

    }
}
