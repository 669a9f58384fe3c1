/*
 * Repeat intervals, numbered in order from Custom at zero.
 */
namespace Solderel.Core
{
    public enum RepeatType
    {
        Custom = 0,
        Daily,
        Weekly,
        Monthly,
        Yearly,
        /// <summary>
        /// None is five, so a default value means Custom.
        /// </summary>
        None
    }
}
