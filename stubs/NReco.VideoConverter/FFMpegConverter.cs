// Replacement for NReco.VideoConverter.FFMpegConverter, which no registry here serves. It hands
// the work on to the ffmpeg program (Debian package ffmpeg). Only the overload the add pipeline
// calls.
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Threading.Tasks;

namespace NReco.VideoConverter
{
    public class FFMpegConverter
    {
        /// <summary>
        /// Writes one frame of the video as JPEG into the stream: the frame at frameTime seconds,
        /// or the first frame when frameTime is null. Throws when ffmpeg gives no frame.
        /// </summary>
        public void GetVideoThumbnail(string inputFile, Stream outputJpegStream, float? frameTime)
        {
            if (!File.Exists(inputFile)) throw new FileNotFoundException("Video file not found", inputFile);

            string seek = frameTime.HasValue
                ? "-ss " + frameTime.Value.ToString(CultureInfo.InvariantCulture) + " "
                : "";
            var psi = new ProcessStartInfo("ffmpeg",
                "-nostdin -loglevel error " + seek + "-i \"" + inputFile + "\" -frames:v 1 -f image2 -c:v mjpeg pipe:1")
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                CreateNoWindow = true
            };

            using (var process = Process.Start(psi))
            {
                // stderr is drained alongside stdout so neither pipe can fill up and stall ffmpeg.
                Task<string> error = process.StandardError.ReadToEndAsync();
                var frame = new MemoryStream();
                process.StandardOutput.BaseStream.CopyTo(frame);
                process.WaitForExit();
                if (process.ExitCode != 0 || frame.Length == 0)
                    throw new InvalidOperationException("ffmpeg gave no frame (exit " + process.ExitCode + "): " + error.Result);
                frame.Position = 0;
                frame.CopyTo(outputJpegStream);
            }
        }
    }
}
