/*
 * Shows a borderless, topmost, slightly transparent progress form in one of two modes chosen by
 * ProgressType. In bar mode the caller drives a determinate bar through Minimum, Maximum, Step,
 * Position and PerformStep. In Marquee mode, when the form loads, it runs the OnProgress delegate
 * on a worker thread and polls that thread with a 500 ms timer. When the thread stops, the form
 * closes with DialogResult.OK. The Cancel button aborts the thread and closes the form with
 * DialogResult.Cancel. OnProgress and the Marquee type must both be set before Load fires, or no
 * work is started.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;
using System.Diagnostics;
using System.Threading;

namespace MasterPlexPlus_UIControls
{
    public class CSMLxProgressBar : DevExpress.XtraEditors.XtraForm
    {
        private DevExpress.XtraEditors.ProgressBarControl progressBarControl1;
        private DevExpress.XtraEditors.LabelControl TextLbl;
        private DevExpress.XtraEditors.MarqueeProgressBarControl marqueeProgressBarControl1;
        /// <summary>
        /// Started only in Marquee mode. Each tick checks whether the worker thread has finished.
        /// </summary>
        private System.Windows.Forms.Timer timerAutoClose;
        private DevExpress.XtraEditors.SimpleButton bnCancel;
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Set only by the Load handler in Marquee mode and null otherwise, so the timer and Cancel
        /// handlers check it for null first.
        /// </summary>
        private System.Threading.Thread m_thread;
        /// <summary>
        /// Invoked with no arguments on a worker thread, not the UI thread, so any form controls it
        /// touches must be reached through Invoke.
        /// </summary>
        public ProgressDelegate OnProgress;

        // Set this for progster.
        //
        private CSMLxProgressType m_type;

        // Dispose the components.
        // Input: none
        // Return: none
        //
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        // Initialize the components.
        // Input: none
        // Return: none
        //
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CSMLxProgressBar));
            this.progressBarControl1 = new DevExpress.XtraEditors.ProgressBarControl();
            this.TextLbl = new DevExpress.XtraEditors.LabelControl();
            this.marqueeProgressBarControl1 = new DevExpress.XtraEditors.MarqueeProgressBarControl();
            this.timerAutoClose = new System.Windows.Forms.Timer(this.components);
            this.bnCancel = new DevExpress.XtraEditors.SimpleButton();
            ((System.ComponentModel.ISupportInitialize)(this.progressBarControl1.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.marqueeProgressBarControl1.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // progressBarControl1
            // 
            this.progressBarControl1.Location = new System.Drawing.Point(16, 34);
            this.progressBarControl1.Name = "progressBarControl1";
            this.progressBarControl1.Properties.StartColor = System.Drawing.SystemColors.GradientInactiveCaption;
            this.progressBarControl1.Size = new System.Drawing.Size(299, 23);
            this.progressBarControl1.TabIndex = 0;
            // 
            // TextLbl
            // 
            this.TextLbl.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.TextLbl.Appearance.ForeColor = System.Drawing.Color.White;
            this.TextLbl.Appearance.Options.UseFont = true;
            this.TextLbl.Appearance.Options.UseForeColor = true;
            this.TextLbl.Location = new System.Drawing.Point(16, 15);
            this.TextLbl.Name = "TextLbl";
            this.TextLbl.Size = new System.Drawing.Size(88, 13);
            this.TextLbl.TabIndex = 1;
            this.TextLbl.Text = "In processing ...";
            // 
            // marqueeProgressBarControl1
            // 
            this.marqueeProgressBarControl1.EditValue = 0;
            this.marqueeProgressBarControl1.Enabled = false;
            this.marqueeProgressBarControl1.Location = new System.Drawing.Point(16, 34);
            this.marqueeProgressBarControl1.Name = "marqueeProgressBarControl1";
            this.marqueeProgressBarControl1.Size = new System.Drawing.Size(299, 23);
            this.marqueeProgressBarControl1.TabIndex = 2;
            this.marqueeProgressBarControl1.Visible = false;
            // 
            // timerAutoClose
            // 
            this.timerAutoClose.Interval = 500;
            this.timerAutoClose.Tick += new System.EventHandler(this.timerAutoClose_Tick);
            // 
            // bnCancel
            // 
            this.bnCancel.Location = new System.Drawing.Point(128, 70);
            this.bnCancel.Name = "bnCancel";
            this.bnCancel.Size = new System.Drawing.Size(75, 23);
            this.bnCancel.TabIndex = 3;
            this.bnCancel.Text = "Cancel";
            this.bnCancel.Visible = false;
            this.bnCancel.Click += new System.EventHandler(this.bnCancel_Click);
            // 
            // CSMLxProgressBar
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImageLayoutStore = System.Windows.Forms.ImageLayout.Tile;
            this.BackgroundImageStore = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImageStore")));
            this.ClientSize = new System.Drawing.Size(331, 105);
            this.ControlBox = false;
            this.Controls.Add(this.bnCancel);
            this.Controls.Add(this.progressBarControl1);
            this.Controls.Add(this.marqueeProgressBarControl1);
            this.Controls.Add(this.TextLbl);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CSMLxProgressBar";
            this.Opacity = 0.95D;
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "CSMLxProgressBar";
            this.TopMost = true;
            this.Load += new System.EventHandler(this.CSMLxProgressBar_Load);
            ((System.ComponentModel.ISupportInitialize)(this.progressBarControl1.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.marqueeProgressBarControl1.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        // Construct the form.
        // Input: none
        // Return: none
        //
        public CSMLxProgressBar()
        {
            // This constructor never calls ChangeType, so the designer layout stays in place: the
            // determinate bar is shown, and the marquee and Cancel button are hidden.
            InitializeComponent();

            Position = Minimum;
            // These percent and "n0" display settings are applied only here. The typed constructor
            // skips them.
            this.progressBarControl1.Properties.ShowTitle = true;
            this.progressBarControl1.Properties.PercentView = true;
            this.progressBarControl1.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.progressBarControl1.Properties.DisplayFormat.FormatString = "n0";
        }

        // Construct the form for progress mode.
        // Input: progress type.
        // Return: none.
        //
        public CSMLxProgressBar(CSMLxProgressType type)
        {
            InitializeComponent();

            // Going through the property rather than the field runs ChangeType, so control
            // visibility matches the type.
            ProgressType = type;
        }

        // Change the type to progress type.
        // Input: progress type.
        // Return: none.
        //
        private void ChangeType(CSMLxProgressType type)
        {
            switch (type)
            {
                case CSMLxProgressType.Marquee:
                    this.marqueeProgressBarControl1.Enabled = true;
                    this.marqueeProgressBarControl1.Visible = true;
                    this.progressBarControl1.Enabled = false;
                    this.progressBarControl1.Visible = false;
                    this.bnCancel.Visible = true;
                    break;

                // Any value other than Marquee falls through to the determinate bar layout.
                default:
                case CSMLxProgressType.ProgressBar:
                    this.progressBarControl1.Enabled = true;
                    this.progressBarControl1.Visible = true;
                    this.marqueeProgressBarControl1.Enabled = false;
                    this.marqueeProgressBarControl1.Visible = false;
                    this.bnCancel.Visible = false;
                    break;
            }
        }

        // Start parallizing to run the progress.
        // Input: none.
        // Return: none.
        //
        private void Run()
        {
            // Run the progress work.
            // 
            if (OnProgress != null)
            {
                Thread.Sleep(0);

                // This runs on m_thread. When it returns, the thread's state becomes Stopped, and
                // timerAutoClose_Tick picks that up.
                OnProgress();

                Thread.Sleep(0);
            }
        }

        // Property: type of this progress.
        //
        public CSMLxProgressType ProgressType
        {
            get
            {
                return this.m_type;
            }
            set
            {
                this.m_type = value;
                ChangeType(this.m_type);
            }
        }

        // Step the progress.
        // Input: none.
        // Return: none.
        //
        public void PerformStep()
        {
            // This advances Position by Step. For example, with Minimum 0, Maximum 200 and Step
            // 10, five calls give Position 50, which shows as 25%. Refresh repaints at once, so
            // the change is visible even while the caller keeps the UI thread busy.
            this.progressBarControl1.PerformStep();
            Refresh();
        }

        /// <summary>
        /// This and the properties below pass straight through to the determinate bar or the label.
        /// They have no effect on the marquee control.
        /// </summary>
        public int Maximum
        {
            get
            {
                return this.progressBarControl1.Properties.Maximum;
            }
            set
            {
                this.progressBarControl1.Properties.Maximum = value;
            }
        }

        public int Minimum
        {
            get
            {
                return this.progressBarControl1.Properties.Minimum;
            }
            set
            {
                this.progressBarControl1.Properties.Minimum = value;
            }
        }

        public int Step
        {
            get
            {
                return this.progressBarControl1.Properties.Step;
            }
            set
            {
                this.progressBarControl1.Properties.Step = value;
            }
        }

        public int Position
        {
            get
            {
                return this.progressBarControl1.Position;
            }
            set
            {
                this.progressBarControl1.Position = value;
            }
        }

        public string Caption
        {
            get
            {
                return this.TextLbl.Text;
            }
            set
            {
                this.TextLbl.Text = value;
            }
        }

        private void CSMLxProgressBar_Load(object sender, EventArgs e)
        {
            if (ProgressType == CSMLxProgressType.Marquee)
            {
                if (OnProgress != null)
                {
                    m_thread = new Thread(new System.Threading.ThreadStart(this.Run));
                    m_thread.Start();

                    // The timer starts only after the thread starts, so its first tick always sees
                    // a non-null m_thread.
                    this.timerAutoClose.Start();
                }
            }
        }

        private void timerAutoClose_Tick(object sender, EventArgs e)
        {
            if (m_thread != null)
            {
                // ThreadState is a bit flag set, so Stopped is tested with a mask rather than an
                // equality check.
                if ((m_thread.ThreadState & System.Threading.ThreadState.Stopped) > 0)
                { 
                    this.timerAutoClose.Stop();

                    this.DialogResult = System.Windows.Forms.DialogResult.OK;
                    this.Close();
                }
            }
        }

        private void bnCancel_Click(object sender, EventArgs e)
        {
            if (m_thread != null)
            {
                if (m_thread.IsAlive == true)
                {
                    // The timer is stopped first so that a tick cannot close the form with OK
                    // while the abort is in progress.
                    this.timerAutoClose.Stop();

                    // Abort ends the work early; the loop below waits until the worker thread has
                    // stopped.
                    m_thread.Abort();
                    while ((m_thread.ThreadState & System.Threading.ThreadState.Aborted) == 0
                        && (m_thread.ThreadState & System.Threading.ThreadState.Stopped) == 0)
                    {
                        Thread.Sleep(0);
                    }
                }
            }

            // This is reached as well when no thread exists or it has already finished, so Cancel
            // always closes the form with DialogResult.Cancel.
            this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.Close();
        }
    }
}
