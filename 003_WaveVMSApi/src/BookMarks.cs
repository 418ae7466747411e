/*
 * Request and result shapes for bookmarks. The create and modify requests carry the same five
 * fields. Both results start as success (Error 0, "OK"), with Server and Response left null until
 * they are filled.
 */
namespace WaveVMSApi
{
    public class ModifyBookmarkData
    {
        public string description { get; set; }
        /// <summary>
        /// An int caps a bookmark's length at 2,147,483,647 ms, about 24.8 days, while the start
        /// time is a long.
        /// </summary>
        public int durationMs { get; set; }
        public string name { get; set; }
        public long startTimeMs { get; set; }
        public string[] tags { get; set; }
    }

    public class ModifyBookmarkResult : IWaveResult
    {
        public ModifyBookmarkResult()
        {
            this.Error = 0;
            this.ErrorMessage = "OK";
        }

        public int Error { get; set; }
        public string ErrorMessage { get; set; }

        public string Server { get; set; }
        public GetBookmarkResponse Response { get; set; }
    }

    public class CreateBookmarkDto
    {
        public string description { get; set; }
        public int durationMs { get; set; }
        public string name { get; set; }
        public long startTimeMs { get; set; }
        public string[] tags { get; set; }
    }

    public class CreateBookmarkResult : IWaveResult
    {
        public CreateBookmarkResult()
        {
            // A new result therefore reads as success until a caller overwrites these values.
            this.Error = 0;
            this.ErrorMessage = "OK";
        }

        public int Error { get; set; }
        public string ErrorMessage { get; set; }

        public string Server { get; set; }
        public GetBookmarkResponse Response { get; set; }
    }

}
