/*
 * Maps a user's subscription payload: an html string, a sponsorshipSetting object, mediaLimits
 * counters, an accountLevel string and an isPremium flag. Newtonsoft binds each one to the key in
 * its attribute.
 */
using Newtonsoft.Json;
using SQLite;

namespace Solderel.Core
{
	public class UserSubscription
	{
		[JsonProperty("html")]
		public string html { get; set; }

		[JsonProperty("sponsorshipSetting")]
		public SponsorshipSetting sponsorshipSetting { get; set; }

		[JsonProperty("mediaLimits")]
		public MediaLimits mediaLimits { get; set; }

		[JsonProperty("accountLevel")]
		public string accountLevel { get; set; }

		[JsonProperty("isPremium")]
		public bool isPremium { get; set; }
	}

	public class SponsorshipSetting
	{
		[JsonProperty("message")]
		public string message { get; set; }

		[JsonProperty("enableToggle")]
		public bool enableToggle { get; set; }

		[JsonProperty("upSellDeepLink")]
		public string upSellDeepLink { get; set; }

		[JsonProperty("sponsorshipEnabled")]
		public bool sponsorshipEnabled { get; set; }
	}

	/// <summary>
	/// max and used are separate ints. The remaining allowance, for example max 10 and used 4
	/// giving 6, is not computed here.
	/// </summary>
	public class MediaLimits
	{
		[JsonProperty("max")]
		public int max { get; set; }

		[JsonProperty("used")]
		public int used { get; set; }

		[JsonProperty("maxLimitDisplayName")]
		public string maxLimitDisplayName { get; set; }
	}
}
