/*
 * SQLite-keyed, named group that holds a list of Facebook entries; the list starts null until
 * assigned.
 */
using System.Collections.Generic;

namespace Solderel.Core
{
	public class FacebookFeed
	{

		[SQLite.PrimaryKey]
		[SQLite.AutoIncrement]
		public int Id { get; set; }

		public string FacebookFeedName { get; set; }


		public List<Facebook> FacebookList { get; set; }
	}
}
