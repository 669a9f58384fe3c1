/*
 * Bundles one Awards record, its AwardViewType and a list of StudentGroups into a single item.
 */
using System.Collections.Generic;
using Solderel.Core;

namespace Solderel.Android
{
	public class StudentAward
	{
		public Awards awards { get; set; }
		public AwardViewType awardViewType { get; set; }
        public List<StudentGroups> lstStudentGroupData { get; set; }
	}
}
