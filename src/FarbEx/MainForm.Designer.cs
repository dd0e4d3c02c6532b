namespace FarbEx
{
    partial class MainForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private System.Windows.Forms.Button buttonOpen;
        private System.Windows.Forms.Button buttonClear;
        private System.Windows.Forms.Button buttonPreview;
        private System.Windows.Forms.Button buttonBack;
        private System.Windows.Forms.Button buttonSave;
        private System.Windows.Forms.Label labelGrayMode;
        private System.Windows.Forms.ComboBox comboGrayMode;
        private System.Windows.Forms.Label labelEpsilon;
        private System.Windows.Forms.NumericUpDown numericEpsilon;
        private System.Windows.Forms.Label labelDelta;
        private System.Windows.Forms.NumericUpDown numericDelta;
        private System.Windows.Forms.Label labelSaturation;
        private System.Windows.Forms.NumericUpDown numericSaturation;
        private System.Windows.Forms.CheckBox checkInvert;
        private System.Windows.Forms.CheckBox checkComic;
        private System.Windows.Forms.CheckBox checkLocal;
        private System.Windows.Forms.CheckBox checkGlobalHue;
        private System.Windows.Forms.CheckBox checkOwnColours;
        private System.Windows.Forms.PictureBox pictureHue;
        private System.Windows.Forms.Label labelUpdate;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.PictureBox pictureImage;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.buttonOpen = new System.Windows.Forms.Button();
            this.buttonClear = new System.Windows.Forms.Button();
            this.buttonPreview = new System.Windows.Forms.Button();
            this.buttonBack = new System.Windows.Forms.Button();
            this.buttonSave = new System.Windows.Forms.Button();
            this.labelGrayMode = new System.Windows.Forms.Label();
            this.comboGrayMode = new System.Windows.Forms.ComboBox();
            this.labelEpsilon = new System.Windows.Forms.Label();
            this.numericEpsilon = new System.Windows.Forms.NumericUpDown();
            this.labelDelta = new System.Windows.Forms.Label();
            this.numericDelta = new System.Windows.Forms.NumericUpDown();
            this.labelSaturation = new System.Windows.Forms.Label();
            this.numericSaturation = new System.Windows.Forms.NumericUpDown();
            this.checkInvert = new System.Windows.Forms.CheckBox();
            this.checkComic = new System.Windows.Forms.CheckBox();
            this.checkLocal = new System.Windows.Forms.CheckBox();
            this.checkGlobalHue = new System.Windows.Forms.CheckBox();
            this.checkOwnColours = new System.Windows.Forms.CheckBox();
            this.pictureHue = new System.Windows.Forms.PictureBox();
            this.labelUpdate = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.pictureImage = new System.Windows.Forms.PictureBox();
            this.SuspendLayout();
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.AutoSize = true;
            this.flowLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.flowLayoutPanel1.Controls.AddRange(new System.Windows.Forms.Control[] {
                this.buttonOpen, this.buttonClear, this.buttonPreview, this.buttonBack, this.buttonSave,
                this.labelGrayMode, this.comboGrayMode, this.labelEpsilon, this.numericEpsilon,
                this.labelDelta, this.numericDelta, this.labelSaturation, this.numericSaturation,
                this.checkInvert, this.checkComic, this.checkLocal, this.checkGlobalHue, this.checkOwnColours,
                this.pictureHue, this.labelUpdate});
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            // 
            // buttons
            // 
            this.buttonOpen.Name = "buttonOpen";
            this.buttonOpen.Click += new System.EventHandler(this.buttonOpen_Click);
            this.buttonClear.Name = "buttonClear";
            this.buttonClear.Click += new System.EventHandler(this.buttonClear_Click);
            this.buttonPreview.Name = "buttonPreview";
            this.buttonPreview.Click += new System.EventHandler(this.buttonPreview_Click);
            this.buttonBack.Name = "buttonBack";
            this.buttonBack.Click += new System.EventHandler(this.buttonBack_Click);
            this.buttonSave.Name = "buttonSave";
            this.buttonSave.Click += new System.EventHandler(this.buttonSave_Click);
            // 
            // labels
            // 
            this.labelGrayMode.AutoSize = true;
            this.labelGrayMode.Name = "labelGrayMode";
            this.labelEpsilon.AutoSize = true;
            this.labelEpsilon.Name = "labelEpsilon";
            this.labelDelta.AutoSize = true;
            this.labelDelta.Name = "labelDelta";
            this.labelSaturation.AutoSize = true;
            this.labelSaturation.Name = "labelSaturation";
            this.labelUpdate.AutoSize = true;
            this.labelUpdate.Name = "labelUpdate";
            // 
            // comboGrayMode
            // 
            this.comboGrayMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboGrayMode.Name = "comboGrayMode";
            // 
            // numericEpsilon
            // 
            this.numericEpsilon.Maximum = new decimal(180);
            this.numericEpsilon.Name = "numericEpsilon";
            this.numericEpsilon.Size = new System.Drawing.Size(50, 20);
            this.numericEpsilon.Value = new decimal(20);
            // 
            // numericDelta
            // 
            this.numericDelta.DecimalPlaces = 2;
            this.numericDelta.Increment = new decimal(5, 0, 0, false, 2);
            this.numericDelta.Maximum = new decimal(1);
            this.numericDelta.Name = "numericDelta";
            this.numericDelta.Size = new System.Drawing.Size(50, 20);
            this.numericDelta.Value = new decimal(30, 0, 0, false, 2);
            // 
            // numericSaturation
            // 
            this.numericSaturation.Name = "numericSaturation";
            this.numericSaturation.Size = new System.Drawing.Size(50, 20);
            // 
            // check boxes
            // 
            this.checkInvert.AutoSize = true;
            this.checkInvert.Name = "checkInvert";
            this.checkComic.AutoSize = true;
            this.checkComic.Name = "checkComic";
            this.checkLocal.AutoSize = true;
            this.checkLocal.Name = "checkLocal";
            this.checkGlobalHue.AutoSize = true;
            this.checkGlobalHue.Name = "checkGlobalHue";
            this.checkOwnColours.AutoSize = true;
            this.checkOwnColours.Checked = true;
            this.checkOwnColours.Name = "checkOwnColours";
            // 
            // pictureHue
            // 
            this.pictureHue.Name = "pictureHue";
            this.pictureHue.Size = new System.Drawing.Size(360, 20);
            this.pictureHue.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureHue.MouseClick += new System.Windows.Forms.MouseEventHandler(this.pictureHue_MouseClick);
            // 
            // panel1
            // 
            this.panel1.AutoScroll = true;
            this.panel1.Controls.Add(this.pictureImage);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Name = "panel1";
            // 
            // pictureImage
            // 
            this.pictureImage.Location = new System.Drawing.Point(0, 0);
            this.pictureImage.Name = "pictureImage";
            this.pictureImage.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictureImage.MouseClick += new System.Windows.Forms.MouseEventHandler(this.pictureImage_MouseClick);
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(900, 650);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.flowLayoutPanel1);
            this.Name = "MainForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "FarbEx";
            this.Load += new System.EventHandler(this.MainForm_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

    }
}
