namespace Solderel.Android
{
    /// <summary>
    /// A signed-in account kept on the device so the user can switch back to it; the list is
    /// stored as JSON in Settings.lstSwitchProfile.
    /// </summary>
    public class SwitchProfile
    {
        public string ProfileId { get; set; }
        public string DisplayName { get; set; }
        public string ProfileEmail { get; set; }
        public string ProfilePhone { get; set; }
        public string ProfileImage { get; set; }
        public string ProfileRole { get; set; }
        public string ProfileAuthToken { get; set; }
    }
}
