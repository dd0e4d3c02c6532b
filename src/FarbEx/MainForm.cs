/*
 * Main window of the colouring tool: the user opens a picture, clicks spots on it, sets the
 * options, then previews or saves the processed result. Each click becomes a Spot holding the
 * pixel colour, the delta setting and the current target hue. ShowPreview passes the image, the
 * spots and the control values to FarbEx.DoIt or DoItL. The status field controls picking, so
 * spots are only taken while the unprocessed picture is shown. All control captions come from
 * Helper.Text in the constructor.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using RedshiftCS;

namespace FarbEx
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// Browsing while the original picture is shown, Preview after a preview, Output after a
        /// save; only Browsing lets clicks add spots.
        /// </summary>
        private GUIStatus status = GUIStatus.Browsing;
        private BSImage image = null;
        /// <summary>
        /// Bitmap of the prepared image, kept so that Back can show it again without converting the
        /// image once more.
        /// </summary>
        private Bitmap picture = null;
        private BSImage result = null;
        /// <summary>
        /// Spots picked since the last open or clear; each keeps the delta and hue settings that
        /// were current when it was picked.
        /// </summary>
        private List<Spot> spots = new List<Spot>();
        private float hue = 0.0f;

        public MainForm()
        {
            InitializeComponent();
            buttonOpen.Text = Helper.Text("open");
            buttonClear.Text = Helper.Text("clear");
            buttonPreview.Text = Helper.Text("preview");
            buttonBack.Text = Helper.Text("back");
            buttonSave.Text = Helper.Text("save");
            labelGrayMode.Text = Helper.Text("graymode");
            labelEpsilon.Text = Helper.Text("epsilon");
            labelDelta.Text = Helper.Text("delta");
            labelSaturation.Text = Helper.Text("saturation");
            checkInvert.Text = Helper.Text("invert");
            checkComic.Text = Helper.Text("comic");
            checkLocal.Text = Helper.Text("local");
            checkGlobalHue.Text = Helper.Text("globalhue");
            checkOwnColours.Text = Helper.Text("owncolours");
            foreach (GrayMode mode in Enum.GetValues(typeof(GrayMode)))
            {
                comboGrayMode.Items.Add(mode);
            }
            // Selects the first GrayMode value up front, so SelectedItem is set before any preview
            // casts it.
            comboGrayMode.SelectedIndex = 0;
            pictureHue.Image = FarbEx.FarbKreis().ToBitmap();
        }

        // the exit hue: the one picked on the hue strip, -1 for own colours
        private float TargetHue { get { return checkOwnColours.Checked ? -1.0f : hue; } }

        internal void OpenPicture(string filename)
        {
            image = BSImage.LoadImage(filename);
            // The image is prepared once here, before its bitmap is made and before any spot reads
            // pixel colours from it.
            FarbEx.PrepareImage(image);
            picture = image.ToBitmap();
            spots.Clear();
            ShowPicture();
        }

        private void ShowPicture()
        {
            pictureImage.Image = picture;
            status = GUIStatus.Browsing;
        }

        internal void PickSpot(int x, int y)
        {
            if (status == GUIStatus.Browsing && image != null)
            {
                // The click position is taken as the pixel position; e.g. Width 100 and a click at
                // (3, 2) give index 2*100+3 = 203.
                int i = (y * image.Width) + x;
                Spot spot = new Spot();
                spot.pos = new Point(x, y);
                spot.color = new Color32(image.RedData[i], image.GreenData[i], image.BlueData[i]);
                spot.delta = (float)numericDelta.Value;
                spot.targetHue = TargetHue;
                spots.Add(spot);
            }
        }

        internal void ShowPreview()
        {
            FarbEx.SetTargetSaturation((float)numericSaturation.Value);
            GrayMode grayMode = (GrayMode)comboGrayMode.SelectedItem;
            float epsilon = (float)numericEpsilon.Value;
            bool negative = !checkInvert.Checked;
            if (checkLocal.Checked)
                result = FarbEx.DoItL(image, grayMode, spots, epsilon, negative, TargetHue, checkComic.Checked, checkGlobalHue.Checked);
            else
                result = FarbEx.DoIt(image, grayMode, spots, epsilon, negative, TargetHue, checkComic.Checked);
            pictureImage.Image = result.ToBitmap();
            status = GUIStatus.Preview;
        }

        internal void SaveResult(string filename)
        {
            // The preview is run again so the saved file matches the current controls and spots,
            // not an older preview.
            ShowPreview();
            result.ExportImage(filename);
            // Output stops clicks from adding spots until Back or Open shows the picture again.
            status = GUIStatus.Output;
        }

        private void MainForm_Load(object sender, EventArgs e)
        {
            new OnlineCheck(new EventHandler(onlineCheck_NewVersionFound));
        }

        private void onlineCheck_NewVersionFound(object sender, EventArgs e)
        {
            labelUpdate.Text = Helper.Text("update") + " " + ((OnlineCheck)sender).VersionCode;
        }

        private void buttonOpen_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog dialog = new OpenFileDialog())
            {
                dialog.Filter = "Pictures|*.png;*.jpg;*.jpeg;*.bmp";
                if (dialog.ShowDialog(this) == DialogResult.OK)
                    OpenPicture(dialog.FileName);
            }
        }

        private void buttonClear_Click(object sender, EventArgs e)
        {
            spots.Clear();
        }

        private void buttonPreview_Click(object sender, EventArgs e)
        {
            if (image != null)
                ShowPreview();
        }

        private void buttonBack_Click(object sender, EventArgs e)
        {
            ShowPicture();
        }

        private void buttonSave_Click(object sender, EventArgs e)
        {
            if (image == null)
                return;
            using (SaveFileDialog dialog = new SaveFileDialog())
            {
                dialog.Filter = "PNG|*.png|JPEG|*.jpg|BMP|*.bmp";
                if (dialog.ShowDialog(this) == DialogResult.OK)
                    SaveResult(dialog.FileName);
            }
        }

        private void pictureImage_MouseClick(object sender, MouseEventArgs e)
        {
            PickSpot(e.X, e.Y);
        }

        private void pictureHue_MouseClick(object sender, MouseEventArgs e)
        {
            // Scales the click across the strip to a whole hue in 0..359; e.g. width 180 and X 90
            // give 90*360/180 = 180, and the cap keeps a click at the far edge below 360.
            hue = Math.Min(359, e.X * 360 / pictureHue.Width);
            checkOwnColours.Checked = false;
        }
    }
}
