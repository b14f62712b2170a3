/*
 * Loads template images from a directory once, then builds OpenCV template sets resized from
 * BaseSize for each requested size and caches them by size under a lock. Subclasses set BaseSize
 * in their constructor and implement Load, which crops each matching PNG to its rank or suit
 * region and labels it. GetTemplates is the entry point, and it triggers Load through
 * TemplateBitmaps on first use.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using App.Choices;
using Common;
using ZenreVex.Common.Extensions;
using ZenreVex.Extensions;
using HandModels;
using OpenCvSharp;
using BitmapConverter = OpenCvSharp.Extensions.BitmapConverter;
using Size = System.Drawing.Size;

namespace ZenreVex.Helpers
{
    public abstract class OpenCvTemplateProvider<TTemplate, TItem> where TTemplate : TemplateMat<TItem>
    {
        /// <summary>
        /// The size the loaded bitmaps are measured against; it is passed to Scale together with
        /// the requested size.
        /// </summary>
        protected Size BaseSize;

        private List<TemplateBitmap<TItem>> templateBitmaps;

        private Dictionary<Size, List<TTemplate>> cache;
        protected object _lockObject;

        protected OpenCvTemplateProvider()
        {
            cache = new Dictionary<Size, List<TTemplate>>();
            _lockObject = new object();
        }

        /// <summary>
        /// ??= is not synchronized on its own, but GetTemplates reads this inside the lock. Load
        /// takes the same lock again, and Monitor locks are reentrant, so this does not deadlock.
        /// </summary>
        public List<TemplateBitmap<TItem>> TemplateBitmaps => templateBitmaps ??= Load();

        public abstract List<TemplateBitmap<TItem>> Load();

        /// <summary>
        /// Repeated calls for the same size return the same list, so every caller shares its Mats.
        /// </summary>
        public IEnumerable<TTemplate> GetTemplates(Size baseSize)
        {
            lock (_lockObject)
            {
                if (cache.ContainsKey(baseSize))
                {
                    return cache[baseSize];
                }

                List<TTemplate> list = TemplateBitmaps.ToList(bitmap => CreateTemplate(bitmap, baseSize));

                cache.Add(baseSize, list);
                return list;
            }
        }

        private TTemplate CreateTemplate(TemplateBitmap<TItem> bitmap, Size baseSize)
        {
            // TTemplate needs a public parameterless constructor, or Activator throws.
            TTemplate qTemplate = Activator.CreateInstance<TTemplate>();
            qTemplate.Item = bitmap.Item;
            using Mat originMat = bitmap.Bitmap.ToMat();
            qTemplate.Mat = originMat.Resize(bitmap.Bitmap.Size.Scale(baseSize, BaseSize).ToOpenCvSize());
            return qTemplate;
        }
    }

    public class TemplateMat<TItem>
    {
        public Mat Mat;

        public TItem Item;

        public Size Size => new Size(Mat.Width, Mat.Height);
    }

    public class TemplateBitmap<TItem>
    {
        public TItem Item;

        public Bitmap Bitmap;

        public Size Size => Bitmap.Size;
    }

    /// <summary>
    /// Rank templates: only files named "poker_" followed by an integer are used, and that integer
    /// is mapped to a card name.
    /// </summary>
    public class PmCardsOpenCvTemplateProvider : OpenCvTemplateProvider<CardRankTemplate, string>
    {
        private readonly string _cardsDir;

        public PmCardsOpenCvTemplateProvider(string cardsDir)
        {
            _cardsDir = cardsDir;
            BaseSize = new Size(124, 172);
        }

        public override List<TemplateBitmap<string>> Load()
        {
            lock (_lockObject)
            {
                var list = new List<TemplateBitmap<string>>();
                var files = Directory.GetFiles(_cardsDir, "*.png", SearchOption.TopDirectoryOnly);
                foreach (var filePath in files)
                {
                    var fileName = Path.GetFileName(filePath);
                    if (!fileName.StartsWith("poker_"))
                    {
                        continue;
                    }

                    if (!new ZenreVex.ParseAndProcess.Parsers.StringReader(fileName).SkipAfter("poker_").TryReadInt(out int index))
                    {
                        continue;
                    }

                    // The crop starts at (15, 12) and is 108x156, so each image must be at least
                    // 123x168 pixels.
                    var mat = new Mat(new Mat(filePath, ImreadModes.Color),
                        new Rect(15, 12, BaseSize.Width - 16, BaseSize.Height - 16));
                    var bitmap = BitmapConverter.ToBitmap(mat);
                    list.Add(new PokerCardBitmap() { Bitmap = bitmap, Item = Cards.CardName(index) });
                }

                return list;
            }
        }
    }

    /// <summary>
    /// Suit templates: the single character read after the "_" in the file name becomes the item.
    /// </summary>
    public class PmCardsSuitOpenCvTemplateProvider : OpenCvTemplateProvider<CardSuitTemplate, string>
    {
        private readonly string _cardsDir;

        public PmCardsSuitOpenCvTemplateProvider(string carduitsDir)
        {
            _cardsDir = carduitsDir;
            BaseSize = new Size(124, 172);
        }

        public override List<TemplateBitmap<string>> Load()
        {
            lock (_lockObject)
            {
                var list = new List<TemplateBitmap<string>>();
                var files = Directory.GetFiles(_cardsDir, "*.png", SearchOption.TopDirectoryOnly);
                foreach (var filePath in files)
                {
                    var fileName = Path.GetFileName(filePath);
                    if (!fileName.Contains("_"))
                    {
                        continue;
                    }

                    var suit = new ZenreVex.ParseAndProcess.Parsers.StringReader(fileName).SkipAfter("_").ReadNext(1);
                    if (suit == null)
                    {
                        continue;
                    }

                    // Crops a 58x62 region at (59, 99), so each image must be at least 117x161
                    // pixels.
                    var mat = new Mat(new Mat(filePath, ImreadModes.Color), new Rect(59, 99, 58, 62));
                    var bitmap = BitmapConverter.ToBitmap(mat);
                    list.Add(new PokerCardBitmap() { Bitmap = bitmap, Item = suit });
                }

                return list;
            }
        }
    }
}
