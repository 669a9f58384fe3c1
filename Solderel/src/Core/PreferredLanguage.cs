/*
 * SQLite-stored language entry with an auto-incremented key plus English name, Lang, Name and
 * heading strings.
 */
namespace Solderel.Core
{
	public class PreferredLanguage
	{

		[SQLite.PrimaryKey]
		[SQLite.AutoIncrement]
		public int Id { get; set; }

		public string EnName { get; set; }

		public string Lang { get; set; }

		public string Name { get; set; }

		public string LanguageHeading { get; set; }
	}
}
