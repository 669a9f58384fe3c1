/*
 * Plain data for one option entry: title, subtitle and header text, colours kept as strings, an
 * image given as an int or a URL, and two bool flags that default to false.
 */
using System;

namespace Solderel.Android
{
    public class OptionData
    {
        public string TitleColor { get; set; }
        public string SubTitleColor { get; set; }
        public string Title { get; set; }
        public string SubTitle { get; set; }
        public string HeaderText { get; set; }
        public int imgDraw { get; set; }
        public string imgURL { get; set; }
        public bool isVisible { get; set; }
        public string Type { get; set; }
        public bool IsNeedToHandledinQuickLinks { get; set; }
        public ActionSheetOptions ActionSheetOption { get; set; }
    }
}
