// Stand-in for Firebase Cloud Messaging (Firebase.Messaging): there is no push service here, so the events a
// listener subscribes to are never raised.
using System;

namespace Firebase.Messaging
{
    public class FirebaseMessage
    {
        public string From { get; } = "";
    }

    public class TokenReceivedEventArgs : EventArgs
    {
        public string Token { get; } = "";
    }

    public class MessageReceivedEventArgs : EventArgs
    {
        public FirebaseMessage Message { get; } = new FirebaseMessage();
    }

    public static class FirebaseMessaging
    {
        public static event EventHandler<TokenReceivedEventArgs> TokenReceived;
        public static event EventHandler<MessageReceivedEventArgs> MessageReceived;
    }
}
