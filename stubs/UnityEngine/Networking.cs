// Stand-in for UnityEngine.Networking (UnityWebRequest, UnityWebRequestTexture, DownloadHandlerTexture) and
// UnityEngine.AsyncOperation, only what ImageDownloader calls. The picture servers are not reached from here: a sent
// request is done on the next frame with a blank 2x2 texture named after its link, so the screen tells the pictures apart.
using System;

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction { }
}

namespace UnityEngine.Networking
{
    public class UnityWebRequestAsyncOperation : AsyncOperation { }

    public class UnityWebRequest : IDisposable
    {
        internal string m_Url;
        internal Texture2D m_Texture;

        public string error => null;

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            m_Texture = new Texture2D(2, 2) { name = m_Url };
            return new UnityWebRequestAsyncOperation();
        }

        public void Dispose() { }
    }

    public static class UnityWebRequestTexture
    {
        public static UnityWebRequest GetTexture(string uri) => new UnityWebRequest { m_Url = uri };
    }

    public static class DownloadHandlerTexture
    {
        public static Texture2D GetContent(UnityWebRequest www) => www.m_Texture;
    }
}
