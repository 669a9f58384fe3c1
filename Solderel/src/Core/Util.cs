namespace Solderel.Core
{
    /// <summary>
    /// The Core side's view of the app-wide flags; the values live in Solderel.Android.Util.
    /// </summary>
    public static class Util
    {
        public static bool IsDemo
        {
            get { return Solderel.Android.Util.IsDemo; }
            set { Solderel.Android.Util.IsDemo = value; }
        }
    }
}
