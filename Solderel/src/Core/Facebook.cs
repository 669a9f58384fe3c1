/*
 * Plain property bag for one Facebook entry; unlike the stored models beside it, it has no SQLite
 * key.
 */
using System.Collections.Generic;

namespace Solderel.Core
{
	public class Facebook
	{

		public bool isHeader { get; set; }

		public string FacebookId { get; set; }

		public string FacebookCategory { get; set; }

		public string FacebookName { get; set; }

		public string FacebookAccessToken { get; set; }

		public string FacebookFbType { get; set; }

		/// <summary>
		/// Starts null, so callers assign a list before adding permissions.
		/// </summary>
		public List<string> PermissionList { get; set; }


	}
}
