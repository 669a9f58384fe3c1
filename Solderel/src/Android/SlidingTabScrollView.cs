using System;

namespace Solderel.Android
{
    /// <summary>
    /// The main screens' sliding tab strip; UpdateTabsData tells the tab pages which tab (by
    /// position) the user moved to.
    /// </summary>
    public class SlidingTabScrollView
    {
        public static event Action<int> UpdateTabsData;
    }
}
