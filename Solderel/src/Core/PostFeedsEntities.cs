/*
 * Holds SQLite rows for cached posts, each keeping the post as a serialized string in PostData.
 * AssignmentsFeeds exposes that string as a Posts object through a getter that deserializes it on
 * every read.
 */
using System;
using SQLite;
namespace Solderel.Core
{
	public class PostFeeds
	{
		[PrimaryKey, AutoIncrement]

		public int Id { get; set; }
		public string PostsId { get; set; }
		public string GroupId { get; set; }
		public string PostData { get; set; }
		public string Type { get; set; }
		public bool IsScheduled { get; set; }
		public bool IsDemo { get; set; }
		public bool IsReview { get; set; }
		public bool IsDiscardedPosts { get; set; }
        public string ShareableDeepLink { get; set; }
	}

	public class AssignmentsFeeds
	{
		[PrimaryKey, AutoIncrement]

		public int Id { get; set; }
		public string PostData { get; set; }

		/// <summary>
		/// Each access deserializes PostData again, so changes made to the returned Posts object
		/// are not saved back into PostData.
		/// </summary>
		public Posts Posts 
		{
			get
			{
				return SerializationExtension.Deserialize<Posts>(PostData);
			}
		}
	}
}
