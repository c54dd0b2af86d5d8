// Stand-in for the NatShare plug-in (NatShareU), only what UIShareAppButton uses: nothing leaves the
// machine; each shared text is logged ("ShareText ...") and the callback comes on the next frame.
using System;
using UnityEngine;

namespace NatShareU
{
    public static class NatShare
    {
        public static bool ShareText(string text, Action callback = null)
        {
            Debug.Log("ShareText " + text);
            if (callback != null) Engine.Post(callback);
            return true;
        }
    }
}
