/*
 * Holds one email alert: recipient address, subject, body text and whether the body is HTML.
 */
namespace SymeMex.Models
{
    public class CEmailAlert
    {
        public string Address { get; set; }
        public string Subject { get; set; }
        public string Body { get; set; }
        public bool IsHtml { get; set; }
    }
}
