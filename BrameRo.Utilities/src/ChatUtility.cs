/*
 * Tells whether a chat message body is a position payload: true only when it starts with
 * "<position" and ends with "</position>".
 */
namespace BrameRo.Utilities
{
    using System;

    public static class ChatUtility
    {
        public static Boolean IsPosition(jabber.protocol.client.Message msg)
        {
            if (msg.Body.StartsWith("<position") && msg.Body.EndsWith("</position>"))
            {
                return true;
            }
            else
            {
                return false;
            }
        }
    }
}
