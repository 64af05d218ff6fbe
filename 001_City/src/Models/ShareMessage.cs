/*
 * Plain data holder for the title, text and URL of a share.
 */
namespace City.Models
{
    public class ShareMessage
    {
        public string Title { get; set; }
        public string Text { get; set; }
        public string Url { get; set; }
    }
}
