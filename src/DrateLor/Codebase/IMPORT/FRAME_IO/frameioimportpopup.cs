/*
 * A dialog that turns a list of FrameComment entries into a preview of Markers. The caller fills
 * comments before the form loads, and reads result after it closes. Each change to the author
 * filter, the hh:mm:ss:ff offset fields or a checkbox runs updatePreview again. That method
 * filters the comments, shifts their timecodes, sorts them, renumbers them from 1 and can nudge
 * any that collide. The export button saves the include-author setting and closes the form, and
 * result is left holding the last preview.
 */
using Reaper_to_AE;
using DrateLor.Properties;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace DrateLor.Codebase.IMPORT.FRAME_IO
{
	public class frameioimportpopup : Form
	{
		private ComboBox authorsPicker;
		private ListBox cuelistListbox;
		private PictureBox exportButton;
		private Label label9;
		private Label label10;
		private NumericUpDown secoundUpDown;
		private NumericUpDown minuteUpDown;
		private NumericUpDown hourUpDown;
		private Label label1;
		private NumericUpDown frameUpDown;
		private CheckBox negativeOffsetCheckbox;
		private CheckBox includeAuthorCheckbox;
		private CheckBox nudgeCheckbox;

		/// <summary>
		/// Input. It must be set before the form is shown, because Load builds the author list from
		/// it.
		/// </summary>
		public List<FrameComment> comments = new List<FrameComment>();
		/// <summary>
		/// Output. updatePreview rebuilds it on every call, so it always matches the list box.
		/// </summary>
		public List<Markers> result = new List<Markers>();

		private IContainer components = null;

		public frameioimportpopup()
		{
			this.InitializeComponent();
		}

		private void frameioimportpopup_Load(object sender, EventArgs e)
		{
			// The frame field's top value follows the session frame rate, so at 25 fps it is 24.
			// This replaces the 99 set at layout.
			this.frameUpDown.Maximum = decimal.Parse(Settings.Default.reaperFPS) - decimal.One;
			this.includeAuthorCheckbox.Checked = Settings.Default.frameioIncludeAuthor;
			authorsPicker.Items.Clear();
			foreach (string author in getAuthors(comments))
			{
				authorsPicker.Items.Add(author);
			}
            try
            {
				// This selects "All comments", which getAuthors always puts first, and that change
				// itself runs the preview.
				authorsPicker.SelectedIndex = 0;
            }
            catch (Exception issue)
            {
				panicExit.WithMessage("FrameIO Import - Error setting Author Dropdown Index to 0", 58, issue.ToString(), true);
            }
			updatePreview();
		}

		/// <summary>
		/// Gives "All comments" followed by each commenter once, in the order they first appear.
		/// Commenters are compared as exact strings.
		/// </summary>
		private List<string> getAuthors(List<FrameComment> sourcelist)
        {
            try
            {
				List<string> result = new List<string>();
				result.Add("All comments");
				foreach (FrameComment fc in sourcelist)
				{
					if (!result.Contains(fc.Commenter))
					{
						result.Add(fc.Commenter);
					}
				}
				return result;
			}
			catch (Exception)
            {
				return null;
            }

        }

		private void updatePreview()
		{
			Debug.WriteLine("Updating preview");
            try
            {
				this.result.Clear();
				int markerID = 0;
				foreach (FrameComment item in this.comments)
				{
					// A comment is kept when the picker shows "All comments" or when its commenter
					// matches the picker text exactly.
					if (!(this.authorsPicker.Text != "All comments" && item.Commenter != this.authorsPicker.Text))
					{
						markerID++;
						string markerName = "";
						if (this.includeAuthorCheckbox.Checked)
						{
							markerName = item.Commenter + ": ";
						}
						markerName += item.Comment;
						// Tabs and line breaks are removed and commas become periods, so that the
						// name stays on one line with no commas.
						markerName = Regex.Replace(markerName, "\t|\n|\r", "");
						markerName = markerName.Replace(",", ".");
						double[] offset = new double[5]
						{
						decimal.ToDouble(this.hourUpDown.Value),
						decimal.ToDouble(this.minuteUpDown.Value),
						decimal.ToDouble(this.secoundUpDown.Value),
						decimal.ToDouble(this.frameUpDown.Value),
						double.Parse(Settings.Default.reaperFPS)
						};
						// The comment's timecode string is parsed at the session rate. The user
						// offset is then added, or subtracted when the negative box is checked.
						double[] newTimecode = timecode.Offset(timecode.StringToArray(item.TimecodeSource, double.Parse(Settings.Default.reaperFPS)), offset, this.negativeOffsetCheckbox.Checked);
						Markers newMarker = new Markers
						{
							markerID = markerID.ToString(),
							cueNumber = markerID,
							markerName = markerName,
							timecodeStart = newTimecode
						};
						this.result.Add(newMarker);
					}
				}
                try
                {
					// Markers are sorted by their readable timecode string. They are then numbered
					// again from 1 in that order, replacing the numbers given while filtering.
					result = result.OrderBy(x => timecode.MakeReadable(x.timecodeStart)).ToList();
					int tempCueNumber = 1;
					foreach (Markers m in result)
					{
						m.markerID = tempCueNumber.ToString();
						m.cueNumber = tempCueNumber;
						tempCueNumber++;
					}
				}
                catch (Exception isuue)
                {
					panicExit.WithMessage("FrameIO Import - Error sorting cuelist", 60, isuue.ToString(), true);
				}
				// Nudging runs after renumbering, so a moved marker keeps its cue number and its
				// place in the list.
				if (nudgeCheckbox.Checked) result = resolveTimecodeConflicts(result);
				this.cuelistListbox.Items.Clear();
				foreach (Markers marker in this.result)
				{
					string item2 = timecode.MakeReadable(marker.timecodeStart) + " - " + marker.markerName;
					this.cuelistListbox.Items.Add(item2);
				}
			}
            catch (Exception issueUpdating)
            {
				panicExit.WithMessage("FrameIO Import - Error updating cuelist preview", 56, issueUpdating.ToString(), true);
            }
		}

		/// <summary>
		/// Each marker is checked only against the markers before it. A marker whose timecode is
		/// already taken is pushed forward one frame at a time until it is free, and the change is
		/// made to the marker itself. For example, three markers at 00:00:10:05 become :05, :06 and
		/// :07.
		/// </summary>
		private List<Markers> resolveTimecodeConflicts(List<Markers> sourceList)
        {
			List<string> existingTimecodes = new List<string>();
			List<Markers> resultList = new List<Markers>();
			foreach (Markers item in sourceList)
			{
				if (existingTimecodes.Contains(timecode.MakeReadable(item.timecodeStart)))
                {
					double[] oneFrameTimecode = new double[] { 0, 0, 0, 1, item.timecodeStart[(int)timecode.enumIndices.framerate] };
					Debug.WriteLine("");
					Debug.WriteLine("Resolving tc conflict");
					Debug.WriteLine("");
					Debug.WriteLine("Source TC: " + timecode.MakeReadable(item.timecodeStart));
					int offsetCounter = 1;
					// The step is one frame at the marker's own frame rate, taken from slot
					// framerate of its timecode.
					while (existingTimecodes.Contains(timecode.MakeReadable(item.timecodeStart)))
                    {
						Debug.WriteLine("Adding " + offsetCounter.ToString() + " frame");
						item.timecodeStart = timecode.Offset(item.timecodeStart, oneFrameTimecode, false);
						offsetCounter++;
					}
					Debug.WriteLine("Final TC: " + timecode.MakeReadable(item.timecodeStart));

				}
				existingTimecodes.Add(timecode.MakeReadable(item.timecodeStart));
				resultList.Add(item);
			}
			return resultList;
        }

		private void applyAndClose()
		{
			// Only the include-author choice is saved; the offset, the filter and the nudge choice
			// are not kept between uses.
			Settings.Default.frameioIncludeAuthor = this.includeAuthorCheckbox.Checked;
			Settings.Default.Save();
			base.Close();
		}

		/// <summary>
		/// The author picker is wired to both this handler and the next one, so one choice can
		/// rebuild the preview twice.
		/// </summary>
		private void scenePicker_SelectedIndexChanged(object sender, EventArgs e)
		{
			this.updatePreview();
		}

		private void scenePicker_SelectionChangeCommitted(object sender, EventArgs e)
		{
			this.updatePreview();
		}

		private void hourUpDown_ValueChanged(object sender, EventArgs e)
		{
			this.updatePreview();
		}

		private void minuteUpDown_ValueChanged(object sender, EventArgs e)
		{
			this.updatePreview();
		}

		private void secoundUpDown_ValueChanged(object sender, EventArgs e)
		{
			this.updatePreview();
		}

		private void frameUpDown_ValueChanged(object sender, EventArgs e)
		{
			this.updatePreview();
		}

		private void negativeOffsetCheckbox_CheckedChanged(object sender, EventArgs e)
		{
			this.updatePreview();
		}

		private void negativeOffsetCheckbox_CheckStateChanged(object sender, EventArgs e)
		{
			this.updatePreview();
		}

		private void includeAuthorCheckbox_CheckedChanged(object sender, EventArgs e)
		{
			this.updatePreview();
		}

		private void includeAuthorCheckbox_CheckStateChanged(object sender, EventArgs e)
		{
			this.updatePreview();
		}

		private void exportButton_Click(object sender, EventArgs e)
		{
			this.applyAndClose();
		}

		private void nudgeCheckbox_CheckedChanged(object sender, EventArgs e)
		{
			this.updatePreview();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Lays out the controls and wires their events. The include-author and nudge boxes start
		/// checked, the hour field goes up to 255, and minutes and seconds go up to 59.
		/// </summary>
		private void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(frameioimportpopup));
			this.authorsPicker = new ComboBox();
			this.cuelistListbox = new ListBox();
			this.exportButton = new PictureBox();
			this.label9 = new Label();
			this.label10 = new Label();
			this.secoundUpDown = new NumericUpDown();
			this.minuteUpDown = new NumericUpDown();
			this.hourUpDown = new NumericUpDown();
			this.label1 = new Label();
			this.frameUpDown = new NumericUpDown();
			this.negativeOffsetCheckbox = new CheckBox();
			this.includeAuthorCheckbox = new CheckBox();
			this.nudgeCheckbox = new CheckBox();
			((ISupportInitialize)this.exportButton).BeginInit();
			((ISupportInitialize)this.secoundUpDown).BeginInit();
			((ISupportInitialize)this.minuteUpDown).BeginInit();
			((ISupportInitialize)this.hourUpDown).BeginInit();
			((ISupportInitialize)this.frameUpDown).BeginInit();
			this.SuspendLayout();
			// 
			// authorsPicker
			// 
			this.authorsPicker.BackColor = Color.FromArgb(22, 22, 22);
			this.authorsPicker.DropDownStyle = ComboBoxStyle.DropDownList;
			this.authorsPicker.FlatStyle = FlatStyle.Flat;
			this.authorsPicker.Font = new Font("Microsoft Sans Serif", 15.75f, FontStyle.Bold, GraphicsUnit.Point, 0);
			this.authorsPicker.ForeColor = Color.FromArgb(208, 208, 208);
			this.authorsPicker.FormattingEnabled = true;
			this.authorsPicker.Location = new Point(28, 163);
			this.authorsPicker.Name = "authorsPicker";
			this.authorsPicker.Size = new Size(347, 33);
			this.authorsPicker.TabIndex = 30;
			this.authorsPicker.SelectedIndexChanged += new EventHandler(this.scenePicker_SelectedIndexChanged);
			this.authorsPicker.SelectionChangeCommitted += new EventHandler(this.scenePicker_SelectionChangeCommitted);
			// 
			// cuelistListbox
			// 
			this.cuelistListbox.BackColor = Color.FromArgb(22, 22, 22);
			this.cuelistListbox.BorderStyle = BorderStyle.None;
			this.cuelistListbox.ForeColor = Color.WhiteSmoke;
			this.cuelistListbox.FormattingEnabled = true;
			this.cuelistListbox.Location = new Point(419, 63);
			this.cuelistListbox.Name = "cuelistListbox";
			this.cuelistListbox.SelectionMode = SelectionMode.None;
			this.cuelistListbox.Size = new Size(574, 507);
			this.cuelistListbox.TabIndex = 33;
			// 
			// exportButton
			// 
			this.exportButton.BackColor = Color.Transparent;
			this.exportButton.BackgroundImage = (Image)resources.GetObject("exportButton.BackgroundImage");
			this.exportButton.Cursor = Cursors.Hand;
			this.exportButton.Location = new Point(105, 509);
			this.exportButton.Name = "exportButton";
			this.exportButton.Size = new Size(194, 61);
			this.exportButton.TabIndex = 35;
			this.exportButton.TabStop = false;
			this.exportButton.Click += new EventHandler(this.exportButton_Click);
			// 
			// label9
			// 
			this.label9.AutoSize = true;
			this.label9.BackColor = Color.FromArgb(22, 22, 22);
			this.label9.Font = new Font("Microsoft Sans Serif", 20.25f, FontStyle.Bold);
			this.label9.ForeColor = Color.FromArgb(208, 208, 208);
			this.label9.Location = new Point(187, 253);
			this.label9.Name = "label9";
			this.label9.Size = new Size(23, 31);
			this.label9.TabIndex = 40;
			this.label9.Text = ":";
			// 
			// label10
			// 
			this.label10.AutoSize = true;
			this.label10.BackColor = Color.FromArgb(22, 22, 22);
			this.label10.Font = new Font("Microsoft Sans Serif", 20.25f, FontStyle.Bold);
			this.label10.ForeColor = Color.FromArgb(208, 208, 208);
			this.label10.Location = new Point(105, 253);
			this.label10.Name = "label10";
			this.label10.Size = new Size(23, 31);
			this.label10.TabIndex = 39;
			this.label10.Text = ":";
			// 
			// secoundUpDown
			// 
			this.secoundUpDown.BackColor = Color.FromArgb(22, 22, 22);
			this.secoundUpDown.BorderStyle = BorderStyle.None;
			this.secoundUpDown.Font = new Font("Microsoft Sans Serif", 20.25f, FontStyle.Bold, GraphicsUnit.Point, 0);
			this.secoundUpDown.ForeColor = Color.FromArgb(208, 208, 208);
			this.secoundUpDown.Location = new Point(217, 254);
			this.secoundUpDown.Maximum = new decimal(new int[] { 59, 0, 0, 0 });
			this.secoundUpDown.Name = "secoundUpDown";
			this.secoundUpDown.Size = new Size(56, 34);
			this.secoundUpDown.TabIndex = 38;
			this.secoundUpDown.ValueChanged += new EventHandler(this.secoundUpDown_ValueChanged);
			// 
			// minuteUpDown
			// 
			this.minuteUpDown.BackColor = Color.FromArgb(22, 22, 22);
			this.minuteUpDown.BorderStyle = BorderStyle.None;
			this.minuteUpDown.Font = new Font("Microsoft Sans Serif", 20.25f, FontStyle.Bold, GraphicsUnit.Point, 0);
			this.minuteUpDown.ForeColor = Color.FromArgb(208, 208, 208);
			this.minuteUpDown.Location = new Point(131, 254);
			this.minuteUpDown.Maximum = new decimal(new int[] { 59, 0, 0, 0 });
			this.minuteUpDown.Name = "minuteUpDown";
			this.minuteUpDown.Size = new Size(56, 34);
			this.minuteUpDown.TabIndex = 37;
			this.minuteUpDown.ValueChanged += new EventHandler(this.minuteUpDown_ValueChanged);
			// 
			// hourUpDown
			// 
			this.hourUpDown.BackColor = Color.FromArgb(22, 22, 22);
			this.hourUpDown.BorderStyle = BorderStyle.None;
			this.hourUpDown.Font = new Font("Microsoft Sans Serif", 20.25f, FontStyle.Bold, GraphicsUnit.Point, 0);
			this.hourUpDown.ForeColor = Color.FromArgb(208, 208, 208);
			this.hourUpDown.Location = new Point(48, 254);
			this.hourUpDown.Maximum = new decimal(new int[] { 255, 0, 0, 0 });
			this.hourUpDown.Name = "hourUpDown";
			this.hourUpDown.Size = new Size(56, 34);
			this.hourUpDown.TabIndex = 36;
			this.hourUpDown.ValueChanged += new EventHandler(this.hourUpDown_ValueChanged);
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.BackColor = Color.FromArgb(22, 22, 22);
			this.label1.Font = new Font("Microsoft Sans Serif", 20.25f, FontStyle.Bold);
			this.label1.ForeColor = Color.FromArgb(208, 208, 208);
			this.label1.Location = new Point(277, 252);
			this.label1.Name = "label1";
			this.label1.Size = new Size(23, 31);
			this.label1.TabIndex = 42;
			this.label1.Text = ":";
			// 
			// frameUpDown
			// 
			this.frameUpDown.BackColor = Color.FromArgb(22, 22, 22);
			this.frameUpDown.BorderStyle = BorderStyle.None;
			this.frameUpDown.Font = new Font("Microsoft Sans Serif", 20.25f, FontStyle.Bold, GraphicsUnit.Point, 0);
			this.frameUpDown.ForeColor = Color.FromArgb(208, 208, 208);
			this.frameUpDown.Location = new Point(307, 253);
			this.frameUpDown.Maximum = new decimal(new int[] { 99, 0, 0, 0 });
			this.frameUpDown.Name = "frameUpDown";
			this.frameUpDown.Size = new Size(56, 34);
			this.frameUpDown.TabIndex = 41;
			this.frameUpDown.ValueChanged += new EventHandler(this.frameUpDown_ValueChanged);
			// 
			// negativeOffsetCheckbox
			// 
			this.negativeOffsetCheckbox.AutoSize = true;
			this.negativeOffsetCheckbox.Font = new Font("Microsoft Sans Serif", 9.75f, FontStyle.Bold, GraphicsUnit.Point, 0);
			this.negativeOffsetCheckbox.ForeColor = SystemColors.Control;
			this.negativeOffsetCheckbox.Location = new Point(131, 300);
			this.negativeOffsetCheckbox.Name = "negativeOffsetCheckbox";
			this.negativeOffsetCheckbox.Size = new Size(133, 20);
			this.negativeOffsetCheckbox.TabIndex = 43;
			this.negativeOffsetCheckbox.Text = "Negative Offset";
			this.negativeOffsetCheckbox.UseVisualStyleBackColor = true;
			this.negativeOffsetCheckbox.CheckedChanged += new EventHandler(this.negativeOffsetCheckbox_CheckedChanged);
			this.negativeOffsetCheckbox.CheckStateChanged += new EventHandler(this.negativeOffsetCheckbox_CheckStateChanged);
			// 
			// includeAuthorCheckbox
			// 
			this.includeAuthorCheckbox.AutoSize = true;
			this.includeAuthorCheckbox.Checked = true;
			this.includeAuthorCheckbox.CheckState = CheckState.Checked;
			this.includeAuthorCheckbox.Font = new Font("Microsoft Sans Serif", 9.75f, FontStyle.Bold, GraphicsUnit.Point, 0);
			this.includeAuthorCheckbox.ForeColor = SystemColors.Control;
			this.includeAuthorCheckbox.Location = new Point(111, 357);
			this.includeAuthorCheckbox.Name = "includeAuthorCheckbox";
			this.includeAuthorCheckbox.Size = new Size(169, 20);
			this.includeAuthorCheckbox.TabIndex = 44;
			this.includeAuthorCheckbox.Text = "Include Author Name";
			this.includeAuthorCheckbox.UseVisualStyleBackColor = true;
			this.includeAuthorCheckbox.CheckedChanged += new EventHandler(this.includeAuthorCheckbox_CheckedChanged);
			this.includeAuthorCheckbox.CheckStateChanged += new EventHandler(this.includeAuthorCheckbox_CheckStateChanged);
			// 
			// nudgeCheckbox
			// 
			this.nudgeCheckbox.AutoSize = true;
			this.nudgeCheckbox.Checked = true;
			this.nudgeCheckbox.CheckState = CheckState.Checked;
			this.nudgeCheckbox.Font = new Font("Microsoft Sans Serif", 9.75f, FontStyle.Bold, GraphicsUnit.Point, 0);
			this.nudgeCheckbox.ForeColor = SystemColors.Control;
			this.nudgeCheckbox.Location = new Point(26, 412);
			this.nudgeCheckbox.Name = "nudgeCheckbox";
			this.nudgeCheckbox.Size = new Size(354, 20);
			this.nudgeCheckbox.TabIndex = 45;
			this.nudgeCheckbox.Text = "Nudge comments on same TC to avoid conflicts";
			this.nudgeCheckbox.UseVisualStyleBackColor = true;
			this.nudgeCheckbox.CheckedChanged += new EventHandler(this.nudgeCheckbox_CheckedChanged);
			// 
			// frameioimportpopup
			// 
			this.AutoScaleDimensions = new SizeF(6f, 13f);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.BackColor = Color.FromArgb(22, 22, 22);
			this.BackgroundImage = (Image)resources.GetObject("$this.BackgroundImage");
			this.BackgroundImageLayout = ImageLayout.None;
			this.ClientSize = new Size(1004, 589);
			this.ControlBox = false;
			this.Controls.Add(this.nudgeCheckbox);
			this.Controls.Add(this.includeAuthorCheckbox);
			this.Controls.Add(this.negativeOffsetCheckbox);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.frameUpDown);
			this.Controls.Add(this.label9);
			this.Controls.Add(this.label10);
			this.Controls.Add(this.secoundUpDown);
			this.Controls.Add(this.minuteUpDown);
			this.Controls.Add(this.hourUpDown);
			this.Controls.Add(this.exportButton);
			this.Controls.Add(this.cuelistListbox);
			this.Controls.Add(this.authorsPicker);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.Icon = (Icon)resources.GetObject("$this.Icon");
			this.Name = "frameioimportpopup";
			this.StartPosition = FormStartPosition.CenterScreen;
			this.Text = "ReaMarker FrameIO Import";
			this.Load += new EventHandler(this.frameioimportpopup_Load);
			((ISupportInitialize)this.exportButton).EndInit();
			((ISupportInitialize)this.secoundUpDown).EndInit();
			((ISupportInitialize)this.minuteUpDown).EndInit();
			((ISupportInitialize)this.hourUpDown).EndInit();
			((ISupportInitialize)this.frameUpDown).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
