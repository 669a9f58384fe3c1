/*
 * Six outcomes of an app-rating prompt, each numbered explicitly.
 */
namespace Solderel.Core
{
    public enum RatingApp
    {
        loveApp = 0,
        donotLoveApp = 1,
        providedFeedback = 2,
        noFeedback = 3,
        rateAppNow = 4,
        rateAppLater = 5,

    }
}
