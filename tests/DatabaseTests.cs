/*
 * Checks that APIClient calls write the local SQLClient cache as expected. Profile 1001 is signed
 * in before each test. One test shows that saving a group twice under the same id updates a single
 * row in place. The other shows that a second first page of posts for a feed replaces what the
 * earlier page stored.
 */
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using Solderel.Core;
using Xunit;

namespace Solderel.Tests
{
    [Collection("device")]
    public class DatabaseTests
    {
        public DatabaseTests(DeviceFixture device)
        {
            device.SignIn("1001");
        }

        [Fact]
        public async Task AGroupIsStoredOnceAndUpdatedInPlace()
        {
            await APIClient.Instance.SaveAndUpdateGroups(new JObject { { "id", "g77" }, { "displayName", "Room 7" }, { "type", "class" } }, "g77", false, collectionName: "Classes", collectionType: "class");
            // Same id "g77" with a new name and no collection arguments: exactly one row must
            // remain, carrying the later name.
            await APIClient.Instance.SaveAndUpdateGroups(new JObject { { "id", "g77" }, { "displayName", "Room 7B" }, { "type", "class" } }, "g77", false);

            Assert.Single(SQLClient.Instance.GetAllGroupsById("g77"));
            Assert.Equal("Room 7B", SQLClient.Instance.GetGroupById("g77").DisplayName);
        }

        [Fact]
        public async Task AFirstPageOfPostsReplacesTheCachedFeed()
        {
            // The true flag marks a first page, so the second call replaces "p1" in feed "feed1"
            // with "p2" instead of adding to it.
            await APIClient.Instance.InsertPosts(new JObject { { "collection", new JArray(new JObject { { "id", "p1" }, { "type", "text" } }) } }, true, "feed1");
            await APIClient.Instance.InsertPosts(new JObject { { "collection", new JArray(new JObject { { "id", "p2" }, { "type", "text" } }) } }, true, "feed1");

            Assert.Null(SQLClient.Instance.GetNewPostsById("p1", "feed1"));
            Assert.NotNull(SQLClient.Instance.GetNewPostsById("p2", "feed1"));
        }
    }
}
