/*
 * Holds a template image path with the screen and template sizes it was measured at, and turns
 * them into a BitmapTemplate.
 */
using System.Drawing;
using System.IO;
using HandModels;

namespace ZenreVex.Ocr
{
    public class BitmapTemplateConfig
    {
        public string BitmapTemplateFilePath;
        public Size BaseScreenSize;
        public Size BaseTemplateSize;

        /// <summary>
        /// A missing file throws FileNotFoundException carrying the path. A GDI+ Bitmap created
        /// from a file keeps that file locked while the image is alive.
        /// </summary>
        public BitmapTemplate Load()
        {
            if (!File.Exists(BitmapTemplateFilePath))
            {
                throw new FileNotFoundException(BitmapTemplateFilePath);
            }

            var template = new BitmapTemplate();
            template.Image = new Bitmap(BitmapTemplateFilePath);
            template.ReferenceScreenSize = BaseScreenSize;
            template.ReferenceSize = BaseTemplateSize;
            return template;
        }
    }
}
