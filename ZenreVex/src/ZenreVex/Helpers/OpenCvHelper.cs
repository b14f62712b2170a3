/*
 * Template matching on OpenCvSharp Mats: crop a relative area, run MatchTemplate with normalized
 * correlation coefficients, and compare the peak score against a threshold. Rank reading accepts
 * the first template that scores above 0.9 in enumeration order. Suit reading keeps the best score
 * over all templates and accepts it above 0.6. The dealer check uses 0.9, and GetMat converts
 * Bitmaps to Mats, optionally resizing them.
 */
using System.Collections.Generic;
using System.Drawing;
using ZenreVex.Extensions;
using HandModels;
using OpenCvSharp;
using BitmapConverter = OpenCvSharp.Extensions.BitmapConverter;
using Size = System.Drawing.Size;

namespace ZenreVex.Helpers
{
    public static class OpenCvHelper
    {
        public static bool TryReadCard(Mat screenMat, RelativeRect relativeArea, IEnumerable<CardRankTemplate> templates, out string res)
        {
            // The crop is a view sharing screenMat's data, so disposing it leaves the screen Mat
            // intact. Templates must not be larger than the crop.
            using var cardMat = new Mat(screenMat, relativeArea.ToSeat(screenMat.Width, screenMat.Height).ToCvRect());
            return TryReadCard(cardMat, templates, out res);
        }

        /// <summary>
        /// The first template scoring above 0.9 wins, even if a later one would score higher. With
        /// no templates, res is null and the result is false.
        /// </summary>
        public static bool TryReadCard(Mat cardScreen, IEnumerable<CardRankTemplate> templates, out string res)
        {
            foreach(var qTemplate in templates)
            {
                using var result = cardScreen.MatchTemplate(qTemplate.Mat, TemplateMatchModes.CCoeffNormed);
                result.MinMaxLoc(out double minValue, out double maxValue);
                if (maxValue > 0.9)
                {
                    res = qTemplate.Item;
                    return true;
                }
            }

            res = null;
            return false;
        }

        public static bool TryReadSuit(Bitmap bitmap, RelativeRect suitAre, IEnumerable<CardSuitTemplate> cardSuitMatTemplates, out string res)
        {
            using var origin = bitmap.ToMat();
            using var cardMat = new Mat(origin, suitAre.ToSeat(bitmap.Size).ToCvRect());
            return  TryReadSuit(cardMat, cardSuitMatTemplates, out res);
        }

        /// <summary>
        /// res is set to the best-scoring item even when the result is false. Example: with scores
        /// 0.55 and 0.72, res is the second item and the result is true. With scores 0.4 and 0.5,
        /// res is the second item but the result is false.
        /// </summary>
        public static bool TryReadSuit(Mat cardScreen, IEnumerable<CardSuitTemplate> cardSuitMatTemplates, out string res)
        {
            double bestKoef = 0;
            string bestStr = null;
            foreach(var qTemplate in cardSuitMatTemplates)
            {
                using var result = cardScreen.MatchTemplate(qTemplate.Mat, TemplateMatchModes.CCoeffNormed);
                result.MinMaxLoc(out double minValue, out double maxValue);
                if (maxValue > bestKoef)
                {
                    bestKoef = maxValue;
                    bestStr = qTemplate.Item;
                }
            }

            res = bestStr;
            return bestKoef > 0.6;
        }

        /// <summary>
        /// Always returns true, so res carries the answer.
        /// </summary>
        public static bool TryReadIsDealer(Mat dealerAreaScreen, Mat dealerTemplate, out bool res)
        {
            using var result = dealerAreaScreen.MatchTemplate(dealerTemplate, TemplateMatchModes.CCoeffNormed);
            result.MinMaxLoc(out double minValue, out double maxValue);
            if (maxValue > 0.9)
            {
                res = true;
                return true;
            }

            res = false;
            return true;
        }

        public static Mat GetMat(Bitmap bitmap)
        {
            return BitmapConverter.ToMat(bitmap);
        }

        public static Mat GetMat(Bitmap bitmap, Size size)
        {
            using var orig = GetMat(bitmap);
            // The intermediate Mat is disposed. The resized Mat returned belongs to the caller.
            return orig.Resize(size.ToOpenCvSize());
        }
    }
}
