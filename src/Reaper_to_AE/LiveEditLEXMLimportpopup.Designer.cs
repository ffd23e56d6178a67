namespace Reaper_to_AE {

    partial class LiveEditLEXMLimportpopup {

        private System.ComponentModel.IContainer components = null;

        protected override void Dispose( bool disposing ) {
            if ( disposing && ( components != null ) ) {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager( typeof( LiveEditLEXMLimportpopup ) );
            this.scenePicker = new System.Windows.Forms.ComboBox();
            this.trackPicker = new System.Windows.Forms.ComboBox();
            this.applyTcCheckbox = new System.Windows.Forms.CheckBox();
            this.cuelistListbox = new System.Windows.Forms.ListBox();
            this.exportButton = new System.Windows.Forms.PictureBox();
            ( (System.ComponentModel.ISupportInitialize)( this.exportButton ) ).BeginInit();
            this.SuspendLayout();
            // 
            // scenePicker
            // 
            this.scenePicker.BackColor = System.Drawing.Color.FromArgb( 22 , 22 , 22 );
            this.scenePicker.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.scenePicker.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.scenePicker.Font = new System.Drawing.Font( "Microsoft Sans Serif" , 15.75F , System.Drawing.FontStyle.Bold , System.Drawing.GraphicsUnit.Point , ( (byte)( 0 ) ) );
            this.scenePicker.ForeColor = System.Drawing.Color.FromArgb( 208 , 208 , 208 );
            this.scenePicker.FormattingEnabled = true;
            this.scenePicker.Location = new System.Drawing.Point( 30 , 163 );
            this.scenePicker.Name = "scenePicker";
            this.scenePicker.Size = new System.Drawing.Size( 347 , 33 );
            this.scenePicker.TabIndex = 29;
            this.scenePicker.SelectedIndexChanged += new System.EventHandler( this.scenePicker_SelectedIndexChanged );
            // 
            // trackPicker
            // 
            this.trackPicker.BackColor = System.Drawing.Color.FromArgb( 22 , 22 , 22 );
            this.trackPicker.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.trackPicker.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.trackPicker.Font = new System.Drawing.Font( "Microsoft Sans Serif" , 15.75F , System.Drawing.FontStyle.Bold , System.Drawing.GraphicsUnit.Point , ( (byte)( 0 ) ) );
            this.trackPicker.ForeColor = System.Drawing.Color.FromArgb( 208 , 208 , 208 );
            this.trackPicker.FormattingEnabled = true;
            this.trackPicker.Location = new System.Drawing.Point( 30 , 248 );
            this.trackPicker.Name = "trackPicker";
            this.trackPicker.Size = new System.Drawing.Size( 347 , 33 );
            this.trackPicker.TabIndex = 30;
            this.trackPicker.SelectedIndexChanged += new System.EventHandler( this.trackPicker_SelectedIndexChanged );
            // 
            // applyTcCheckbox
            // 
            this.applyTcCheckbox.AutoSize = true;
            this.applyTcCheckbox.Font = new System.Drawing.Font( "Microsoft Sans Serif" , 9.75F , System.Drawing.FontStyle.Bold , System.Drawing.GraphicsUnit.Point , ( (byte)( 0 ) ) );
            this.applyTcCheckbox.ForeColor = System.Drawing.SystemColors.Control;
            this.applyTcCheckbox.Location = new System.Drawing.Point( 79 , 334 );
            this.applyTcCheckbox.Name = "applyTcCheckbox";
            this.applyTcCheckbox.Size = new System.Drawing.Size( 252 , 20 );
            this.applyTcCheckbox.TabIndex = 31;
            this.applyTcCheckbox.Text = "Appy offset 00:00:00:00 @ 100fps";
            this.applyTcCheckbox.UseVisualStyleBackColor = true;
            this.applyTcCheckbox.CheckedChanged += new System.EventHandler( this.applyTcCheckbox_CheckedChanged );
            // 
            // cuelistListbox
            // 
            this.cuelistListbox.BackColor = System.Drawing.Color.FromArgb( 22 , 22 , 22 );
            this.cuelistListbox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.cuelistListbox.ForeColor = System.Drawing.Color.WhiteSmoke;
            this.cuelistListbox.FormattingEnabled = true;
            this.cuelistListbox.Location = new System.Drawing.Point( 419 , 58 );
            this.cuelistListbox.Name = "cuelistListbox";
            this.cuelistListbox.SelectionMode = System.Windows.Forms.SelectionMode.None;
            this.cuelistListbox.Size = new System.Drawing.Size( 353 , 507 );
            this.cuelistListbox.TabIndex = 32;
            // 
            // exportButton
            // 
            this.exportButton.BackColor = System.Drawing.Color.Transparent;
            this.exportButton.BackgroundImage = ( (System.Drawing.Image)( resources.GetObject( "exportButton.BackgroundImage" ) ) );
            this.exportButton.Cursor = System.Windows.Forms.Cursors.Hand;
            this.exportButton.Location = new System.Drawing.Point( 105 , 508 );
            this.exportButton.Name = "exportButton";
            this.exportButton.Size = new System.Drawing.Size( 194 , 61 );
            this.exportButton.TabIndex = 33;
            this.exportButton.TabStop = false;
            this.exportButton.Click += new System.EventHandler( this.exportButton_Click );
            // 
            // LiveEditLEXMLimportpopup
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF( 6F , 13F );
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb( 18 , 18 , 18 );
            this.BackgroundImage = ( (System.Drawing.Image)( resources.GetObject( "$this.BackgroundImage" ) ) );
            this.ClientSize = new System.Drawing.Size( 784 , 589 );
            this.ControlBox = false;
            this.Controls.Add( this.exportButton );
            this.Controls.Add( this.cuelistListbox );
            this.Controls.Add( this.applyTcCheckbox );
            this.Controls.Add( this.trackPicker );
            this.Controls.Add( this.scenePicker );
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ( (System.Drawing.Icon)( resources.GetObject( "$this.Icon" ) ) );
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "LiveEditLEXMLimportpopup";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "ReaMarker LiveEdit LEXML Import";
            this.Load += new System.EventHandler( this.LiveEditLEXMLimportpopup_Load );
            ( (System.ComponentModel.ISupportInitialize)( this.exportButton ) ).EndInit();
            this.ResumeLayout( false );
            this.PerformLayout();

        }

        private System.Windows.Forms.ComboBox scenePicker;
        private System.Windows.Forms.ComboBox trackPicker;
        private System.Windows.Forms.CheckBox applyTcCheckbox;
        private System.Windows.Forms.ListBox cuelistListbox;
        private System.Windows.Forms.PictureBox exportButton;
    }
}
