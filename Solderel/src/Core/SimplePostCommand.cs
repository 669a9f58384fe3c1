/*
 * Actions on a post, numbered zero upward in order.
 */
namespace Solderel.Core
{                        
    public enum SimplePostCommand
    {
        like = 0,
        unlike,
        delete,
        flag,
        addPhotos,
        edit,
        hidePost,
        discard,
        approveAllResponses,
        archive,
        addtoFolder,
        assignNow,
        mute,
        /// <summary>
        /// Unmute is thirteen, the last of fourteen values.
        /// </summary>
        unmute
    }

}
