/*
 * Builds the files the tests add: solid-colour PNGs, text files, ffmpeg-made video and mp3 with a
 * cover, hand-written minimal PDFs, and zip-based pptx, jwpub and jwlplaylist files. Each instance
 * gets its own folder under the temp path, named by a new GUID. Every builder writes into that
 * folder through In and returns the full path. Video and audio need an ffmpeg program on PATH, and
 * the zip builders write their text entries through Entry.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace GrabMeViewer.Tests
{
    /// <summary>Makes the files the tests add, in a new folder each time.</summary>
    internal sealed class TestFiles
    {
        /// <summary>
        /// The "N" format gives 32 hex digits with no hyphens, so every instance gets a new folder.
        /// </summary>
        public readonly string Dir = Path.Combine(Path.GetTempPath(), "grabme-tests", Guid.NewGuid().ToString("N"));

        public TestFiles()
        {
            Directory.CreateDirectory(Dir);
        }

        public string In(string name) => Path.Combine(Dir, name);

        /// <summary>
        /// Fills a bitmap with one colour, 320 x 180 by default, and saves it as PNG whatever the
        /// extension of name.
        /// </summary>
        public string Image(string name, Color color, int width = 320, int height = 180)
        {
            string path = In(name);
            using (var bitmap = new Bitmap(width, height))
            {
                using (Graphics g = Graphics.FromImage(bitmap)) g.Clear(color);
                bitmap.Save(path, ImageFormat.Png);
            }
            return path;
        }

        public string Text(string name, string text)
        {
            string path = In(name);
            File.WriteAllText(path, text);
            return path;
        }

        public string Video(string name = "clip.mp4", int seconds = 3)
        {
            // The lavfi testsrc source makes a 320 x 240 pattern at 10 frames a second for the
            // given number of seconds, and yuv420p sets the pixel format.
            return Ffmpeg(name, "-f lavfi -i testsrc=duration=" + seconds + ":size=320x240:rate=10 -pix_fmt yuv420p");
        }

        /// <summary>An mp3 with an embedded front cover.</summary>
        public string AudioWithCover(string name = "song.mp3", int seconds = 3)
        {
            // The cover is always named cover.png in this folder, so a second call on the same
            // instance overwrites it.
            string cover = Image("cover.png", Color.Lime, 64, 64);
            // Input 0 is a 440 Hz sine tone and input 1 is the cover. The maps take audio from the
            // first input and the picture from the second, encoded as MP3 and PNG, with the
            // picture marked as attached in an ID3v2.3 tag.
            return Ffmpeg(name, "-f lavfi -i sine=frequency=440:duration=" + seconds + " -i \"" + cover
                + "\" -map 0:a -map 1:v -c:a libmp3lame -c:v png -id3v2_version 3 -disposition:v attached_pic");
        }

        private string Ffmpeg(string name, string args)
        {
            string path = In(name);
            // -y overwrites an existing output and only errors are logged. The output path goes
            // last, in quotes, and UseShellExecute false starts ffmpeg straight from PATH.
            var psi = new ProcessStartInfo("ffmpeg", "-y -loglevel error " + args + " \"" + path + "\"") { UseShellExecute = false };
            using (Process p = Process.Start(psi)) p.WaitForExit();
            // The exit code is not read: a missing output file is what counts as failure.
            if (!File.Exists(path)) throw new InvalidOperationException("ffmpeg made no " + name);
            return path;
        }

        /// <summary>A PDF with the given number of pages (612 x 792 points), each with a blue square.</summary>
        public string Pdf(string name = "doc.pdf", int pages = 2)
        {
            // Objects are numbered as 1 catalog, 2 page tree, then 3 + 2i for page i and 4 + 2i
            // for its content stream. For 3 pages the kids are 3, 5, 7 and the streams are 4, 6,
            // 8.
            string kids = "";
            for (int i = 0; i < pages; i++) kids += (3 + i * 2) + " 0 R ";
            var body = new System.Collections.Generic.List<string>
            {
                "<< /Type /Catalog /Pages 2 0 R >>",
                "<< /Type /Pages /Kids [" + kids + "] /Count " + pages + " >>"
            };
            for (int i = 0; i < pages; i++)
            {
                // Sets the fill colour to blue (0 0 1 rg) and fills a 200 x 200 square at (100,
                // 100).
                string content = "0 0 1 rg 100 100 200 200 re f";
                body.Add("<< /Type /Page /Parent 2 0 R /MediaBox [0 0 612 792] /Contents " + (4 + i * 2) + " 0 R >>");
                // Length is the content's character count, which for this ASCII text equals its
                // byte count.
                body.Add("<< /Length " + content.Length + " >>\nstream\n" + content + "\nendstream");
            }
            var pdf = new StringBuilder("%PDF-1.4\n");
            var offsets = new int[body.Count];
            for (int i = 0; i < body.Count; i++)
            {
                // Each object's offset is taken before it is written. Because the whole text is
                // ASCII, character positions in the builder are byte offsets in the file.
                offsets[i] = pdf.Length;
                pdf.Append(i + 1).Append(" 0 obj\n").Append(body[i]).Append("\nendobj\n");
            }
            int xref = pdf.Length;
            // The xref table has body.Count + 1 entries: entry 0 is the free head, then one
            // 10-digit offset per object in order, so object n's offset sits at entry n.
            pdf.Append("xref\n0 ").Append(body.Count + 1).Append("\n0000000000 65535 f \n");
            foreach (int o in offsets) pdf.Append(o.ToString("D10")).Append(" 00000 n \n");
            // startxref gives the byte offset of the xref table, so a reader can find it from the
            // end of the file.
            pdf.Append("trailer\n<< /Size ").Append(body.Count + 1).Append(" /Root 1 0 R >>\nstartxref\n").Append(xref).Append("\n%%EOF\n");
            string path = In(name);
            File.WriteAllText(path, pdf.ToString(), Encoding.ASCII);
            return path;
        }

        /// <summary>
        /// Writes content types, a presentation part and slides numbered from 1, each holding only
        /// an empty root element. Only slide1 gets a rels part.
        /// </summary>
        public string Pptx(string name = "talk.pptx", int slides = 2)
        {
            string path = In(name);
            using (ZipArchive zip = ZipFile.Open(path, ZipArchiveMode.Create))
            {
                Entry(zip, "[Content_Types].xml", "<Types/>");
                Entry(zip, "ppt/presentation.xml", "<presentation/>");
                for (int i = 1; i <= slides; i++) Entry(zip, "ppt/slides/slide" + i + ".xml", "<sld/>");
                Entry(zip, "ppt/slides/_rels/slide1.xml.rels", "<Relationships/>");
            }
            return path;
        }

        /// <summary>A .jwpub: its media sit in the inner "contents" archive.</summary>
        public string Jwpub(string name, params string[] mediaFiles)
        {
            // The inner archive is built first as a file next to the result, then stored as the
            // entry "contents" and deleted.
            string inner = In(name + ".contents");
            using (ZipArchive zip = ZipFile.Open(inner, ZipArchiveMode.Create))
            {
                Entry(zip, "publication.db", "db");
                foreach (string media in mediaFiles) zip.CreateEntryFromFile(media, Path.GetFileName(media));
            }
            string path = In(name);
            using (ZipArchive zip = ZipFile.Open(path, ZipArchiveMode.Create))
            {
                Entry(zip, "manifest.json", "{}");
                zip.CreateEntryFromFile(inner, "contents");
            }
            File.Delete(inner);
            return path;
        }

        /// <summary>A .jwlplaylist: its media sit at the top level.</summary>
        public string JwPlaylist(string name, params string[] mediaFiles)
        {
            string path = In(name);
            using (ZipArchive zip = ZipFile.Open(path, ZipArchiveMode.Create))
            {
                Entry(zip, "manifest.json", "{}");
                Entry(zip, "userData.db", "db");
                foreach (string media in mediaFiles) zip.CreateEntryFromFile(media, Path.GetFileName(media));
            }
            return path;
        }

        private static void Entry(ZipArchive zip, string name, string text)
        {
            // Disposing the writer flushes the text and closes the entry stream. In Create mode
            // this must happen before the next entry is created.
            using (var writer = new StreamWriter(zip.CreateEntry(name).Open())) writer.Write(text);
        }
    }
}
