namespace Solderel.Android
{
    /// <summary>
    /// The height a webhook post's web view measured for its content, kept per post so a recycled
    /// row gets the right height back before the page has loaded again.
    /// </summary>
    public class WebhookHeightMgmt
    {
        public string PostId { get; set; }
        public int Height { get; set; }
    }
}
