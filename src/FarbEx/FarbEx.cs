/*
 * Turns chosen colours in an image into highlights and renders the rest in one of several gray
 * styles, a colour-key effect. PrepareImage must run first on the source image: it caches hue,
 * saturation and brightness per pixel in static arrays that the per-pixel matchers (DoIt, the
 * six-argument old_DoIt and the flood fill in DoItLocally) index directly. DoIt tests every
 * pixel's hue against each spot colour. DoItL instead grows a connected region from each spot's
 * position, recording matched pixels and their exit hue in shared arrays. Both then run the same
 * compositing pass that grays one set of pixels and keeps or re-hues the other. ConvertToHSB and
 * ColorFromHsb convert between RGB and the hue/saturation/lightness triple.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using RedshiftCS;

namespace FarbEx
{
    internal class FarbEx
    {
        /// <summary>
        /// Saturation factor in 0..1 applied in GrayMode.Desaturate; it starts at 0, so until it is
        /// set, "desaturated" pixels come out fully gray.
        /// </summary>
        static float targetSat = 0.0f;

        /// <summary>
        /// Maps a percentage to a factor, e.g. 40 gives 0.4. Values outside 0..100 are ignored and
        /// leave the previous factor in place.
        /// </summary>
        public static void SetTargetSaturation(float val)
        {
            if (val >= 0 && val <= 100)
            {
                targetSat = val / 100.0f;
            }
        }

        /// <summary>
        /// Builds a 360 by 1 opaque image whose column i holds hue i at full saturation and
        /// brightness 0.5, the lightness at which ColorFromHsb yields pure colours.
        /// </summary>
        public static BSImage FarbKreis()
        {
            BSImage img = BSImage.CreateEmptyImage(360, 1);
            img.FillAlpha(255);
            int[] redData = img.RedData;
            int[] greenData = img.GreenData;
            int[] blueData = img.BlueData;
            int[] result = new int[3];
            for (int i = 0; i < 360; i++)
            {
                // With b = 0.5 ColorFromHsb gets larger = 1 and smaller = 0, so i = 0 yields (255,
                // 0, 0) and i = 120 yields (0, 255, 0).
                ColorFromHsb(i, 1.0f, 0.5f, result);
                redData[i] = result[0];
                greenData[i] = result[1];
                blueData[i] = result[2];
            }
            return img;
        }

        /// <summary>
        /// Per-pixel hue (0..360), saturation and brightness (0..1) of the image last given to
        /// PrepareImage; the matchers index them with the same flattened index as the channel
        /// arrays, so that image must have the same pixel count as the one being processed.
        /// </summary>
        static float[] _hueMap;
        static float[] _satMap;
        static float[] _brightMap;
        // Last Parameter are the bools for checking if a node has been looked at, because otherwise the algorithm will run into an endless loop (if it encounters more than one color that can lead to the algorithm)
        private static void DoItLocally2(int startX, int startY, BSImage src, BSImage target, GrayMode grayMode, float localHue, float epsilon, bool negative, float exitHue, bool[] globalMap)
        {
            int[] rImgData = src.RedData;
            int[] gImgData = src.GreenData;
            int[] bImgData = src.BlueData;
            float[] tmpHsb = new float[3];
            int[] rgb = new int[3];
            int length = rImgData.Length;
            int[] RdataG = target.RedData;
            int[] GdataG = target.GreenData;
            int[] BdataG = target.BlueData;
            int alpha = 0;
            float contrast = 2.0f; // contrast 0 to 4

            // Set all Nodes never looked at    
            bool[] visited = new bool[length];
            for (int x = 0; x < length; x++)
            {
                visited[x] = false;
            }

            int width = src.Width;
            int height = src.Height;

            bool[] calcCheck = new bool[height];

            int currentX = startX;
            int currentY = startY;

            while (true)
            {
            }
        }
        /// <summary>
        /// Flood-fills outward from (startX, startY) over 4-connected pixels whose cached hue lies
        /// within epsilon of localHue and whose saturation and brightness each lie within
        /// selectedDelta of the spot's values. Every matched pixel gets globalMap set to false and
        /// exitHueMap set to exitHue; the caller composites the image from those two arrays
        /// afterwards. If the start pixel itself does not match, nothing is marked.
        /// </summary>
        private static void DoItLocally(int startX, int startY, BSImage src, BSImage target, GrayMode grayMode, float localHue, float localSat, float localBright, float selectedDelta, float epsilon, bool negative, float exitHue, bool[] globalMap, float[] exitHueMap) 
        {
            int t1 = Environment.TickCount;

            int[] rImgData = src.RedData;
            int[] gImgData = src.GreenData;
            int[] bImgData = src.BlueData;
            
            // prepare scratch spaces
            float[] tmpHsb = new float[3];
            int[] rgb = new int[3];

            int length = rImgData.Length;

            // get output image data handles
            int[] RdataG = target.RedData;
            int[] GdataG = target.GreenData;
            int[] BdataG = target.BlueData;
            int alpha = 0;
            float contrast = 2.0f; // contrast 0 to 4

            // prepare calce array
            bool[] visited = new bool[length];
            for (int i = 0; i < visited.Length; i++)
            {
                visited[i] = false;
            }

            // xpos and ypos form one queue of coordinates and must always be added to and removed
            // from together, at the same indices.
            List<int> xpos = new List<int>();
            List<int> ypos = new List<int>();
            xpos.Add(startX);
            ypos.Add(startY);

            // Flattened pixel index y * width + x; with width 640, pixel (3, 2) is 1283.
            int w = 0;

            // prepare image size
            int width = src.Width;
            int height = src.Height;
            // loop over data
            while (xpos.Count > 0)
            {
                // get out location
                int x = xpos[0];
                int y = ypos[0];
                // Taking from the front makes this breadth-first. Coordinates are bounds-checked
                // only after they are dequeued, so neighbours of edge pixels can be queued without
                // checks.
                xpos.RemoveAt(0);
                ypos.RemoveAt(0);
                // check if good
                if (x <= -1 || y <= -1 || x >= width || y >= height)
                    continue;
                // compute flattened index
                w = (y * width) + x;
                // visited yet?
                if (!visited[w])
                {
                    // mark visited
                    visited[w] = true;
                    // get data
                    float hue = _hueMap[w];
                    float sat = _satMap[w];
                    float bright = _brightMap[w];
                    // compute "distance" to wanted hue (preserve circularity of hue)
                    float distance = Math.Abs(hue - localHue);
                    // Hue is circular, so a raw gap above 180 is measured the other way round: 350
                    // against 10 gives 340, which becomes 20.
                    if (distance > 180.0f)
                        distance = 360.0f - distance;
                    // The same tolerance selectedDelta is used for both saturation and brightness,
                    // on their 0..1 scale.
                    bool colorSatGood = (Math.Abs(sat - localSat) < selectedDelta);
                    bool colorBrightGood = (Math.Abs(bright - localBright) < selectedDelta);

                    // Non-matching pixels are still marked visited above, so each pixel is tested
                    // at most once per call and the fill stops at them.
                    if (distance < epsilon && colorSatGood && colorBrightGood)
                    {
                        // mark colored
                        globalMap[w] = false;
                        // visited is fresh for each call, so a later spot whose fill reaches
                        // pixels an earlier spot already filled overwrites their exit hue; the
                        // last spot wins.
                        exitHueMap[w] = exitHue;
                        // go recursive
                        xpos.Add(x - 1);
                        // Queue the four direct neighbours; diagonal pixels join only through one
                        // of these.
                        ypos.Add(y);
                        xpos.Add(x + 1);
                        ypos.Add(y);
                        xpos.Add(x);
                        ypos.Add(y - 1);
                        xpos.Add(x);
                        ypos.Add(y + 1);
                    }
                }
            }

            // Wie lange hat der Block hier gedauert?
            t1 = Environment.TickCount - t1;
        }



        /// <summary>
        /// Same compositing pass as DoIt, driven by a globalMap that is set entirely to the value
        /// of negative rather than by per-pixel matching.
        /// </summary>
        public static BSImage old_DoIt(BSImage src, GrayMode grayMode, List<Color32> colors, float epsilon, bool negative, float exitHue, List<Point> pixels)
        {
            // compute hue values of filter colors now to save time
            List<float> filterHues = new List<float>();
            foreach (Color32 color in colors)
            {
                filterHues.Add(hue(color.r, color.g, color.b));
            }

            // prepare local variables now to speed up later access
            int[] rImgData = src.RedData;
            int[] gImgData = src.GreenData;
            int[] bImgData = src.BlueData;
            // prepare scratch spaces
            float[] tmpHsb = new float[3];
            int[] rgb = new int[3];
            int length = rImgData.Length;
            // prepare output image
            BSImage result = BSImage.CreateEmptyImage(src.Width, src.Height);
            result.FillAlpha(255);
            // get output image data handles
            int[] RdataG = result.RedData;
            int[] GdataG = result.GreenData;
            int[] BdataG = result.BlueData;
            int alpha = 0;
            float contrast = 2.0f; // contrast 0 to 4

            // prepare calc map array
            bool[] globalMap = new bool[length];
            for (int i = 0; i < globalMap.Length; i++)
            {
                globalMap[i] = negative;
            }

            int dx, dy;
            for( int i = 0; i < pixels.Count; i++ )
            {
                dx = pixels[i].X;
                dy = pixels[i].Y;
            }

            // i dont care that managing this simple task is so ineffective! ;P
            bool found = false;
            for (int i = 0; i < length; i++)
            {
                // A pixel is grayed when its globalMap entry equals negative; otherwise it keeps
                // its colour or is re-hued.
                if (!(globalMap[i] ^ negative))
                {
                    // compose to suppressed colors
                    if (grayMode == GrayMode.Average)
                    {
                        // Integer mean of the channels, e.g. (200, 100, 50) gives 350 / 3 = 116.
                        RdataG[i] = Math.Min(255, ((rImgData[i] + gImgData[i] + bImgData[i]) / 3));
                        GdataG[i] = RdataG[i];
                        BdataG[i] = RdataG[i];
                    }
                    else if (grayMode == GrayMode.Luminance)
                    {
                        // Weighted gray favouring green: (200, 100, 50) gives 60 + 59 + 5.5 =
                        // 124.5, truncated to 124.
                        RdataG[i] = Math.Min(255, (int)((0.30f * rImgData[i]) + (0.59f * gImgData[i]) + (0.11f * bImgData[i])));
                        GdataG[i] = RdataG[i];
                        BdataG[i] = RdataG[i];
                    }
                    else if (grayMode == GrayMode.Artsy)
                    {
                        RdataG[i] = Math.Min(255, (int)((0.30f * rImgData[i]) + (0.59f * gImgData[i]) + (0.11f * bImgData[i])));
                        GdataG[i] = RdataG[i];
                        BdataG[i] = RdataG[i];
                        // Stretches the gray away from mid-gray by contrast 2 and clamps it: 124
                        // becomes (124 - 127.5) * 2 + 127.5 = 120.5, so 120, while 200 gives 272
                        // and clamps to 255.
                        RdataG[i] = Math.Max(0, Math.Min(255, (int)(((RdataG[i] - 127.5f) * contrast) + 127.5f) + alpha));
                        GdataG[i] = RdataG[i];
                        BdataG[i] = RdataG[i];
                    }
                    else if (grayMode == GrayMode.Desaturate)
                    {
                        // Round-trips through HSB, scaling saturation by targetSat; since both
                        // factors are in 0..1 the product stays within ColorFromHsb's range.
                        ConvertToHSB(rImgData[i], gImgData[i], bImgData[i], tmpHsb);
                        FarbEx.ColorFromHsb(tmpHsb[0], FarbEx.targetSat * tmpHsb[1], tmpHsb[2], rgb);
                        RdataG[i] = rgb[0];
                        GdataG[i] = rgb[1];
                        BdataG[i] = rgb[2];
                    }
                }
                else
                {
                    // A negative exit hue means "keep the original colour"; otherwise the pixel
                    // takes exitHue while keeping its own saturation and brightness.
                    if (exitHue > -0.1f) // if hue is a real hue
                    {
                        ConvertToHSB(rImgData[i], gImgData[i], bImgData[i], tmpHsb);
                        FarbEx.ColorFromHsb(exitHue, tmpHsb[1], tmpHsb[2], rgb);
                        RdataG[i] = rgb[0];
                        GdataG[i] = rgb[1];
                        BdataG[i] = rgb[2];
                    }
                    else
                    {
                        RdataG[i] = rImgData[i];
                        GdataG[i] = gImgData[i];
                        BdataG[i] = bImgData[i];
                    }
                    // For kept pixels the contrast stretch is applied to each channel separately,
                    // so colour survives but is pushed toward the extremes.
                    if (grayMode == GrayMode.Artsy)
                    {
                        RdataG[i] = Math.Max(0, Math.Min(255, (int)(((RdataG[i] - 127.5f) * contrast) + 127.5f) + alpha));
                        GdataG[i] = Math.Max(0, Math.Min(255, (int)(((GdataG[i] - 127.5f) * contrast) + 127.5f) + alpha));
                        BdataG[i] = Math.Max(0, Math.Min(255, (int)(((BdataG[i] - 127.5f) * contrast) + 127.5f) + alpha));
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Region-based variant: each spot flood-fills from its position, using its own colour and
        /// delta, through DoItLocally. Then every pixel is composited from the resulting globalMap
        /// and exitHueMap. enforceGlobalHue makes all regions use globalExitHue instead of each
        /// spot's targetHue.
        /// </summary>
        public static BSImage DoItL(BSImage src, GrayMode grayMode, List<Spot> spots, float epsilon, bool negative, float globalExitHue, bool comicMode, bool enforceGlobalHue)
        {
            // compute hue values of filter colors now to save time

            List<float> filterHues = new List<float>();
            List<float> satInHue = new List<float>();
            List<float> brightInHue = new List<float>();
            List<float> deltaSelected = new List<float>();
            float[] tmpHsb = new float[3];
            // Precomputes each spot's hue, saturation, brightness and delta so the list index i
            // lines up with spots[i] in the fill loop below.
            foreach (Spot spot in spots)
            {
                ConvertToHSB(spot.color.r, spot.color.g, spot.color.b, tmpHsb);
                filterHues.Add(tmpHsb[0]);
                satInHue.Add(tmpHsb[1]);
                brightInHue.Add(tmpHsb[2]);
                deltaSelected.Add(spot.delta);
            }

            // prepare local variables now to speed up later access
            int[] rImgData = src.RedData;
            int[] gImgData = src.GreenData;
            int[] bImgData = src.BlueData;
            // prepare scratch spaces
            int[] rgb = new int[3];
            int length = rImgData.Length;
            // prepare output image
            BSImage result = BSImage.CreateEmptyImage(src.Width, src.Height);
            result.FillAlpha(255);
            // get output image data handles
            int[] RdataG = result.RedData;
            int[] GdataG = result.GreenData;
            int[] BdataG = result.BlueData;
            int alpha = 0;
            float contrast = 2.0f; // contrast 0 to 4

            // prepare calc map array
            bool[] globalMap = new bool[length];
            float[] exitHueMap = new float[length];


            // Prepare GlobalMap and GlobalExitHueMap according to negative status
            if (negative)
            {
                // Every pixel starts as "not filled" (true); in negative mode unfilled pixels
                // would carry globalExitHue, but they are the ones grayed in that mode.
                for (int i = 0; i < length; i++)
                {
                    globalMap[i] = true;
                    exitHueMap[i] = globalExitHue;
                }
            }
            else
            {
                // -2 marks "no hue assigned", so pixels left unfilled keep their source colour
                // when they reach the kept branch.
                for (int i = 0; i < length; i++)
                {
                    globalMap[i] = true;
                    exitHueMap[i] = -2.0f;
                }
            }
           
            for (int i = 0; i < spots.Count; i++) // Run through all Spots, all Spots either paint, and overdraw former spots, or globalMap is set to false first with forwarding the possibility to overdraw
            {
                int dx = spots[i].pos.X;
                int dy = spots[i].pos.Y;
                // All fills share globalMap and exitHueMap, which is how several spots combine
                // into one mask.
                if (enforceGlobalHue)
                {   
                    DoItLocally(dx, dy, src, result, grayMode, filterHues[i], satInHue[i], brightInHue[i], deltaSelected[i], epsilon, negative, globalExitHue, globalMap, exitHueMap);
                }
                else
                {   
                    DoItLocally(dx, dy, src, result, grayMode, filterHues[i], satInHue[i], brightInHue[i],deltaSelected[i], epsilon, negative, spots[i].targetHue, globalMap, exitHueMap);
                }
            }


            bool found = false;
            for (int i = 0; i < length; i++)
            {
                // Gray when globalMap equals negative: with negative false, filled pixels are
                // grayed and unfilled ones keep their colour, since their exit hue is -2. With
                // negative true, unfilled pixels are grayed and filled ones are kept and re-hued
                // from exitHueMap.
                if (!(globalMap[i] ^ negative))
                {
                    // compose to suppressed colors
                    if (grayMode == GrayMode.Average)
                    {
                        RdataG[i] = Math.Min(255, ((rImgData[i] + gImgData[i] + bImgData[i]) / 3));
                        GdataG[i] = RdataG[i];
                        BdataG[i] = RdataG[i];
                    }
                    else if (grayMode == GrayMode.Luminance)
                    {
                        RdataG[i] = Math.Min(255, (int)((0.30f * rImgData[i]) + (0.59f * gImgData[i]) + (0.11f * bImgData[i])));
                        GdataG[i] = RdataG[i];
                        BdataG[i] = RdataG[i];
                    }
                    else if (grayMode == GrayMode.Artsy)
                    {
                        RdataG[i] = Math.Min(255, (int)((0.30f * rImgData[i]) + (0.59f * gImgData[i]) + (0.11f * bImgData[i])));
                        GdataG[i] = RdataG[i];
                        BdataG[i] = RdataG[i];
                        RdataG[i] = Math.Max(0, Math.Min(255, (int)(((RdataG[i] - 127.5f) * contrast) + 127.5f) + alpha));
                        GdataG[i] = RdataG[i];
                        BdataG[i] = RdataG[i];
                    }
                    else if (grayMode == GrayMode.Desaturate)
                    {
                        ConvertToHSB(rImgData[i], gImgData[i], bImgData[i], tmpHsb);
                        FarbEx.ColorFromHsb(tmpHsb[0], FarbEx.targetSat * tmpHsb[1], tmpHsb[2], rgb);
                        RdataG[i] = rgb[0];
                        GdataG[i] = rgb[1];
                        BdataG[i] = rgb[2];
                    }
                }
                else
                {
                    // Any value at or below -0.01, such as the -2 fill, keeps the source colour; a
                    // hue of 0 counts as real.
                    if (exitHueMap[i] > -0.01f) // if hue is a real hue
                    {
                        float exitHue = exitHueMap[i];
                        ConvertToHSB(rImgData[i], gImgData[i], bImgData[i], tmpHsb);
                        if (!comicMode)
                        {
                            FarbEx.ColorFromHsb(exitHue, tmpHsb[1], tmpHsb[2], rgb);
                        }
                        else
                        {
                            // Comic mode forces full saturation so the new hue shows at its
                            // strongest, keeping only the original brightness.
                            FarbEx.ColorFromHsb(exitHue, 1.0f, tmpHsb[2], rgb);
                        }
                        RdataG[i] = rgb[0];
                        GdataG[i] = rgb[1];
                        BdataG[i] = rgb[2];
                    }
                    else
                    {
                        RdataG[i] = rImgData[i];
                        GdataG[i] = gImgData[i];
                        BdataG[i] = bImgData[i];
                    }
                    // Kept pixels get the per-channel contrast stretch in Artsy mode, after any
                    // re-hueing.
                    if (grayMode == GrayMode.Artsy)
                    {
                        RdataG[i] = Math.Max(0, Math.Min(255, (int)(((RdataG[i] - 127.5f) * contrast) + 127.5f) + alpha));
                        GdataG[i] = Math.Max(0, Math.Min(255, (int)(((GdataG[i] - 127.5f) * contrast) + 127.5f) + alpha));
                        BdataG[i] = Math.Max(0, Math.Min(255, (int)(((BdataG[i] - 127.5f) * contrast) + 127.5f) + alpha));
                    }
                }
            }
            return result;
        }


        /// <summary>
        /// Per-pixel matcher with no regions: a pixel matches if any filter colour is within
        /// epsilon in hue and within 0.75 in both saturation and brightness. It reads the static
        /// caches, so PrepareImage must have run on src.
        /// </summary>
        public static BSImage old_DoIt(BSImage src, GrayMode grayMode, List<Color32> colors, float epsilon, bool negative, float exitHue)
        {
            // compute hue values of filter colors now to save time
            List<float> filterHues = new List<float>();
            List<float> satInHue = new List<float>();
            List<float> brightInHue = new List<float>();
            float[] tmpHsb = new float[3];
            foreach (Color32 color in colors)
            {
                ConvertToHSB(color.r, color.g, color.b, tmpHsb);
                filterHues.Add(tmpHsb[0]);
                satInHue.Add(tmpHsb[1]);
                brightInHue.Add(tmpHsb[2]);
            }

            // prepare local variables now to speed up later access
            int[] rImgData = src.RedData;
            int[] gImgData = src.GreenData;
            int[] bImgData = src.BlueData;
            // prepare scratch spaces
            int[] rgb = new int[3];
            int length = rImgData.Length;
            // prepare output image
            BSImage result = BSImage.CreateEmptyImage(src.Width, src.Height);
            result.FillAlpha(255);
            // get output image data handles
            int[] RdataG = result.RedData;
            int[] GdataG = result.GreenData;
            int[] BdataG = result.BlueData;
            int alpha = 0;
            float contrast = 2.0f; // contrast 0 to 4

            // i dont care that managing this simple task is so ineffective! ;P
            bool found = false;
            for (int i = 0; i < length; i++)
            {
                float hue_c = _hueMap[i];
                float sat_c = _satMap[i];
                float bri_c = _brightMap[i];
                // found starts true and turns false on the first matching filter colour; break
                // skips the rest.
                found = true;
                int j = 0;
                foreach (float hue in filterHues)
                {
                    float f = Math.Abs(hue_c - hue);
                    if (f > 180.0f)
                        f = 360.0f - f;
                    // j walks satInHue and brightInHue in step with the foreach over filterHues,
                    // so the three lists must stay the same length.
                    bool colorSatGood  = (Math.Abs(sat_c - satInHue[j]) < 0.75f);
                    bool colorBrightGood = (Math.Abs(bri_c - brightInHue[j]) < 0.75f);
                    ++j;
                    if (f < epsilon && colorSatGood && colorBrightGood)
                    {
                        found = false;
                        break;
                    }
                }
                // Gray when found equals negative: with negative false matched pixels are grayed,
                // with negative true unmatched ones are.
                if (!(found ^ negative))
                {
                    // compose to suppressed colors
                    if (grayMode == GrayMode.Average)
                    {
                        RdataG[i] = Math.Min(255, ((rImgData[i] + gImgData[i] + bImgData[i]) / 3));
                        GdataG[i] = RdataG[i];
                        BdataG[i] = RdataG[i];
                    }
                    else if (grayMode == GrayMode.Luminance)
                    {
                        RdataG[i] = Math.Min(255, (int)((0.30f * rImgData[i]) + (0.59f * gImgData[i]) + (0.11f * bImgData[i])));
                        GdataG[i] = RdataG[i];
                        BdataG[i] = RdataG[i];
                    }
                    else if (grayMode == GrayMode.Artsy)
                    {
                        RdataG[i] = Math.Min(255, (int)((0.30f * rImgData[i]) + (0.59f * gImgData[i]) + (0.11f * bImgData[i])));
                        GdataG[i] = RdataG[i];
                        BdataG[i] = RdataG[i];
                        RdataG[i] = Math.Max(0, Math.Min(255, (int)(((RdataG[i] - 127.5f) * contrast) + 127.5f) + alpha));
                        GdataG[i] = RdataG[i];
                        BdataG[i] = RdataG[i];
                    }
                    else if (grayMode == GrayMode.Desaturate)
                    {
                        // Uses the cached HSB values instead of converting the source pixel again.
                        FarbEx.ColorFromHsb(_hueMap[i], FarbEx.targetSat *  _satMap[i], _brightMap[i], rgb);
                        RdataG[i] = rgb[0];
                        GdataG[i] = rgb[1];
                        BdataG[i] = rgb[2];
                    }
                }
                else
                {
                    if (exitHue > -0.1f) // if hue is a real hue
                    {
                        ConvertToHSB(rImgData[i], gImgData[i], bImgData[i], tmpHsb);
                        FarbEx.ColorFromHsb(exitHue, tmpHsb[1], tmpHsb[2], rgb);
                        RdataG[i] = rgb[0];
                        GdataG[i] = rgb[1];
                        BdataG[i] = rgb[2];
                    }
                    else
                    {
                        RdataG[i] = rImgData[i];
                        GdataG[i] = gImgData[i];
                        BdataG[i] = bImgData[i];
                    }
                    if (grayMode == GrayMode.Artsy)
                    {
                        RdataG[i] = Math.Max(0, Math.Min(255, (int)(((RdataG[i] - 127.5f) * contrast) + 127.5f) + alpha));
                        GdataG[i] = Math.Max(0, Math.Min(255, (int)(((GdataG[i] - 127.5f) * contrast) + 127.5f) + alpha));
                        BdataG[i] = Math.Max(0, Math.Min(255, (int)(((BdataG[i] - 127.5f) * contrast) + 127.5f) + alpha));
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Per-pixel matcher on hue alone: a pixel matches when its cached hue is within epsilon of
        /// any spot colour's hue. Matched and unmatched pixels are then grayed or kept according to
        /// negative, and kept pixels are re-hued to globalExitHue when it is a real hue. Requires
        /// PrepareImage on src first.
        /// </summary>
        public static BSImage DoIt(BSImage src, GrayMode grayMode, List<Spot> spots, float epsilon, bool negative, float globalExitHue, bool comicMode)
        {
            // compute hue values of filter colors now to save time
            List<float> filterHues = new List<float>();
            List<float> satInHue = new List<float>();
            List<float> brightInHue = new List<float>();
            float[] tmpHsb = new float[3];
            List<float> targetHues = new List<float>();
            float exitHue = globalExitHue;
            foreach (Spot spot in spots)
            {
                ConvertToHSB(spot.color.r, spot.color.g, spot.color.b, tmpHsb);
                filterHues.Add(tmpHsb[0]);
                satInHue.Add(tmpHsb[1]);
                brightInHue.Add(tmpHsb[2]);
                targetHues.Add(spot.targetHue);

            }

            // prepare local variables now to speed up later access
            int[] rImgData = src.RedData;
            int[] gImgData = src.GreenData;
            int[] bImgData = src.BlueData;
            // prepare scratch spaces
            int[] rgb = new int[3];
            int length = rImgData.Length;
            // prepare output image
            BSImage result = BSImage.CreateEmptyImage(src.Width, src.Height);
            result.FillAlpha(255);
            // get output image data handles
            int[] RdataG = result.RedData;
            int[] GdataG = result.GreenData;
            int[] BdataG = result.BlueData;
            int alpha = 0;
            float contrast = 2.0f; // contrast 0 to 4

            // i dont care that managing this simple task is so ineffective! ;P
            bool found = false;
            for (int i = 0; i < length; i++)
            {
                float hue_c = _hueMap[i];
                float sat_c = _satMap[i];
                float bri_c = _brightMap[i];
                found = true;
                int j = 0;

                // Only the circular hue distance is tested here; saturation and brightness of the
                // spot colour play no part in matching.
                foreach (float hue in filterHues)
                {
                    float f = Math.Abs(hue_c - hue);
                    if (f > 180.0f)
                        f = 360.0f - f;

                    ++j;
                    if (f < epsilon)
                    {
                        found = false;
                        break;
                    }
                }
                if(negative)
                {
                    exitHue = globalExitHue;
                }
                // As in the other passes, gray iff found equals negative, so with negative true
                // only pixels near a spot hue keep colour.
                if (!(found ^ negative))
                {
                    
                    // compose to suppressed colors
                    if (grayMode == GrayMode.Average)
                    {
                        RdataG[i] = Math.Min(255, ((rImgData[i] + gImgData[i] + bImgData[i]) / 3));
                        GdataG[i] = RdataG[i];
                        BdataG[i] = RdataG[i];
                    }
                    else if (grayMode == GrayMode.Luminance)
                    {
                        RdataG[i] = Math.Min(255, (int)((0.30f * rImgData[i]) + (0.59f * gImgData[i]) + (0.11f * bImgData[i])));
                        GdataG[i] = RdataG[i];
                        BdataG[i] = RdataG[i];
                    }
                    else if (grayMode == GrayMode.Artsy)
                    {
                        RdataG[i] = Math.Min(255, (int)((0.30f * rImgData[i]) + (0.59f * gImgData[i]) + (0.11f * bImgData[i])));
                        GdataG[i] = RdataG[i];
                        BdataG[i] = RdataG[i];
                        RdataG[i] = Math.Max(0, Math.Min(255, (int)(((RdataG[i] - 127.5f) * contrast) + 127.5f) + alpha));
                        GdataG[i] = RdataG[i];
                        BdataG[i] = RdataG[i];
                    }
                    else if (grayMode == GrayMode.Desaturate)
                    {
                        FarbEx.ColorFromHsb(_hueMap[i], FarbEx.targetSat * _satMap[i], _brightMap[i], rgb);
                        RdataG[i] = rgb[0];
                        GdataG[i] = rgb[1];
                        BdataG[i] = rgb[2];
                    }
                }
                else
                {
                    if (exitHue > -0.1f) // if hue is a real hue
                    {
                        ConvertToHSB(rImgData[i], gImgData[i], bImgData[i], tmpHsb);

                        // Comic mode replaces the pixel's saturation with 1; otherwise the pixel's
                        // own saturation is kept.
                        if (!comicMode)
                        {
                            FarbEx.ColorFromHsb(exitHue, tmpHsb[1], tmpHsb[2], rgb);
                        } else
                        {
                            FarbEx.ColorFromHsb(exitHue, 1.0f, tmpHsb[2], rgb);
                        }
                        RdataG[i] = rgb[0];
                        GdataG[i] = rgb[1];
                        BdataG[i] = rgb[2];
                    }
                    else
                    {
                        RdataG[i] = rImgData[i];
                        GdataG[i] = gImgData[i];
                        BdataG[i] = bImgData[i];
                    }
                    if (grayMode == GrayMode.Artsy)
                    {
                        RdataG[i] = Math.Max(0, Math.Min(255, (int)(((RdataG[i] - 127.5f) * contrast) + 127.5f) + alpha));
                        GdataG[i] = Math.Max(0, Math.Min(255, (int)(((GdataG[i] - 127.5f) * contrast) + 127.5f) + alpha));
                        BdataG[i] = Math.Max(0, Math.Min(255, (int)(((BdataG[i] - 127.5f) * contrast) + 127.5f) + alpha));
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Hue in degrees, in 0..360 (360 excluded). max and min are floats, so the divisions below
        /// are floating point, not integer.
        /// </summary>
        private static float hue(int r, int g, int b)
        {
            float max;
            float min;
            float h = 0;
            max = Math.Max(r, g);
            max = Math.Max(max, b);
            min = Math.Min(r, g);
            min = Math.Min(min, b);
            // Grays have no hue and are reported as 0, the same as red.
            if (max == min)
            {
                h = 0;
            }
            else if (max == r)
            {
                // Red dominant: (255, 0, 128) gives 60 * (-128 / 255) = -30.1, wrapped below to
                // 329.9.
                h = (60 * ((g - b) / (max - min)));
            }
            else if (max == g)
            {
                // Green and blue dominant sectors are offset by 120 and 240 degrees; pure blue
                // gives 60 * 4 = 240.
                h = (60 * (2 + (b - r) / (max - min)));
            }
            else if (max == b)
            {
                h = (60 * (4 + (r - g) / (max - min)));
            }
            if (h < 0)
                h += 360;
            return h;
        }
        /// <summary>
        /// Fills result with hue (0..360), saturation and brightness (0..1). Saturation and
        /// brightness come from System.Drawing.Color, whose brightness is the HSL lightness (max +
        /// min) / 2, which is what ColorFromHsb expects.
        /// </summary>
        private static void ConvertToHSB(int r, int g, int b, float[] result)
        {
            result[0] = FarbEx.hue(r, g, b);
            // Color.FromArgb throws for components outside 0..255, so the channels passed in must
            // already be in range.
            Color color = Color.FromArgb(r, g, b);
            result[1] = color.GetSaturation();
            result[2] = color.GetBrightness();
        }
        /// <summary>
        /// Converts hue, saturation and lightness back to 0..255 RGB in result. It throws
        /// ArgumentOutOfRangeException for h outside 0..360 or s, b outside 0..1, so callers must
        /// guard sentinel hues before calling.
        /// </summary>
        private static void ColorFromHsb(float h, float s, float b, int[] result)
        {

            float larger;
            float smaller;
            float tmp;
            int large;
            int mid;
            int small;

            if ((0 > h) || (360 < h)) throw new ArgumentOutOfRangeException("h");
            if ((0 > s) || (1 < s)) throw new ArgumentOutOfRangeException("s");
            if ((0 > b) || (1 < b)) throw new ArgumentOutOfRangeException("b");

            // achromatic (grey)
            if (0 == s)
            {
                // With zero saturation every channel is the lightness scaled to 0..255, truncated:
                // 0.5 gives 127.
                result[0] = (int)(b * 255);
                result[1] = result[0];
                result[2] = result[0];
            }
            else
            {
                // These are the HSL extremes: larger is the strongest channel and smaller the
                // weakest, with smaller = 2b - larger in both branches. For b = 0.75, s = 1:
                // larger = 1, smaller = 0.5.
                if (0.5f < b)
                {
                    larger = b - (b * s) + s;
                    smaller = b + (b * s) - s;
                }
                else
                {
                    larger = b + (b * s);
                    smaller = b - (b * s);
                }
                // Sector 0..5 of the colour wheel, each 60 degrees wide; h = 360 gives 6, which
                // falls to the default case.
                int hexTone = (int)(h / 60.0f); // convert to the 6 main hexatone notes
                // Hues in the last sector are moved below zero, so that after dividing by 60 they
                // lie in [-1, 0).
                if (300 <= h)
                {
                    h -= 360;
                }
                h /= 60.0f;
                // Reduces h to a position inside its sector: even sectors end up in [0, 1) and odd
                // sectors in [-1, 0). For h = 90: hexTone 1, 1.5 - 2 = -0.5.
                h -= 2.0f * (float)Math.Floor((hexTone + 1.0f) % 6f / 2.0f); // convert to hex coordinates
                // Even sectors rise from smaller toward larger; odd sectors use -h, so they fall
                // as h approaches 0. For h = 90 with larger 1 and smaller 0, tmp = 0.5.
                if (0 == hexTone % 2)
                {
                    tmp = (h * (larger - smaller)) + smaller;
                }
                else
                {
                    tmp = smaller - (h * (larger - smaller));
                }
                // Casting truncates, so 0.5 becomes 127 and only exactly 1.0 reaches 255.
                large = (int)(larger * 255.0f);
                mid = (int)(tmp * 255.0f);
                small = (int)(smaller * 255.0f);
                // Each sector fixes which channel is strongest, middle and weakest; h = 90 gives
                // (127, 255, 0).
                switch (hexTone)
                {
                    case 1:
                        result[0] = mid;
                        result[1] = large;
                        result[2] = small;
                        break;
                    case 2:
                        result[0] = small;
                        result[1] = large;
                        result[2] = mid;
                        break;
                    case 3:
                        result[0] = small;
                        result[1] = mid;
                        result[2] = large;
                        break;
                    case 4:
                        result[0] = mid;
                        result[1] = small;
                        result[2] = large;
                        break;
                    case 5:
                        result[0] = large;
                        result[1] = small;
                        result[2] = mid;
                        break;
                    // Covers sector 0 and the h = 360 case, whose in-sector position is 0, giving
                    // pure red.
                    default: // case 0:
                        result[0] = large;
                        result[1] = mid;
                        result[2] = small;
                        break;
                }
            }
        }

        /// <summary>
        /// Caches HSB for every pixel of bimg into the static maps, replacing any earlier cache. A
        /// null image leaves the previous cache untouched.
        /// </summary>
        public static void PrepareImage(BSImage bimg)
        {
            if (bimg != null)
            {
                int[] redChannel = bimg.RedData;
                int[] greenChannel = bimg.GreenData;
                int[] blueChannel = bimg.BlueData;

                float[] tmpHsb = new float[3];

                _hueMap = new float[redChannel.Length];
                _brightMap = new float[redChannel.Length];
                _satMap = new float[redChannel.Length];

                for (int i = 0; i < redChannel.Length; ++i)
                {
                    ConvertToHSB(redChannel[i], greenChannel[i], blueChannel[i], tmpHsb);
                    _hueMap[i] = tmpHsb[0];
                    _satMap[i] = tmpHsb[1];
                    _brightMap[i] = tmpHsb[2];
                }
            }
        }
    }
}
