using DrateVo;

namespace DrateVo
{
    public partial class DrateVo
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        [System.Diagnostics.DebuggerNonUserCode()]
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        [System.Diagnostics.DebuggerStepThrough()]
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.cmdTakePicture = new System.Windows.Forms.Button();
            this.PictureBox1 = new System.Windows.Forms.PictureBox();
            this.picLiveView = new System.Windows.Forms.PictureBox();
            this.Label1 = new System.Windows.Forms.Label();
            this.Label2 = new System.Windows.Forms.Label();
            this.tmrliveData = new System.Windows.Forms.Timer(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.PictureBox1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picLiveView)).BeginInit();
            this.SuspendLayout();
            // 
            // cmdTakePicture
            // 
            this.cmdTakePicture.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.cmdTakePicture.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdTakePicture.Location = new System.Drawing.Point(218, 225);
            this.cmdTakePicture.Name = "cmdTakePicture";
            this.cmdTakePicture.Size = new System.Drawing.Size(164, 53);
            this.cmdTakePicture.TabIndex = 0;
            this.cmdTakePicture.Text = "Take Picture";
            this.cmdTakePicture.UseVisualStyleBackColor = true;
            // 
            // PictureBox1
            // 
            this.PictureBox1.BackColor = System.Drawing.SystemColors.ButtonHighlight;
            this.PictureBox1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.PictureBox1.Location = new System.Drawing.Point(304, 24);
            this.PictureBox1.Name = "PictureBox1";
            this.PictureBox1.Size = new System.Drawing.Size(295, 195);
            this.PictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.PictureBox1.TabIndex = 1;
            this.PictureBox1.TabStop = false;
            // 
            // picLiveView
            // 
            this.picLiveView.BackColor = System.Drawing.SystemColors.ButtonHighlight;
            this.picLiveView.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.picLiveView.Location = new System.Drawing.Point(3, 24);
            this.picLiveView.Name = "picLiveView";
            this.picLiveView.Size = new System.Drawing.Size(295, 195);
            this.picLiveView.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.picLiveView.TabIndex = 2;
            this.picLiveView.TabStop = false;
            // 
            // Label1
            // 
            this.Label1.AutoSize = true;
            this.Label1.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Label1.Location = new System.Drawing.Point(3, 0);
            this.Label1.Name = "Label1";
            this.Label1.Size = new System.Drawing.Size(80, 18);
            this.Label1.TabIndex = 3;
            this.Label1.Text = "Live View:";
            // 
            // Label2
            // 
            this.Label2.AutoSize = true;
            this.Label2.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Label2.Location = new System.Drawing.Point(304, 0);
            this.Label2.Name = "Label2";
            this.Label2.Size = new System.Drawing.Size(53, 18);
            this.Label2.TabIndex = 4;
            this.Label2.Text = "Photo:";
            // 
            // tmrliveData
            // 
            this.tmrliveData.Interval = 200;
            // 
            // InteropUserControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.Label2);
            this.Controls.Add(this.Label1);
            this.Controls.Add(this.picLiveView);
            this.Controls.Add(this.PictureBox1);
            this.Controls.Add(this.cmdTakePicture);
            this.Name = "InteropUserControl";
            this.Size = new System.Drawing.Size(600, 278);
            ((System.ComponentModel.ISupportInitialize)(this.PictureBox1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picLiveView)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        [System.Runtime.CompilerServices.AccessedThroughProperty("cmdTakePicture")]
        private System.Windows.Forms.Button _cmdTakePicture;

        internal virtual System.Windows.Forms.Button cmdTakePicture
        {
            get
            {
                return _cmdTakePicture;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                System.EventHandler obj = cmdTakePicture_Click;
                System.Windows.Forms.Button temp = _cmdTakePicture;
                if (temp != null)
                {
                    temp.Click -= obj;
                }
                _cmdTakePicture = value;
                temp = _cmdTakePicture;
                if (temp != null)
                {
                    temp.Click += obj;
                }
            }
        }

        [System.Runtime.CompilerServices.AccessedThroughProperty("PictureBox1")]
        private System.Windows.Forms.PictureBox _PictureBox1;

        internal virtual System.Windows.Forms.PictureBox PictureBox1
        {
            get
            {
                return _PictureBox1;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                _PictureBox1 = value;
            }
        }

        [System.Runtime.CompilerServices.AccessedThroughProperty("picLiveView")]
        private System.Windows.Forms.PictureBox _picLiveView;

        internal virtual System.Windows.Forms.PictureBox picLiveView
        {
            get
            {
                return _picLiveView;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                _picLiveView = value;
            }
        }

        [System.Runtime.CompilerServices.AccessedThroughProperty("Label1")]
        private System.Windows.Forms.Label _Label1;

        internal virtual System.Windows.Forms.Label Label1
        {
            get
            {
                return _Label1;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                _Label1 = value;
            }
        }

        [System.Runtime.CompilerServices.AccessedThroughProperty("Label2")]
        private System.Windows.Forms.Label _Label2;

        internal virtual System.Windows.Forms.Label Label2
        {
            get
            {
                return _Label2;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                _Label2 = value;
            }
        }

        [System.Runtime.CompilerServices.AccessedThroughProperty("tmrliveData")]
        private System.Windows.Forms.Timer _tmrliveData;

        internal virtual System.Windows.Forms.Timer tmrliveData
        {
            get
            {
                return _tmrliveData;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                System.EventHandler obj = tmrliveData_Tick;
                System.Windows.Forms.Timer temp = _tmrliveData;
                if (temp != null)
                {
                    temp.Tick -= obj;
                }
                _tmrliveData = value;
                temp = _tmrliveData;
                if (temp != null)
                {
                    temp.Tick += obj;
                }
            }
        }

        #endregion Component Designer generated code
    }
}
