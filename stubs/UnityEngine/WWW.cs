// Stand-in for Unity's engine, not Unity: WWW. The stand-in has no network: a request is done at once with nothing downloaded.
namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, System.IDisposable
    {
        public WWW(string url)
        {
            this.url = url;
        }

        public string url { get; private set; }

        public int bytesDownloaded
        {
            get { return 0; }
        }

        public override bool keepWaiting
        {
            get { return false; }
        }

        public void Dispose()
        {
        }
    }
}
