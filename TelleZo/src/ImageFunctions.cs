/*
 * Scales an image file to fit a bounding box while keeping its aspect ratio, and returns the
 * result as encoded bytes, an encoded stream or a WPF ImageSource. The target size is measured
 * with System.Drawing, then the file's bytes are decoded by WPF at that size and drawn onto a 96
 * DPI RenderTargetBitmap. The encoder is picked from the end of the file path. Both public resize
 * methods pass the target size through the static newWidth and newHeight fields, so
 * getResizableHeightWidth must run before those fields are read.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace TelleZo
{
    static class ImageFunctions
    {
        /// <summary>
        /// Output size from the last getResizableHeightWidth call, shared by every resize path in
        /// this class.
        /// </summary>
        static int newWidth;
        static int newHeight;


        /// <summary>
        /// The format an image is saved in to be read back: its own, or PNG when its own has no
        /// encoder (an image built in memory).
        /// </summary>
        public static System.Drawing.Imaging.ImageFormat SaveFormat(Image image)
        {
            // The image's RawFormat Guid is compared with the FormatID of each installed encoder.
            return Array.Exists(System.Drawing.Imaging.ImageCodecInfo.GetImageEncoders(), c => c.FormatID == image.RawFormat.Guid) ? image.RawFormat : System.Drawing.Imaging.ImageFormat.Png;
        }

        public static byte[] ResizeImage(String SourceImagePath, Int32 maxWidth, Int32 maxHeight)
        {
            newWidth = 0;
            newHeight = 0;
            // The file is opened here once to measure it, and again below to read its bytes.
            getResizableHeightWidth(SourceImagePath, maxWidth, maxHeight);
            byte[] ImageData = LoadImageData(SourceImagePath);
            ImageSource source = CreateResizedImage(ImageData, newWidth, newHeight);
            ImageData = GetEncodedImageData(source, SourceImagePath);
            return ImageData;
        }

        /// <summary>
        /// Divides both sides by whichever ratio to the box is larger, so the image touches the box
        /// on one side and fits inside it on the other. For example, 800x600 into 400x400 gives
        /// ratios 2 and 1.5, so the result is 400x300. Images smaller than the box are scaled up:
        /// 200x100 gives ratios 0.5 and 0.25, so the result is 400x200.
        /// </summary>
        private static void getResizableHeightWidth(string ImagePath, int maxWidth, int maxHeight)
        {
            System.Drawing.Image img = new System.Drawing.Bitmap(ImagePath);
            Decimal OrgHeight = img.Height;
            Decimal OrgWidth = img.Width;
            // Only the dimensions are needed, so the Bitmap is released before any arithmetic.
            img.Dispose();

            Double pWidth = Convert.ToDouble(OrgWidth) / Convert.ToDouble(maxWidth);
            Double pHeigth = Convert.ToDouble(OrgHeight) / Convert.ToDouble(maxHeight);

            newWidth = 0;
            newHeight = 0;
            if (pWidth > pHeigth)
            {
                newWidth = Convert.ToInt32(Convert.ToDouble(OrgWidth) / pWidth);
                newHeight = Convert.ToInt32(Convert.ToDouble(OrgHeight) / pWidth);
            }
            else
            {
                newWidth = Convert.ToInt32(Convert.ToDouble(OrgWidth) / pHeigth);
                newHeight = Convert.ToInt32(Convert.ToDouble(OrgHeight) / pHeigth);
            }
            // A very thin image can round one side down to 0, which would leave nothing to render,
            // so each side is held to at least 1 pixel.
            if (newHeight == 0)
            {
                newHeight = 1;
            }
            if (newWidth == 0)
            {
                newWidth = 1;
            }
        }


        private static byte[] LoadImageData(string filePath)
        {
            FileStream fileStream = new FileStream(filePath, FileMode.Open, FileAccess.Read);
            BinaryReader br = new BinaryReader(fileStream);
            // The whole file is read into memory in a single call.
            var bytesReturned = br.ReadBytes((int)fileStream.Length);
            br.Close();
            fileStream.Close();
            return bytesReturned;
        }

        private static ImageSource CreateResizedImage(byte[] imageData, int width, int height)
        {
            var src = new BitmapImage();
            src.BeginInit();

            // Decoding at the target size avoids building a full-size bitmap first.
            if (width > 0) src.DecodePixelWidth = width;
            if (height > 0) src.DecodePixelHeight = height;
            src.StreamSource = new MemoryStream(imageData);
            src.CreateOptions = BitmapCreateOptions.None;
            // OnLoad makes EndInit read the whole MemoryStream right away, so the BitmapImage does
            // not depend on the stream afterwards.
            src.CacheOption = BitmapCacheOption.OnLoad;
            src.EndInit();

            // Drawing into this rect and rendering at 96 DPI gives a bitmap of exactly width by
            // height pixels, whatever DPI the source file records.
            var rect = new Rect(0, 0, width, height);


            var group = new DrawingVisual();
            using (DrawingContext dc = group.RenderOpen())
            {
                dc.DrawImage(src, rect);
            }

            var resizedImage = new RenderTargetBitmap((int)rect.Width, (int)rect.Height, 96, 96, PixelFormats.Default);
            resizedImage.Render(group);

            return resizedImage;
        }


        private static byte[] GetEncodedImageData(ImageSource image, string SourceImagePath)
        {
            byte[] ImageData = null;

            BitmapEncoder encoder = null;
            // Strings.Right of the lowercased path is matched against four-character extensions
            // first. A match in the following five-character switch replaces it. When neither
            // switch matches, encoder stays null and the method returns null.
            switch ((Strings.Right(SourceImagePath.ToLower(), 4)))
            {
                case ".jpg":
                    encoder = new JpegBitmapEncoder();
                    break;
                case ".bmp":
                    encoder = new BmpBitmapEncoder();
                    break;
                case ".png":
                    encoder = new PngBitmapEncoder();
                    break;
                case ".tif":
                    encoder = new TiffBitmapEncoder();
                    break;
                case ".gif":
                    encoder = new GifBitmapEncoder();
                    break;
                case ".wmp":
                    encoder = new WmpBitmapEncoder();
                    break;
            }
            switch ((Strings.Right(SourceImagePath.ToLower(), 5)))
            {
                case ".jpeg":
                    encoder = new JpegBitmapEncoder();
                    break;
                case ".tiff":
                    encoder = new TiffBitmapEncoder();
                    break;
            }

            // A RenderTargetBitmap is a BitmapSource, so images from CreateResizedImage always
            // pass the type check.
            if (image is BitmapSource && encoder != null)
            {
                var stream = new MemoryStream();
                encoder.Frames.Add(BitmapFrame.Create(image as BitmapSource));
                encoder.Save(stream);

                // The stream is rewound because Save leaves its position at the end.
                stream.Seek(0, SeekOrigin.Begin);

                ImageData = new Byte[stream.Length];
                BinaryReader br = new BinaryReader(stream);
                br.Read(ImageData, 0, (int)stream.Length);
                br.Close();
                stream.Close();
            }

            return ImageData;
        }



        /// <summary>
        /// Same encoder choice as GetEncodedImageData, but the MemoryStream itself is returned, or
        /// null when no extension matches.
        /// </summary>
        public static MemoryStream GetEncodedImage(ImageSource image, string SourceImagePath)
        {
            BitmapEncoder encoder = null;
            switch ((Strings.Right(SourceImagePath.ToLower(), 4)))
            {
                case ".jpg":
                    encoder = new JpegBitmapEncoder();
                    break;
                case ".bmp":
                    encoder = new BmpBitmapEncoder();
                    break;
                case ".png":
                    encoder = new PngBitmapEncoder();
                    break;
                case ".tif":
                    encoder = new TiffBitmapEncoder();
                    break;
                case ".gif":
                    encoder = new GifBitmapEncoder();
                    break;
                case ".wmp":
                    encoder = new WmpBitmapEncoder();
                    break;
            }
            switch ((Strings.Right(SourceImagePath.ToLower(), 5)))
            {
                case ".jpeg":
                    encoder = new JpegBitmapEncoder();
                    break;
                case ".tiff":
                    encoder = new TiffBitmapEncoder();
                    break;
            }
            if (image is BitmapSource && encoder != null)
            {
                var stream = new MemoryStream();
                encoder.Frames.Add(BitmapFrame.Create(image as BitmapSource));
                encoder.Save(stream);

                // Position is still at the end after Save, so a caller reading from the stream
                // must seek to the start first.
                return stream;

            }
            else
                return null;
        }


        /// <summary>
        /// Does the same as ResizeImage up to rendering, but returns the RenderTargetBitmap without
        /// encoding it.
        /// </summary>
        public static ImageSource CreateResizedImage(String SourceImagePath, Int32 maxWidth, Int32 maxHeight)
        {
            newWidth = 0;
            newHeight = 0;
            getResizableHeightWidth(SourceImagePath, maxWidth, maxHeight);
            var src = new BitmapImage();
            src.BeginInit();

            if (newWidth > 0) src.DecodePixelWidth = newWidth;
            if (newHeight > 0) src.DecodePixelHeight = newHeight;
            src.StreamSource = new MemoryStream(LoadImageData(SourceImagePath));
            src.CreateOptions = BitmapCreateOptions.None;
            src.CacheOption = BitmapCacheOption.OnLoad;
            src.EndInit();

            var rect = new Rect(0, 0, newWidth, newHeight);


            var group = new DrawingVisual();
            using (DrawingContext dc = group.RenderOpen())
            {
                dc.DrawImage(src, rect);
            }

            var resizedImage = new RenderTargetBitmap((int)rect.Width, (int)rect.Height, 96, 96, PixelFormats.Default);
            resizedImage.Render(group);

            return resizedImage;
        }

    }
}
