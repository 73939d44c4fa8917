// Stand-in for Microsoft PowerPoint, a host program that cannot run here. The add pipeline
// reaches it late-bound through Interaction.CreateObject("PowerPoint.Application"), which under
// Mono returns this class. It opens a .pptx (a zip archive), counts its slides
// (ppt/slides/slideN.xml) and exports each slide as a white image of the asked size showing its
// number; it renders no slide content. A .ppt (binary format) it cannot open and throws, as a
// failed open would. Only the members the pipeline calls.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;

namespace PowerPoint
{
    [ComVisible(true)]
    [ProgId("PowerPoint.Application")]
    public class PowerPointApplication
    {
        public Presentations Presentations { get; } = new Presentations();

        /// <summary>No window exists, so there is no handle to find a process by.</summary>
        public int HWND => 0;

        public void Quit()
        {
            foreach (var presentation in Presentations.OpenPresentations.ToArray()) presentation.Close();
        }
    }

    public class Presentations
    {
        internal readonly System.Collections.Generic.List<Presentation> OpenPresentations = new System.Collections.Generic.List<Presentation>();

        public Presentation Open(string FileName, int ReadOnly, int Untitled, int WithWindow)
        {
            if (!File.Exists(FileName)) throw new FileNotFoundException("Presentation not found", FileName);
            if (!string.Equals(Path.GetExtension(FileName), ".pptx", StringComparison.OrdinalIgnoreCase))
                throw new COMException("This stand-in opens only .pptx files: " + FileName);

            int count;
            try
            {
                using (var archive = ZipFile.OpenRead(FileName))
                {
                    count = archive.Entries.Count(e => Regex.IsMatch(e.FullName, @"^ppt/slides/slide\d+\.xml$", RegexOptions.IgnoreCase));
                }
            }
            catch (InvalidDataException ex)
            {
                throw new COMException("Not a presentation: " + FileName, ex);
            }
            var presentation = new Presentation(this, count);
            OpenPresentations.Add(presentation);
            return presentation;
        }
    }

    public class Presentation
    {
        private readonly Presentations owner;

        internal Presentation(Presentations owner, int slideCount)
        {
            this.owner = owner;
            Slides = new Slides(slideCount);
        }

        public Slides Slides { get; }

        public void Close()
        {
            owner.OpenPresentations.Remove(this);
        }
    }

    public class Slides
    {
        public Slides(int count)
        {
            Count = count;
        }

        public int Count { get; }

        /// <summary>Slides are numbered from 1, as in PowerPoint.</summary>
        public Slide this[int index]
        {
            get
            {
                if (index < 1 || index > Count) throw new ArgumentOutOfRangeException(nameof(index));
                return new Slide(index);
            }
        }
    }

    public class Slide
    {
        public Slide(int number)
        {
            SlideNumber = number;
        }

        public int SlideNumber { get; }

        public void Export(string FileName, string FilterName, int ScaleWidth, int ScaleHeight)
        {
            using (var bitmap = new Bitmap(Math.Max(1, ScaleWidth), Math.Max(1, ScaleHeight)))
            using (var g = Graphics.FromImage(bitmap))
            using (var font = new Font(FontFamily.GenericSansSerif, Math.Max(8, ScaleHeight / 8), GraphicsUnit.Pixel))
            {
                g.Clear(Color.White);
                var format = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center };
                g.DrawString(SlideNumber.ToString(), font, Brushes.Black, new RectangleF(0, 0, bitmap.Width, bitmap.Height), format);
                ImageFormat imageFormat = string.Equals(FilterName, "JPG", StringComparison.OrdinalIgnoreCase) ? ImageFormat.Jpeg : ImageFormat.Png;
                bitmap.Save(FileName, imageFormat);
            }
        }
    }
}
