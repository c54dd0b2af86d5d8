/*
 * Subscribes to the Firebase Messaging token and message events and logs both. The _isListening
 * guard stops a second StartListening call from adding the handlers twice.
 */
using Firebase.Messaging;
using UnityEngine;

public class FirebaseCloudMessageController : GenericSingletonClass<FirebaseCloudMessageController>
{
    private bool _isListening;

    public void StartListening()
    {
        if (_isListening) { return; }

        _isListening = true;
        FirebaseMessaging.TokenReceived += OnTokenReceived;
        FirebaseMessaging.MessageReceived += OnMessageReceived;
    }

    private void OnTokenReceived(object sender, TokenReceivedEventArgs token)
    {
        Debug.Log("Received Registration Token: " + token.Token);
    }

    private void OnMessageReceived(object sender, MessageReceivedEventArgs e)
    {
        Debug.Log("Received a new message from: " + e.Message.From);
    }
}
