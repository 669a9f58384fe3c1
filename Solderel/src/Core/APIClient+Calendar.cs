/*
 * Sends comment, message-thread and conference-slot requests for the signed-in user and turns the
 * server's reply into a simple result. Each method builds a small JSON body and posts it. A reply
 * counts as good only when it has values and a status that matches success, ignoring case. Any
 * other reply, and any exception (passed to Comman.MintException), gives false, null or an empty
 * string. Comment changes go out through EventUpdateCommentCount, and a found thread is written to
 * the local database with its participants before it is returned.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;

namespace Solderel.Core
{
    public partial class APIClient
    {
        /// <summary>
        /// Adds a comment to a post (an event's post); listeners of EventUpdateCommentCount count it.
        /// </summary>
        public async Task<bool> PostCommentAsync(string postId, string message, bool isDemo = false)
        {
            try
            {
                // The body carries only the text and the post is named in the URL; for example,
                // postId "p9" posts to "v4/post/p9/comments".
                var body = new JObject { { JsonConstant.MESSAGE, message } };
                var response = await NewProcessRequestAsync(string.Format("v4/post/{0}/comments", postId), JsonConstant.APPLICATION_JSON, JsonConstant.POST, body, isDemo);
                // HasValues is checked first, so an empty reply fails without reading status; a
                // missing status reads as empty and fails the comparison.
                if (response.HasValues && response.GetWithDefault(JsonConstant.STATUS, string.Empty).Equals(JsonConstant.SUCCESS, StringComparison.OrdinalIgnoreCase))
                {
                    // The second argument false marks an added comment; UpdateCommentAsync passes
                    // true, and only for a deletion. The event fires only after the server reports
                    // success.
                    EventUpdateCommentCount?.Invoke(postId, false);
                    return true;
                }
            }
            catch (Exception ex)
            {
                Comman.MintException("APIClient", "PostCommentAsync", ex);
            }
            return false;
        }

        /// <summary>
        /// Hides or deletes a comment of a post; a deleted comment is taken off the post's count.
        /// </summary>
        public async Task<bool> UpdateCommentAsync(string postId, string commentId, SimpleCommentCommand command, bool isDemo = false)
        {
            try
            {
                // The command's name is sent as the action, so deleteComment goes out as
                // "deleteComment".
                var body = new JObject { { JsonConstant.ACTION, command.ToString() } };
                var response = await ProcessRequestAsync(string.Format("v4/post/{0}/comments/{1}", postId, commentId), JsonConstant.APPLICATION_JSON, JsonConstant.POST, body, isDemo);
                if (response.HasValues && response.GetWithDefault(JsonConstant.STATUS, string.Empty).Equals(JsonConstant.SUCCESS, StringComparison.OrdinalIgnoreCase))
                {
                    // A hidden comment succeeds without touching the count; only a deletion is
                    // reported to listeners.
                    if (command == SimpleCommentCommand.deleteComment)
                    {
                        EventUpdateCommentCount?.Invoke(postId, true);
                    }
                    return true;
                }
            }
            catch (Exception ex)
            {
                Comman.MintException("APIClient", "UpdateCommentAsync", ex);
            }
            return false;
        }

        /// <summary>
        /// The message thread between the signed-in user and the given people (made by the server
        /// when there is none yet), stored with its participants; null when it can't be had.
        /// </summary>
        public async Task<MessageThread> FindMessageThreadAsync(List<string> recipientProfileIds, List<string> recipientEmailAddresses, bool isDemo, string groupId, bool isStudentThread)
        {
            try
            {
                // Null id or address lists are sent as empty arrays, so both keys are always
                // present in the body.
                var body = new JObject
                {
                    { JsonConstant.ACTION, "findThread" },
                    { "recipientIds", new JArray(recipientProfileIds ?? new List<string>()) },
                    { "emailAddresses", new JArray(recipientEmailAddresses ?? new List<string>()) },
                    { "studentThread", isStudentThread },
                };
                // groupId is added only when it is non-empty; an empty one leaves the key out of
                // the body.
                if (!string.IsNullOrEmpty(groupId))
                {
                    body.Add("groupId", groupId);
                }
                var response = await ProcessRequestAsync("v3/user/messagethread", JsonConstant.APPLICATION_JSON, JsonConstant.POST, body, isDemo);
                if (response.HasValues && response.GetWithDefault(JsonConstant.STATUS, string.Empty).Equals(JsonConstant.SUCCESS, StringComparison.OrdinalIgnoreCase))
                {
                    var thread = response.GetWithDefault("messageThread", _defaultObject).ToString().Deserialize<MessageThread>();
                    // A thread without an id counts as not found, so nothing is stored and null is
                    // returned.
                    if (thread != null && !string.IsNullOrEmpty(thread.MessageThreadId))
                    {
                        thread.isDemo = isDemo;
                        // The permissions arrive nested under cmds and are copied up to the
                        // thread; without cmds the thread keeps the values it was deserialized
                        // with.
                        if (thread.cmds != null)
                        {
                            thread.SendMsg = thread.cmds.SendMsg;
                            thread.ViewMembers = thread.cmds.ViewMembers;
                        }
                        // Counts the participants in the reply; for example, three users give 3
                        // and no user list gives 0.
                        thread.MembersCnt = thread.AllUsers?.Count ?? 0;
                        // The thread row is saved before its participants. Each participant is
                        // stamped with the thread id and the demo flag so it links back to this
                        // thread.
                        SQLClient.Instance.SaveMessageThread(thread);
                        thread.AllUsers?.ForEach(x =>
                        {
                            x.MessageThreadId = thread.MessageThreadId;
                            x.isDemo = isDemo;
                            SQLClient.Instance.SaveMessageParticipatants(x);
                        });
                        return thread;
                    }
                }
            }
            catch (Exception ex)
            {
                Comman.MintException("APIClient", "FindMessageThreadAsync", ex);
            }
            return null;
        }

        /// <summary>
        /// Removes one parent-teacher conference slot that nobody has signed up for; the server's
        /// status ("success" when it is gone).
        /// </summary>
        public async Task<string> DeleteCalendarEntryFeedTimeSlotAsync(string taskId, bool isDemo = false)
        {
            try
            {
                var body = new JObject { { JsonConstant.ACTION, "deleteSlot" } };
                var response = await ProcessRequestAsync("v2/calendarentry/" + taskId, JsonConstant.APPLICATION_JSON, JsonConstant.POST, body, isDemo);
                // The raw status is returned without a check, so callers compare it themselves; an
                // empty reply or an exception gives an empty string.
                if (response.HasValues)
                {
                    return response.GetWithDefault(JsonConstant.STATUS, string.Empty);
                }
            }
            catch (Exception ex)
            {
                Comman.MintException("APIClient", "DeleteCalendarEntryFeedTimeSlotAsync", ex);
            }
            return string.Empty;
        }
    }
}
