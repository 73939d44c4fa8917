using GrabMeViewer.Properties;
using Microsoft.VisualBasic;
using NReco.VideoConverter;
using PdfiumViewer;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace GrabMeViewer
{
    public partial class GrabMeViewer
    {
        // The Open dialog's list, by kind. GIF is listed with both images and videos; it is shown
        // as an image. Slides exported from PowerPoint are saved as .PPTJPEG/.PPTPNG images.
        private static readonly HashSet<string> AudioExtensions = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        { ".AIF", ".CDA", ".MID", ".MP3", ".MPA", ".OGG", ".WAV", ".WMA", ".WPL" };
        private static readonly HashSet<string> MovieExtensions = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        { ".3G2", ".3GP", ".M2TS", ".MTS", ".TS", ".AMV", ".ASF", ".AVI", ".DRC", ".F4A", ".F4B", ".F4P", ".F4V", ".FLV",
          ".GIFV", ".M2V", ".M4P", ".M4V", ".MKV", ".MNG", ".MOV", ".MP2", ".MP4", ".MPE", ".MPEG", ".MPG", ".MPV", ".MXF",
          ".NSV", ".OGV", ".QT", ".RM", ".RMVB", ".ROQ", ".SVI", ".VIV", ".VOB", ".WEBM", ".WMV", ".YUV" };
        private static readonly HashSet<string> ImageExtensions = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        { ".JPG", ".JPEG", ".PNG", ".GIF", ".WEBP", ".TIFF", ".PSD", ".RAW", ".BMP", ".HEIF", ".INDD", ".SVG", ".AI", ".EPS",
          ".PPTJPEG", ".PPTPNG" };

        // Size PowerPoint exports each slide at.
        private const int SlideExportWidth = 1920;
        private const int SlideExportHeight = 1080;

        public static FileType GetFileType(string path)
        {
            string ext = Path.GetExtension(path);
            if (ImageExtensions.Contains(ext)) return FileType.Image;
            if (AudioExtensions.Contains(ext)) return FileType.Audio;
            if (MovieExtensions.Contains(ext)) return FileType.Movie;
            if (string.Equals(ext, ".PDF", StringComparison.OrdinalIgnoreCase)) return FileType.PDF;
            return FileType.NULL;
        }

        private static bool IsPowerPoint(string path)
        {
            string ext = Path.GetExtension(path);
            return string.Equals(ext, ".PPT", StringComparison.OrdinalIgnoreCase) || string.Equals(ext, ".PPTX", StringComparison.OrdinalIgnoreCase);
        }

        private static bool IsJwPackage(string path)
        {
            string ext = Path.GetExtension(path);
            return string.Equals(ext, ".JWPUB", StringComparison.OrdinalIgnoreCase) || string.Equals(ext, ".JWLPLAYLIST", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Adds the files to the content list (or, with bPreview, to the preview list), one item
        /// each with a thumbnail made on a worker thread. PowerPoint files become one item a slide,
        /// JW packages one item a media file inside. bDrop expands dropped folders into their
        /// files, bInit clears the list first, bNotice tells once about converted PowerPoint files
        /// and extracted packages.
        /// </summary>
        private async Task RunAddPipelineAsync(string[] files, bool bPreview, bool bDrop, bool bInit, bool bNotice)
        {
            if (!TryReservePipelineGate())
            {
                MessageBox.Show(msgLoading, msgExclamationTitle, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }

            var batchCts = new CancellationTokenSource();
            pipelineCts = batchCts;
            bool bConvertedPpt = false;
            bool bExtractedJw = false;
            try
            {
                if (bInit) InitContent(true, bPreview);
                int expectedGen = bPreview ? previewGen : contentGen;
                Size thumbSize = bPreview ? imageListPreview.ImageSize : imageListLarge.ImageSize;
                if (errorPlaceholderMaster == null)
                {
                    using (Bitmap art = Resources.ErrorThumbnail)
                    {
                        errorPlaceholderMaster = FitImage(art, imageListLarge.ImageSize);
                    }
                }
                Bitmap errorMaster = errorPlaceholderMaster;

                List<string> paths = bDrop ? ExpandFolders(files) : files.ToList();
                // Files deleted since they were listed (saved lists) are skipped.
                paths = paths.Where(File.Exists).ToList();
                if (!bPreview && paths.Count > 0) DropFilesHere.Visible = false;

                progressBar.Minimum = 0;
                progressBar.Maximum = Math.Max(1, paths.Count);
                progressBar.Value = 0;
                progressBar.Visible = true;

                int[] pidHolder = new int[1];
                activePptPidHolder = pidHolder;
                CancellationToken token = batchCts.Token;

                foreach (string path in paths)
                {
                    if (token.IsCancellationRequested) break;
                    List<PreparedItem> prepared = await Task.Run(() => PrepareFile(path, thumbSize, errorMaster, pidHolder, token));
                    if (IsDisposed) return;

                    bConvertedPpt |= IsPowerPoint(path) && prepared.Any(p => p.Tag != path);
                    bExtractedJw |= IsJwPackage(path) && prepared.Any(p => p.Tag != path);
                    foreach (PreparedItem p in prepared)
                    {
                        if (token.IsCancellationRequested) { p.Image?.Dispose(); continue; }
                        CommitPreparedItem(p, bPreview, expectedGen, batchCts);
                    }
                    progressBar.Value = Math.Min(progressBar.Maximum, progressBar.Value + 1);
                }
            }
            finally
            {
                activePptPidHolder = null;
                pipelineCts = null;
                batchCts.Dispose();
                ReleasePipelineGate();

                if (!IsDisposed)
                {
                    progressBar.Visible = false;
                    if (!bPreview) DropFilesHere.Visible = contentList.Items.Count == 0;

                    if (closeAfterPipeline)
                    {
                        // The user closed the form while this batch ran; the close goes on now
                        // without asking again (quit is already set).
                        closeAfterPipeline = false;
                        closeWatchdogTimer?.Stop();
                        BeginInvoke(new Action(Close));
                    }
                    else if (pendingRefresh)
                    {
                        pendingRefresh = false;
                        CommitContentListRefresh();
                    }
                }
            }

            if (!IsDisposed && bNotice)
            {
                if (bConvertedPpt) ShowOrQueueNotice(msgPPTInformation);
                if (bExtractedJw) ShowOrQueueNotice(msgJwpubInformation);
            }
        }

        private static List<string> ExpandFolders(IEnumerable<string> files)
        {
            var result = new List<string>();
            foreach (string f in files)
            {
                if (Directory.Exists(f))
                {
                    result.AddRange(Directory.GetFiles(f).OrderBy(x => x, StringComparer.OrdinalIgnoreCase));
                }
                else
                {
                    result.Add(f);
                }
            }
            return result;
        }

        /// <summary>Runs on a worker thread: the items one file gives, thumbnails included.</summary>
        private List<PreparedItem> PrepareFile(string path, Size thumbSize, Bitmap errorMaster, int[] pidHolder, CancellationToken token)
        {
            var items = new List<PreparedItem>();
            try
            {
                if (IsPowerPoint(path))
                {
                    foreach (string slide in ExportSlides(path, pidHolder, token))
                    {
                        items.Add(PrepareItem(slide, path, thumbSize, errorMaster));
                    }
                }
                else if (IsJwPackage(path))
                {
                    foreach (string media in ExtractJwPackage(path, JwpubExtractBudget, JwpubMaxExtractedFiles))
                    {
                        if (token.IsCancellationRequested) break;
                        items.Add(PrepareItem(media, path, thumbSize, errorMaster));
                    }
                }
                else
                {
                    items.Add(PrepareItem(path, path, thumbSize, errorMaster));
                }
            }
            catch (Exception ex)
            {
                // A package or presentation that cannot be opened stays in the list as itself,
                // with the error placeholder.
                CrashLog.Write("Adding failed: " + path, ex);
                foreach (PreparedItem p in items) p.Image?.Dispose();
                items.Clear();
                items.Add(new PreparedItem { Text = Path.GetFileName(path), Tag = path, SubItem1 = path, Image = ScaledCopy(errorMaster, thumbSize) });
            }
            return items;
        }

        private PreparedItem PrepareItem(string path, string source, Size thumbSize, Bitmap errorMaster)
        {
            Image thumb = null;
            try
            {
                thumb = MakeThumbnail(path, thumbSize);
            }
            catch (Exception ex)
            {
                CrashLog.Write("Thumbnail failed: " + path, ex);
            }
            return new PreparedItem
            {
                Text = Path.GetFileName(path),
                Tag = path,
                SubItem1 = source,
                Image = thumb ?? ScaledCopy(errorMaster, thumbSize)
            };
        }

        private Image MakeThumbnail(string path, Size size)
        {
            switch (GetFileType(path))
            {
                case FileType.Image:
                    return GetBitmap(path, size.Width, size.Height, true);
                case FileType.Movie:
                    using (var frame = new MemoryStream())
                    {
                        new FFMpegConverter().GetVideoThumbnail(path, frame, null);
                        frame.Position = 0;
                        using (Image img = Image.FromStream(frame))
                        {
                            return FitImage(img, size);
                        }
                    }
                case FileType.Audio:
                    using (Bitmap art = Resources.AudioThumbnail)
                    {
                        return FitImage(art, size);
                    }
                case FileType.PDF:
                    using (PdfDocument pdf = PdfDocument.Load(path))
                    {
                        SizeF page = pdf.PageSizes[0];
                        float scale = Math.Min(size.Width * 2 / page.Width, size.Height * 2 / page.Height);
                        using (Image img = pdf.Render(0, Math.Max(1, (int)(page.Width * scale)), Math.Max(1, (int)(page.Height * scale)), 96, 96, false))
                        {
                            return FitImage(img, size);
                        }
                    }
                default:
                    return null;
            }
        }

        /// <summary>
        /// Loads a picture from a stream (Image.FromFile keeps the file locked). With bThumbnail
        /// the picture is fitted, centred, into a width x height canvas so the image list does not
        /// stretch it; otherwise it keeps its own size, so zoom and 1:1 stay sharp.
        /// </summary>
        public Bitmap GetBitmap(string path, int width, int height, bool bThumbnail)
        {
            using (var stream = File.OpenRead(path))
            using (Image img = Image.FromStream(stream))
            {
                return bThumbnail ? FitImage(img, new Size(width, height)) : new Bitmap(img);
            }
        }

        private static Bitmap FitImage(Image img, Size size)
        {
            var canvas = new Bitmap(Math.Max(1, size.Width), Math.Max(1, size.Height));
            using (Graphics g = Graphics.FromImage(canvas))
            {
                g.Clear(Color.Black);
                g.InterpolationMode = InterpolationMode.HighQualityBicubic;
                float scale = Math.Min((float)canvas.Width / img.Width, (float)canvas.Height / img.Height);
                int w = Math.Max(1, (int)(img.Width * scale));
                int h = Math.Max(1, (int)(img.Height * scale));
                g.DrawImage(img, (canvas.Width - w) / 2, (canvas.Height - h) / 2, w, h);
            }
            return canvas;
        }

        private static Bitmap ScaledCopy(Bitmap master, Size size)
        {
            lock (master)
            {
                return new Bitmap(master, size);
            }
        }

        /// <summary>
        /// Exports every slide through PowerPoint into a folder named after the file next to it
        /// and returns the images' paths. PowerPoint's process id is kept in pidHolder so a close
        /// that cannot wait can kill it.
        /// </summary>
        private List<string> ExportSlides(string path, int[] pidHolder, CancellationToken token)
        {
            var slides = new List<string>();
            string name = Path.GetFileNameWithoutExtension(path);
            string folder = Path.Combine(Path.GetDirectoryName(path), name);
            dynamic app = Interaction.CreateObject("PowerPoint.Application");
            try
            {
                try
                {
                    GetWindowThreadProcessId(new IntPtr((int)app.HWND), out uint pid);
                    pidHolder[0] = (int)pid;
                }
                catch (Exception)
                {
                    // Without user32 (or a window) there is no process id to keep.
                }

                // ReadOnly, no title, no window (msoTrue is -1, msoFalse 0).
                dynamic presentation = app.Presentations.Open(path, -1, 0, 0);
                try
                {
                    Directory.CreateDirectory(folder);
                    int count = presentation.Slides.Count;
                    for (int i = 1; i <= count && !token.IsCancellationRequested; i++)
                    {
                        string slidePath = Path.Combine(folder, name + "_" + i + ".PPTPNG");
                        presentation.Slides[i].Export(slidePath, "PNG", SlideExportWidth, SlideExportHeight);
                        slides.Add(slidePath);
                    }
                }
                finally
                {
                    presentation.Close();
                }
            }
            finally
            {
                app.Quit();
                pidHolder[0] = 0;
            }
            return slides;
        }

        /// <summary>
        /// Extracts the media of a JW Library package into a folder named after it next to it and
        /// returns their paths in archive order. A .jwpub keeps its media in the inner "contents"
        /// archive, a .jwlplaylist at its top level.
        /// </summary>
        internal static List<string> ExtractJwPackage(string path, long budget, int maxFiles)
        {
            string folder = Path.Combine(Path.GetDirectoryName(path), Path.GetFileNameWithoutExtension(path));
            using (ZipArchive package = ZipFile.OpenRead(path))
            {
                if (!string.Equals(Path.GetExtension(path), ".JWPUB", StringComparison.OrdinalIgnoreCase))
                {
                    return ExtractMedia(package, folder, budget, maxFiles);
                }
                ZipArchiveEntry contents = package.GetEntry("contents");
                if (contents == null) throw new InvalidDataException("No contents archive in " + path);
                using (Stream stream = contents.Open())
                using (var inner = new ZipArchive(stream, ZipArchiveMode.Read))
                {
                    return ExtractMedia(inner, folder, budget, maxFiles);
                }
            }
        }

        /// <summary>
        /// Extracts image, video and audio entries in archive order until the next one would pass
        /// the byte budget or the file limit. Entries land flat in the folder by their file name.
        /// </summary>
        private static List<string> ExtractMedia(ZipArchive archive, string folder, long budget, int maxFiles)
        {
            var extracted = new List<string>();
            long used = 0;
            foreach (ZipArchiveEntry entry in archive.Entries)
            {
                string fileName = Path.GetFileName(entry.FullName);
                FileType type = GetFileType(fileName);
                if (fileName.Length == 0 || (type != FileType.Image && type != FileType.Movie && type != FileType.Audio)) continue;
                if (extracted.Count >= maxFiles || used + entry.Length > budget) break;

                Directory.CreateDirectory(folder);
                string dest = Path.Combine(folder, fileName);
                entry.ExtractToFile(dest, true);
                used += entry.Length;
                extracted.Add(dest);
            }
            return extracted;
        }

        public void KillPowerPointProcess(int pid)
        {
            if (pid == 0) return;
            try
            {
                using (Process process = Process.GetProcessById(pid))
                {
                    process.Kill();
                }
            }
            catch (Exception ex)
            {
                // Already gone, or not ours to kill.
                CrashLog.Write("Killing PowerPoint (" + pid + ") failed", ex);
            }
        }
    }
}
