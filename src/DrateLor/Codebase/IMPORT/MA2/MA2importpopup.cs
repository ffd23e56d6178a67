/*
 * Shows a drop-down of "number - name" entries parsed from a settings string, with an Import
 * button that passes the chosen number to a delegate, saves the settings and closes. The public
 * constructor binds it to ma2importpopup, and the protected one lets a subclass bind another
 * setting and title. The list is read once, when the form is built, so the setting must be filled
 * before construction.
 */
using DrateLor.Properties;
using MA2Import;
using Reaper_to_AE;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace DrateLor.Codebase.IMPORT.MA2
{
	/// <summary>
	/// Track picker: the importer puts "number$name£number$name£" into Settings.ma2importpopup
	/// before ShowDialog and reads the chosen track number from the same setting afterwards.
	/// </summary>
	public class MA2importpopup : Form
	{
		private ComboBox trackPicker;
		private Button applyButton;

		private readonly Action<string> storeChoice;

		public MA2importpopup() : this(MA2Importer.splitPopup(Settings.Default.ma2importpopup), number => Settings.Default.ma2importpopup = number, "grandMA2 Timecode Import")
		{
		}

		protected MA2importpopup(List<string> entries, Action<string> storeChoice, string title)
		{
			this.storeChoice = storeChoice;
			this.InitializeComponent();
			this.Text = title;
			foreach (string entry in entries)
			{
				// The joined list ends with '£', so its last entry is empty.
				if (entry == "")
				{
					continue;
				}
				// Count 2 splits at the first '$' only, so "7$A$B" gives number 7 and name "A$B".
				string[] numberAndName = entry.Split(new char[] { '$' }, 2);
				this.trackPicker.Items.Add(new ComboboxItem { Text = numberAndName[0] + " - " + numberAndName[1], Value = numberAndName[0] });
			}
			this.trackPicker.SelectedIndex = 0;
		}

		private void applyButton_Click(object sender, EventArgs e)
		{
			// Value holds only the number part, and that number replaces the entry list in the
			// setting.
			this.storeChoice(((ComboboxItem)this.trackPicker.SelectedItem).Value.ToString());
			Settings.Default.Save();
			base.Close();
		}

		private void InitializeComponent()
		{
			this.trackPicker = new ComboBox();
			this.applyButton = new Button();
			this.SuspendLayout();
			// 
			// trackPicker
			// 
			this.trackPicker.BackColor = Color.FromArgb(22, 22, 22);
			this.trackPicker.DropDownStyle = ComboBoxStyle.DropDownList;
			this.trackPicker.FlatStyle = FlatStyle.Flat;
			this.trackPicker.Font = new Font("Microsoft Sans Serif", 15.75f, FontStyle.Bold, GraphicsUnit.Point, 0);
			this.trackPicker.ForeColor = Color.FromArgb(208, 208, 208);
			this.trackPicker.Location = new Point(30, 30);
			this.trackPicker.Name = "trackPicker";
			this.trackPicker.Size = new Size(347, 33);
			this.trackPicker.TabIndex = 0;
			// 
			// applyButton
			// 
			this.applyButton.BackColor = Color.FromArgb(22, 22, 22);
			this.applyButton.FlatStyle = FlatStyle.Flat;
			this.applyButton.Font = new Font("Microsoft Sans Serif", 9.75f, FontStyle.Bold, GraphicsUnit.Point, 0);
			this.applyButton.ForeColor = Color.FromArgb(208, 208, 208);
			this.applyButton.Location = new Point(105, 90);
			this.applyButton.Name = "applyButton";
			this.applyButton.Size = new Size(194, 40);
			this.applyButton.TabIndex = 1;
			this.applyButton.Text = "Import";
			this.applyButton.UseVisualStyleBackColor = false;
			this.applyButton.Click += new EventHandler(this.applyButton_Click);
			// 
			// MA2importpopup
			// 
			this.AutoScaleDimensions = new SizeF(6f, 13f);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.BackColor = Color.FromArgb(18, 18, 18);
			this.ClientSize = new Size(407, 160);
			this.ControlBox = false;
			this.Controls.Add(this.applyButton);
			this.Controls.Add(this.trackPicker);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.Name = "MA2importpopup";
			this.StartPosition = FormStartPosition.CenterScreen;
			this.ResumeLayout(false);
		}
	}
}
