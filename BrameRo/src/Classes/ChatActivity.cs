namespace BrameRo.Classes
{
    /// <summary>
    /// What a chat message carries; ChatMessage reads it from the body's tag.
    /// </summary>
    public enum ChatActivity
    {
        Message,
        Position,
        Extent,
        Join,
        Leave,
        Marker,
        /// <summary>
        /// Plain text: the same as Message (ChatPopOutForm tests for this name).
        /// </summary>
        Text = Message
    }

    public delegate void ChatEventHandler(ChatMessage chatMsg);
}
