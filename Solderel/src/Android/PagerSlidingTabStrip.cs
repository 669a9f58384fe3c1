using System;

namespace PagerSlidingTabStrip
{
    /// <summary>
    /// The group screens' tab strip; UpdateTabsData tells the tab pages which tab (by position)
    /// the user moved to.
    /// </summary>
    public class PagerSlidingTabStrip
    {
        public static event Action<int> UpdateTabsData;
    }
}
