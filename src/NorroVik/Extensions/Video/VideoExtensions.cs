/*
 * Points a VideoPlayer at a video file when the path names an existing local file, and otherwise
 * at the given fallback clip.
 */
using UnityEngine;
using UnityEngine.Video;

namespace NorroVik.Extensions.Video
{
    /// <summary>
    /// Extensions for the Unity Videoplayer
    /// </summary>
    public static class VideoExtensions
    {
        public static void LoadURLOntoVideo(VideoPlayer vp, string url, VideoClip fallback)
        {
            // File.Exists is false for null, missing or non-file paths such as web addresses, so
            // those play the fallback.
            if (System.IO.File.Exists(url))
            {
                vp.source = VideoSource.Url;
                vp.url = url;
            }
            else
            {
                vp.source = VideoSource.VideoClip;
                vp.clip = fallback;
            }
        }
    }
}
