/*
 * Account settings calls cover email settings, the user's external calendars, Twitter sign-in
 * links and a list of Facebook entries. Calendar changes post to a calendars path under an id. On
 * success they reload all calendars through GetCalendarsAsync, delete the local row, or store the
 * returned calendar through InsertExternalCalendars. Twitter calls return a redirect URL, then
 * load the verification URL before starting a profile refresh. Facebook data arrives as named
 * groups of items, and ParseFacebook flattens it into one list of header and item entries. Each
 * method catches and logs exceptions raised inside its try block instead of rethrowing them.
 */
using System;
using System.Collections.Generic;
using Solderel.Core.ModelJson;
using Newtonsoft.Json.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace Solderel.Core
{
    public partial class APIClient
    {
        /// <summary>
        /// Posts the payload to the profile path without a version prefix and refreshes the profile
        /// on success. Success means the status text is not exactly "failed", compared
        /// case-sensitively; a missing status field makes ToString fail on null, which the catch
        /// logs before false is returned.
        /// </summary>
        public async Task<bool> UpdateEmailSettingAsync(JObject payload)
        {
            try
            {
                JObject response = await ProcessRequestAsync(Comman.Profile.ProfileId + "/profile", JsonConstant.APPLICATION_JSON, JsonConstant.POST, payload);
                if (response["status"].ToString() != "failed")
                {
                    await RefreshProfileAsync(false);
                    return true;
                }
            }
            catch (Exception Ex)
            {
                Console.Error.WriteLine(Ex);
            }
            return false;
        }



        #region Update All External Calendar : NEW API

        /// <summary>
        /// On success the whole calendar list is reloaded through GetCalendarsAsync rather than
        /// patched locally, and true is returned only after that reload finishes. There is no
        /// HasValues check, so a response without a status throws on Equals and the catch returns
        /// false.
        /// </summary>
        public async Task<bool> UpdateAllExternalCalendarAsync(JObject payload, bool isDemo = false)
        {
            try
            {
                var url = $"{Comman.Profile.ProfileId}/calendars";
                var response = await ProcessRequestAsync(url, JsonConstant.APPLICATION_JSON, JsonConstant.POST, payload, isDemo);

                if (response.Value<string>(JsonConstant.STATUS).Equals(JsonConstant.SUCCESS, StringComparison.OrdinalIgnoreCase))
                {
                    await GetCalendarsAsync(isDemo);
                    return true;
                }

            }
            catch (Exception ex)
            {
                Console.Error.WriteLine(ex);
            }
            return false;
        }
        #endregion

        #region Delete External Calendar : NEW API

        /// <summary>
        /// Sends a removeCalendar action with CalendarId both in the payload and in the path, and
        /// deletes the local external calendar row only after the server confirms; otherwise it
        /// returns false.
        /// </summary>
        public async Task<bool> DeleteExternalCalendarAsync(string CalendarId, bool isDemo = false)
        {
            try
            {
                var payload = new JObject
                {
                    {JsonConstant.ACTION, "removeCalendar"},
                    {"calendarId",CalendarId}
                };
                var url = $"{CalendarId}/calendars";
                var response = await ProcessRequestAsync(url, JsonConstant.APPLICATION_JSON, JsonConstant.POST, payload, isDemo);
                if (response.Value<string>(JsonConstant.STATUS).Equals(JsonConstant.SUCCESS, StringComparison.OrdinalIgnoreCase))
                {
                    SQLClient db = SQLClient.Instance;
                    db.DeleteExternalCalendars(CalendarId);
                    return true;
                }

            }
            catch (Exception ex)
            {
                Console.Error.WriteLine(ex);
            }
            return false;
        }
        #endregion

        public delegate void UpdateSettingCalendar();

        #region Add external Calendars : NEW API

        /// <summary>
        /// Returns the server's error message on a Failure status. It returns an empty string on
        /// success, on any other status and after a logged exception, so only a non-empty result
        /// signals a known error.
        /// </summary>
        public async Task<string> AddExternalCalendarsAsync(JObject payload,string CalendarId, bool isDemo = false)
        {
            JObject response;
            try
            {
                // A blank CalendarId falls back to the profile id, which then serves both as the
                // request path and as the local lookup key in InsertExternalCalendars.
                if (string.IsNullOrWhiteSpace(CalendarId))
                    CalendarId = Comman.Profile.ProfileId;

                var uri = $"{CalendarId}/calendars";

                response= await NewProcessRequestAsync(uri, JsonConstant.APPLICATION_JSON, JsonConstant.POST, payload, isDemo);
                if (response.HasValues && response.Value<string>(JsonConstant.STATUS).Equals(JsonConstant.SUCCESS, StringComparison.OrdinalIgnoreCase))
                {
                    // This GET on the same path is awaited before the returned calendar is stored,
                    // and its result is discarded.
                    await GetDataAsync(uri); 
                    await Task.Run(() =>
                    {
                        var resData = response.GetWithDefault(JsonConstant.DATA, _defaultObject);
                        // Nothing is stored when the data object is missing or empty.
                        if (resData != null && resData.HasValues)
                        {
                            InsertExternalCalendars(resData, CalendarId);
                        }

                    });
                }
                else if (response.HasValues && response.Value<string>(JsonConstant.STATUS).Equals("Failure", StringComparison.OrdinalIgnoreCase))
                {
                    return response.GetWithDefault(JsonConstant.ERROR, new JObject()).GetWithDefault(JsonConstant.MESSAGE, string.Empty);
                }
            }
            catch(Exception e)
            {
                System.Console.WriteLine(e.Message);
            }
            return string.Empty;

        }
        #endregion
        #region Insert External Calendars
        /// <summary>
        /// Upserts one external calendar row keyed by CalendarId. Fields are overwritten from the
        /// JSON with false or empty defaults, IsExternalCalendars is forced true, and theme colours
        /// fall back to Comman defaults, with font colours passed through FixColorFormat. A row
        /// with no CalendarId yet is new and is saved with the id from the JSON; otherwise the
        /// existing row keeps its id and is updated.
        /// </summary>
        public void InsertExternalCalendars(JObject calendar, string CalendarId)
        {
            try
            {
                var db = SQLClient.Instance;
                var calData = db.GetCalendarsById(CalendarId);
                if (calData == null)
                    calData = new Calendars();

                var themeData = calendar.GetWithDefault(JsonConstant.THEME, _defaultObject);
                calData.Status = calendar.GetWithDefault(JsonConstant.STATUS, false);
                calData.Name = calendar.GetWithDefault(JsonConstant.NAME, string.Empty);
                calData.IsEditable = calendar.GetWithDefault(JsonConstant.IS_EDITABLE, false);
                calData.IsSubscribed = calendar.GetWithDefault(JsonConstant.SUBSCRIBED, false);
                calData.IsExternalCalendars = true;
                calData.OwnerId = calendar.GetWithDefault(JsonConstant.OWNER_ID, string.Empty);
                calData.Url = calendar.GetWithDefault(JsonConstant.URL, string.Empty);
                calData.ShareWithSpouse = calendar.GetWithDefault(JsonConstant.SHARE_WITH_SPOUSE, false);
                if (themeData != null)
                {
                    calData.ThemeMascot = themeData.GetUriWithDefault(JsonConstant.MASCOT);
                    calData.ThemePrimaryBGColor = themeData.GetWithDefault(JsonConstant.PRIMARY_BG_COLOR, Comman.DefaultAppColor);
                    calData.ThemePrimaryFontColor = FixColorFormat(themeData.GetWithDefault(JsonConstant.PRIMARY_FONT_COLOR, Comman.DefaultAppFontColor));
                    calData.ThemeSecondaryBGColor = themeData.GetWithDefault(JsonConstant.SECONDARY_BG_COLOR, Comman.DefaultAppColor);
                    calData.ThemeSecondaryFontColor = FixColorFormat(themeData.GetWithDefault(JsonConstant.SECONDARY_FONT_COLOR, Comman.DefaultAppFontColor));
                }
                if (string.IsNullOrWhiteSpace(calData.CalendarId))
                {
                    calData.CalendarId = calendar.GetWithDefault(JsonConstant.ID, string.Empty);
                    db.SaveCalendar(calData);
                }
                else
                    db.UpdateExternalCalendars(calData);
            }
            catch (Exception Ex)
            {
                Console.Error.WriteLine(Ex);
            }
        }
        #endregion

        #region Twitter
        /// <summary>
        /// The Success status is matched ignoring case and the redirect_url value is returned
        /// as-is; any other status or a logged exception yields an empty string.
        /// </summary>
        public async Task<string> GetTwitterRedirectUrl(bool isDemo)
        {
            try
            {
                var response = await GetDataAsync("v1/twitter_redirect_url", isDemo);

                if (response.HasValues && response.Value<string>(JsonConstant.STATUS).Equals("Success", StringComparison.OrdinalIgnoreCase))
                {
                    return response.GetWithDefault<string>("redirect_url");
                }
            }
            catch (Exception e)
            {
                System.Console.WriteLine("GetTwitterRedirectUrl: " + e.Message);
            }
            return string.Empty;
        }

        /// <summary>
        /// Loads the given URL, then starts a profile refresh without awaiting it, so this method
        /// can finish before the refresh does and refresh errors do not reach this catch.
        /// </summary>
        public async Task GetTwitterAuthVerify(string url)
        {
            try
            {
                 await GetDataAsync(url);
                 RefreshProfileAsync(false);
            }
            catch (Exception e)
            {
                System.Console.WriteLine("GetTwitterRedirectUrl: " + e.Message);
            }
        }
        #endregion

        #region Get Facebook

        /// <summary>
        /// Returns an empty list when the response is null, its collection is empty, or the call
        /// throws, so callers never receive null.
        /// </summary>
        public async Task<List<Facebook>> GetFacebookAsync(bool isDemo = false)
        {
            try
            {
                var response = await GetDataAsync("groups/facebook", isDemo);
                if (response != null && !response.IsNullOrEmpty("collection"))
                {
                    return await ParseFacebook(response);
                }
            }
            catch (Exception e)
            {
                System.Console.WriteLine("GetFacebookAsync - " + e.Message);
            }
            return new List<Facebook>();
        }

        /// <summary>
        /// Each group with at least one item adds a header entry holding only the group's name,
        /// then one entry per item with category, name, access token, type, id and permissions.
        /// Example: groups "A" with items x, y and "B" with none give [header A, x, y]. A failure
        /// inside a group keeps the entries already added and skips only the rest of that group.
        /// </summary>
        private async Task<List<Facebook>> ParseFacebook(JObject response)
        {
            return await Task.Run(async () =>
            {
                List<Facebook> facebookLst = new List<Facebook>();
                try
                {
                    var DataArray = response.GetWithDefault(JsonConstant.COLLECTION, new JArray());
                    foreach (var item in DataArray)
                    {
                        var items = item.GetWithDefault(JsonConstant.ITEMS, new JArray());
                        if (items != null && items.Count > 0)
                        {
                            try
                            {
                                var facebook = new Facebook { isHeader = true };
                                facebook.FacebookName = item.GetWithDefault(JsonConstant.NAME, string.Empty);
                                facebookLst.Add(facebook);
                                foreach (var collectionItem in items)
                                {
                                    // Permissions are read by turning the perms array back into
                                    // text and deserialising it as a string list, so a missing
                                    // perms value becomes an empty array and then an empty list.
                                    facebook = new Facebook
                                    {
                                        isHeader = false,
                                        FacebookCategory = collectionItem.GetWithDefault(JsonConstant.CATEGORY, string.Empty),
                                        FacebookName = collectionItem.GetWithDefault(JsonConstant.NAME, string.Empty),
                                        FacebookAccessToken = collectionItem.GetWithDefault(JsonConstant.ACCESS_TOKEN, string.Empty),
                                        FacebookFbType = collectionItem.GetWithDefault(JsonConstant.FB_TYPE, string.Empty),
                                        FacebookId = collectionItem.GetWithDefault(JsonConstant.ID, string.Empty),
                                        PermissionList = await Task.Run(() => (collectionItem.GetWithDefault(JsonConstant.PERMS, new JArray())).ToString().Deserialize<List<string>>())
                                    };
                                    facebookLst.Add(facebook);
                                }
                            }
                            catch (Exception ex)
                            {
                                Console.Error.WriteLine(ex);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    Console.Error.WriteLine(ex);
                }
                return facebookLst;
            });
        }
        #endregion
    }
}
