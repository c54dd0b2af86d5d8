// Stand-in for Firebase Cloud Messaging (Firebase.Messaging): there is no push service here, so the events a
// listener subscribes to are never raised.
using System;
using System.Collections.Generic;

namespace Firebase.Messaging
{
    public class FirebaseMessage
    {
        public string From { get; } = "";
        public IDictionary<string, string> Data { get; } = new Dictionary<string, string>();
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
