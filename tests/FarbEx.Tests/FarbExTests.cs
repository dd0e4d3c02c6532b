/*
 * Checks FarbEx's colour keeping against a four-pixel picture whose expected values can be worked
 * out by hand, then the window, the language texts, the XML list reader and the update check. Each
 * DoIt and DoItL test builds a fresh Picture and a single red Spot from PickRed, so no result
 * carries over. The target saturation is static, so it is set explicitly where a test depends on
 * it. The update test runs its own HTTP server on a free local port, puts its address in
 * FARBEX_UPDATE_URL and waits for OnlineCheck's request.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using RedshiftCS;
using Xunit;

// FarbEx keeps the prepared picture and the target saturation in static fields: one test at a time
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace FarbEx.Tests
{
    public class FarbExTests
    {
        // one row: red, red, green, red; the last red is not connected to the first two
        internal static BSImage Picture()
        {
            BSImage img = BSImage.CreateEmptyImage(4, 1);
            img.FillAlpha(255);
            new int[] { 200, 200, 40, 200 }.CopyTo(img.RedData, 0);
            new int[] { 40, 40, 200, 40 }.CopyTo(img.GreenData, 0);
            new int[] { 40, 40, 40, 40 }.CopyTo(img.BlueData, 0);
            // Every caller gets the picture already passed through PrepareImage; the Redshift
            // tests compare exported files against this prepared form too.
            FarbEx.PrepareImage(img);
            return img;
        }

        internal static int[] Pixel(BSImage img, int i)
        {
            // Channels in red, green, blue order without alpha, so results compare as plain int
            // triples.
            return new int[] { img.RedData[i], img.GreenData[i], img.BlueData[i] };
        }

        internal static string NewFolder()
        {
            // A new GUID-named folder under the temp path per call keeps the files of separate
            // tests apart; the folders are left in place afterwards.
            return Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "farbex-" + Guid.NewGuid())).FullName;
        }

        // colours that FarbEx computes through HSB may be off by one
        static void AssertNear(int[] expected, int[] actual)
        {
            for (int i = 0; i < expected.Length; i++)
            {
                // Tolerance of one either way per channel: an expected 200 accepts 199 to 201.
                Assert.InRange(actual[i], expected[i] - 1, expected[i] + 1);
            }
        }

        static List<Spot> PickRed(float targetHue)
        {
            Spot spot = new Spot();
            spot.pos = new Point(0, 0);
            spot.color = new Color32(200, 40, 40);
            // 0.30 is also the default of the window's delta field.
            spot.delta = 0.3f;
            spot.targetHue = targetHue;
            return new List<Spot> { spot };
        }

        [Fact]
        public void FarbKreisRunsThroughTheHues()
        {
            // FarbKreis is 360 pixels wide, so pixels 0, 120 and 240 are pure red, green and blue.
            BSImage strip = FarbEx.FarbKreis();
            Assert.Equal(360, strip.Width);
            Assert.Equal(new[] { 255, 0, 0 }, Pixel(strip, 0));
            Assert.Equal(new[] { 0, 255, 0 }, Pixel(strip, 120));
            Assert.Equal(new[] { 0, 0, 255 }, Pixel(strip, 240));
        }

        /// <summary>
        /// The gray is what the green pixel 2 becomes: Average gives (40+200+40)/3 = 93.3 → 93,
        /// Luminance 0.299·40 + 0.587·200 + 0.114·40 = 133.9 → 134, and Desaturate at saturation 0
        /// gives 120, the mean of the largest and smallest channel (200+40)/2.
        /// </summary>
        [Theory]
        [InlineData(GrayMode.Average, 93)]
        [InlineData(GrayMode.Luminance, 134)]
        [InlineData(GrayMode.Artsy, 140)]
        [InlineData(GrayMode.Desaturate, 120)]
        internal void DoItKeepsThePickedHueAndGraysTheRest(GrayMode grayMode, int gray)
        {
            // Reset because the saturation is static and DesaturateKeepsTheSaturationSetInRange
            // leaves it at 50; without this Desaturate would not give a gray.
            FarbEx.SetTargetSaturation(0);
            BSImage result = FarbEx.DoIt(Picture(), grayMode, PickRed(-1), 20, true, -1, false);
            AssertNear(new[] { gray, gray, gray }, Pixel(result, 2));
            // The picked red stays reddish with green equal to blue, and DoIt, unlike DoItL,
            // treats the unconnected red at pixel 3 exactly like pixel 0.
            Assert.True(result.RedData[0] > result.GreenData[0] && result.GreenData[0] == result.BlueData[0]);
            Assert.Equal(Pixel(result, 0), Pixel(result, 3));
        }

        [Fact]
        public void DesaturateKeepsTheSaturationSetInRange()
        {
            FarbEx.SetTargetSaturation(50);
            // 150 is out of range and must leave the 50 in place: the expected (80,160,80) has HSB
            // saturation (160-80)/160 = 0.5 at hue 120.
            FarbEx.SetTargetSaturation(150);
            AssertNear(new[] { 80, 160, 80 }, Pixel(FarbEx.DoIt(Picture(), GrayMode.Desaturate, PickRed(-1), 20, true, -1, false), 2));
        }

        [Fact]
        public void ExitHueAndComicModeRetintWhatStays()
        {
            // Exit hue 240 turns the kept red (200,40,40) to blue with the same channel spread;
            // with the last flag true the blue comes out at full saturation, (0,0,239).
            AssertNear(new[] { 40, 40, 200 }, Pixel(FarbEx.DoIt(Picture(), GrayMode.Average, PickRed(-1), 20, true, 240, false), 0));
            AssertNear(new[] { 0, 0, 239 }, Pixel(FarbEx.DoIt(Picture(), GrayMode.Average, PickRed(-1), 20, true, 240, true), 0));
        }

        [Fact]
        public void WithoutNegativeThePickedHueTurnsGrayAndTheRestStays()
        {
            // With the flag false the roles swap: the picked red becomes the average gray 93 and
            // the green keeps its colours.
            BSImage result = FarbEx.DoIt(Picture(), GrayMode.Average, PickRed(-1), 20, false, -1, false);
            Assert.Equal(new[] { 93, 93, 93 }, Pixel(result, 0));
            Assert.Equal(new[] { 40, 200, 40 }, Pixel(result, 2));
        }

        [Fact]
        public void DoItLKeepsOnlyTheRegionConnectedToThePick()
        {
            // Pixel 1 touches the picked pixel 0 and keeps its red; the green at pixel 2 breaks
            // the row, so pixel 3 is grayed even though it has the same colour.
            BSImage result = FarbEx.DoItL(Picture(), GrayMode.Average, PickRed(-1), 20, true, -1, false, false);
            Assert.Equal(new[] { 200, 40, 40 }, Pixel(result, 1));
            Assert.Equal(new[] { 93, 93, 93 }, Pixel(result, 2));
            Assert.Equal(new[] { 93, 93, 93 }, Pixel(result, 3));
        }

        [Fact]
        public void DoItLTurnsTheRegionToTheSpotsHueOrToOneHueForAll()
        {
            // The spot's own hue 120 is used unless the last argument is true, in which case the
            // exit hue 240 is used for the region.
            AssertNear(new[] { 40, 200, 40 }, Pixel(FarbEx.DoItL(Picture(), GrayMode.Average, PickRed(120), 20, true, 240, false, false), 0));
            AssertNear(new[] { 40, 40, 200 }, Pixel(FarbEx.DoItL(Picture(), GrayMode.Average, PickRed(120), 20, true, 240, false, true), 0));
        }

        [Fact]
        public void WindowKeepsThePickedColourOfAPictureInTheSavedFile()
        {
            string folder = NewFolder();
            Picture().ExportImage(Path.Combine(folder, "picture.png"));
            using (MainForm window = new MainForm())
            {
                window.OpenPicture(Path.Combine(folder, "picture.png"));
                window.PickSpot(0, 0);
                window.ShowPreview();
                window.PickSpot(2, 0); // only a picture being browsed takes picks
                window.SaveResult(Path.Combine(folder, "result.png"));
            }
            BSImage result = BSImage.LoadImage(Path.Combine(folder, "result.png"));
            // Pixel 0 keeps the picked red and the green is grayed to 93, which shows the second
            // pick at (2,0) was not taken.
            Assert.Equal(new[] { 200, 40, 40 }, Pixel(result, 0));
            Assert.Equal(new[] { 93, 93, 93 }, Pixel(result, 2));
        }

        [Fact]
        public void HelperReadsLanguagesAndTextsFromTheLanguageFile()
        {
            // The order of Languages matters: index i must match the i-th entry of open.
            Assert.Equal(new[] { "English", "Deutsch", "Français", "Italiano" }, Helper.Languages);
            string[] open = { "Open", "Öffnen", "Ouvrir", "Apri" };
            for (int i = 0; i < open.Length; i++)
            {
                Helper.Language = Helper.Languages[i];
                Assert.Equal(open[i], Helper.Text("open"));
            }
            // Set back because Helper's language is static and later tests expect English texts.
            Helper.Language = "English";
        }

        [Fact]
        public void ZxmlListsOnlyTheEqualNodes()
        {
            string file = Path.GetTempFileName();
            File.WriteAllText(file, "<r><l n='a'><k>1</k><k>2</k><o>x</o><k>3</k></l></r>");
            // Only the k children of the l element whose n attribute is a are listed, in document
            // order; the o between them is skipped.
            Assert.Equal(new[] { "1", "2", "3" }, new zXML(file, null).GetListOfEqualNodes("l", "n", "a", "k"));
            File.Delete(file);
        }

        [Fact]
        public void UpdateCheckReportsOnlyAHigherVersionCode()
        {
            // Only a code above Helper.VersionCode reaches the handler; an equal code and an
            // answer that is not a number leave -1.
            Assert.Equal(Helper.VersionCode + 1, AskForUpdate((Helper.VersionCode + 1).ToString()));
            Assert.Equal(-1, AskForUpdate(Helper.VersionCode.ToString()));
            Assert.Equal(-1, AskForUpdate("no number"));
        }

        // answers one OnlineCheck from a server on this machine; the version code its handler saw, -1 when it was not called
        static int AskForUpdate(string answer)
        {
            // Port 0 makes the system choose a free port; the listener is stopped at once so that
            // HttpListener can bind the same port.
            TcpListener free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            string url = "http://127.0.0.1:" + ((IPEndPoint)free.LocalEndpoint).Port + "/";
            free.Stop();
            HttpListener server = new HttpListener();
            server.Prefixes.Add(url);
            server.Start();
            // OnlineCheck's request must arrive at this server; the assert below fails if none
            // comes within 10 seconds.
            Environment.SetEnvironmentVariable("FARBEX_UPDATE_URL", url);
            int seen = -1;
            ManualResetEvent called = new ManualResetEvent(false);
            // The handler may run on another thread; called lets this thread wait until it has
            // stored the version code.
            new OnlineCheck(delegate (object sender, EventArgs e) { seen = ((OnlineCheck)sender).VersionCode; called.Set(); });
            IAsyncResult request = server.BeginGetContext(null, null);
            Assert.True(request.AsyncWaitHandle.WaitOne(10000));
            HttpListenerContext context = server.EndGetContext(request);
            byte[] data = Encoding.ASCII.GetBytes(answer);
            context.Response.OutputStream.Write(data, 0, data.Length);
            context.Response.Close();
            // Waits at most 2 seconds; if the handler never fires, seen stays -1, which is how "no
            // update" is reported.
            called.WaitOne(2000);
            server.Stop();
            return seen;
        }
    }
}
