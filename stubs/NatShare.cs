// Stand-in for the NatShare plug-in (NatShareU), only what UIShareAppButton uses: nothing leaves the
// machine; each shared text is recorded in NatShare.SharedTexts and the callback comes on the next frame.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace NatShareU
{
    public static class NatShare
    {
        public static readonly List<string> SharedTexts = new List<string>();
        static NatShare() { Engine.OnReset += SharedTexts.Clear; }

        public static bool ShareText(string text, Action callback = null)
        {
            SharedTexts.Add(text);
            if (callback != null) Engine.Post(callback);
            return true;
        }
    }
}
