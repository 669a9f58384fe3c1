/*
 * Three actions on a comment, numbered zero to two in order.
 */
namespace Solderel.Core
{
    public enum SimpleCommentCommand
    {
        deleteComment = 0,
        flagComment,
        hideComment
    }
}
