// Replacement for PdfiumViewer.PdfDocument, which no registry here serves. It hands the work on
// to the native PDFium library of package bblanchon.PDFium.Linux ("pdfium", mapped to the
// library's file by Stubs.dll.config). Only the members the viewer calls.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;

namespace PdfiumViewer
{
    /// <summary>
    /// Wraps a native PDFium document handle: Load opens the file and builds the object, whose
    /// constructor reads the page count and page sizes once; Render draws a page into a native
    /// bitmap and copies it row by row into a managed Bitmap; Dispose closes the handle. Every
    /// native call runs under the one static lock.
    /// </summary>
    public class PdfDocument : IDisposable
    {
        // PDFium is not thread-safe, and the add pipeline renders thumbnails on a worker thread
        // while the viewer renders pages on the UI thread.
        private static readonly object Sync = new object();
        private static bool initialized;

        private IntPtr document;

        public int PageCount { get; private set; }

        /// <summary>Page sizes in points (1/72 inch), one per page.</summary>
        public IList<SizeF> PageSizes { get; private set; }

        private PdfDocument(IntPtr handle)
        {
            document = handle;
            PageCount = Native.FPDF_GetPageCount(handle);
            var sizes = new List<SizeF>();
            for (int i = 0; i < PageCount; i++)
            {
                Native.FPDF_GetPageSizeByIndex(handle, i, out double width, out double height);
                sizes.Add(new SizeF((float)width, (float)height));
            }
            PageSizes = sizes.AsReadOnly();
        }

        public static PdfDocument Load(string path)
        {
            if (!File.Exists(path)) throw new FileNotFoundException("PDF file not found", path);
            lock (Sync)
            {
                if (!initialized)
                {
                    Native.FPDF_InitLibrary();
                    initialized = true;
                }
                IntPtr handle = Native.FPDF_LoadDocument(path, null);
                // A file PDFium cannot open gives IOException in this stub, where PdfiumViewer
                // throws its own PdfException carrying the error code.
                if (handle == IntPtr.Zero)
                    throw new IOException("PDFium could not open the file (error " + Native.FPDF_GetLastError() + "): " + path);
                return new PdfDocument(handle);
            }
        }

        /// <summary>
        /// Renders one page into a white bitmap of width x height pixels. The page is scaled to
        /// those pixels, so the resolution arguments do not change the result here.
        /// </summary>
        public Image Render(int page, int width, int height, float dpiX, float dpiY, bool forPrinting)
        {
            if (document == IntPtr.Zero) throw new ObjectDisposedException(nameof(PdfDocument));
            if (page < 0 || page >= PageCount) throw new ArgumentOutOfRangeException(nameof(page));
            width = Math.Max(1, width);
            height = Math.Max(1, height);

            lock (Sync)
            {
                IntPtr pdfPage = Native.FPDF_LoadPage(document, page);
                if (pdfPage == IntPtr.Zero) throw new IOException("PDFium could not load page " + page);
                IntPtr bitmap = Native.FPDFBitmap_Create(width, height, 1);
                try
                {
                    Native.FPDFBitmap_FillRect(bitmap, 0, 0, width, height, 0xFFFFFFFF);
                    int flags = Native.FPDF_ANNOT | (forPrinting ? Native.FPDF_PRINTING : 0);
                    Native.FPDF_RenderPageBitmap(bitmap, pdfPage, 0, 0, width, height, 0, flags);

                    // PDFium writes BGRA rows, the same layout as Format32bppArgb.
                    IntPtr buffer = Native.FPDFBitmap_GetBuffer(bitmap);
                    int stride = Native.FPDFBitmap_GetStride(bitmap);
                    var result = new Bitmap(width, height, PixelFormat.Format32bppArgb);
                    BitmapData data = result.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.WriteOnly, PixelFormat.Format32bppArgb);
                    try
                    {
                        byte[] row = new byte[width * 4];
                        for (int y = 0; y < height; y++)
                        {
                            Marshal.Copy(IntPtr.Add(buffer, y * stride), row, 0, row.Length);
                            Marshal.Copy(row, 0, IntPtr.Add(data.Scan0, y * data.Stride), row.Length);
                        }
                    }
                    finally
                    {
                        result.UnlockBits(data);
                    }
                    return result;
                }
                finally
                {
                    Native.FPDFBitmap_Destroy(bitmap);
                    Native.FPDF_ClosePage(pdfPage);
                }
            }
        }

        public void Dispose()
        {
            lock (Sync)
            {
                if (document != IntPtr.Zero)
                {
                    Native.FPDF_CloseDocument(document);
                    document = IntPtr.Zero;
                }
            }
        }

        private static class Native
        {
            public const int FPDF_ANNOT = 0x01;
            public const int FPDF_PRINTING = 0x800;

            [DllImport("pdfium")] public static extern void FPDF_InitLibrary();
            [DllImport("pdfium", CharSet = CharSet.Ansi)] public static extern IntPtr FPDF_LoadDocument(string path, string password);
            [DllImport("pdfium")] public static extern uint FPDF_GetLastError();
            [DllImport("pdfium")] public static extern int FPDF_GetPageCount(IntPtr document);
            [DllImport("pdfium")] public static extern int FPDF_GetPageSizeByIndex(IntPtr document, int index, out double width, out double height);
            [DllImport("pdfium")] public static extern IntPtr FPDF_LoadPage(IntPtr document, int index);
            [DllImport("pdfium")] public static extern void FPDF_ClosePage(IntPtr page);
            [DllImport("pdfium")] public static extern void FPDF_CloseDocument(IntPtr document);
            [DllImport("pdfium")] public static extern IntPtr FPDFBitmap_Create(int width, int height, int alpha);
            // FPDF_DWORD is an unsigned long: 64 bits on Linux, which is what this package serves.
            [DllImport("pdfium")] public static extern int FPDFBitmap_FillRect(IntPtr bitmap, int left, int top, int width, int height, ulong color);
            [DllImport("pdfium")] public static extern void FPDF_RenderPageBitmap(IntPtr bitmap, IntPtr page, int startX, int startY, int sizeX, int sizeY, int rotate, int flags);
            [DllImport("pdfium")] public static extern IntPtr FPDFBitmap_GetBuffer(IntPtr bitmap);
            [DllImport("pdfium")] public static extern int FPDFBitmap_GetStride(IntPtr bitmap);
            [DllImport("pdfium")] public static extern void FPDFBitmap_Destroy(IntPtr bitmap);
        }
    }
}
