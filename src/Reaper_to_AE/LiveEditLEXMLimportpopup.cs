/*
 * Runs the modal picker that lets the user choose one scene and one track of the parsed LEXML data
 * while previewing its cues. The caller must set allScenes before showing the form, because Load
 * fills the scene list from it. Choosing a scene refills the track list and resets the track
 * choice to 0. Every change redraws the preview. The export button writes the scene, the track and
 * the offset choice to the settings, which the importer reads after the dialog closes.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Reaper_to_AE {
    public partial class LiveEditLEXMLimportpopup : Form {
        public List<LiveEditLEXMLscene> allScenes;

        /// <summary>
        /// These start at 0, so before anything is picked the preview shows track 0 of scene 0.
        /// </summary>
        public int selectedSceneIndex = 0;
        public int selectedTrackIndex = 0;

        public LiveEditLEXMLimportpopup() {
            InitializeComponent();
        }

        /// <summary>
        /// The offset checkbox starts from the saved setting, so the previous choice carries over.
        /// </summary>
        void LiveEditLEXMLimportpopup_Load( object sender , EventArgs e )
        {
            applyTcCheckbox.Checked = DrateLor.Properties.Settings.Default.liveeditLEXMLapplyOffsetRegion;

            //Fill  the scene browser
            foreach ( LiveEditLEXMLscene scene in allScenes) {
                var item = new ComboboxItem();
                item.Text = scene.name;
                item.Value = scene.index;

                scenePicker.Items.Add( item );
            }

            updateCuelistPreview();
        }

        private void scenePicker_SelectedIndexChanged( object sender , EventArgs e ) {

            // Value holds the scene's index as a boxed int, so it is turned back into a number
            // through its string form.
            selectedSceneIndex = int.Parse( ((ComboboxItem)scenePicker.SelectedItem).Value.ToString() );

            trackPicker.Items.Clear();
            // The new scene's tracks are not picked yet, so track 0 counts, as when the dialog
            // opens.
            selectedTrackIndex = 0;

            LiveEditLEXMLscene selectedScene = new LiveEditLEXMLscene();

            foreach ( LiveEditLEXMLscene scene in allScenes ) {

                // Scenes were added in index order starting at 0, so the combo position equals
                // scene.index here.
                if ( scene.index == scenePicker.SelectedIndex )
                {
                    selectedScene = scene;
                }
            }

            foreach ( LiveEditLEXMLtrack track in selectedScene.tracks ) {
                var item = new ComboboxItem();

                // An unnamed track appears as "2 - markers"; a named one appears as "2 - Intro
                // (markers)".
                if (track.name == "" || track.name == string.Empty) {
                    item.Text = track.index.ToString() + " - " + track.type;
                }
                else {
                    item.Text = track.index.ToString() + " - " + track.type;
                    item.Text = track.index.ToString() + " - " + track.name + " (" + track.type + ")";
                }
                
                item.Value = track.index;

                trackPicker.Items.Add( item );
            }

            updateCuelistPreview();
        }

        private void trackPicker_SelectedIndexChanged( object sender , EventArgs e ) {
            selectedTrackIndex = int.Parse( ((ComboboxItem)trackPicker.SelectedItem).Value.ToString() );

            updateCuelistPreview();
        }

        public void updateCuelistPreview() {

            //set the offset button text
            foreach ( LiveEditLEXMLscene scene in allScenes ) {

                // This sets the checkbox label from the selected scene's regen-offset at 100
                // frames per second. At Load no scene is selected yet, since SelectedIndex is -1,
                // so the label keeps its designer text.
                if ( scene.index == scenePicker.SelectedIndex ) {
                    applyTcCheckbox.Text = "Apply offset " + Reaper_to_AE.timecode.MakeReadable( Reaper_to_AE.timecode.MillisecondToTimecode( scene.regenOffset , 100 ) );
                }
            }


            cuelistListbox.Items.Clear();

            cuelistListbox.Items.Add("");
            cuelistListbox.Items.Add( "Timecode not showing framenumbers in preview" );
            cuelistListbox.Items.Add( "" );

            foreach ( LiveEditLEXMLscene scene in allScenes )
            {

                if ( scene.index == selectedSceneIndex ) {

                    foreach ( LiveEditLEXMLtrack track in scene.tracks )
                    {
                        if ( track.index == selectedTrackIndex )
                        {

                            foreach ( LiveEditLEXMLcue cue in track.cues )
                            {
                                string cueIndex = cue.index.ToString();
                                string cueName = cue.markerName;
                                int cueStartMs = cue.markerTimeStart;

                                if ( applyTcCheckbox.Checked ) { //if we wantg to apply an offset, do it
                                    cueStartMs = applyOffset( cue.markerTimeStart );
                                }

                                // The preview converts at 25 frames per second and keeps the first
                                // eight characters, which the header line above describes as
                                // timecode without frame numbers.
                                string cueTimecodeFormated = Reaper_to_AE.timecode.MakeReadable( Reaper_to_AE.timecode.MillisecondToTimecode( cueStartMs , 25 ) ).Substring(0, 8);

                                string formatedForDisplay = cueTimecodeFormated + "   -   " + cueIndex + "  -   " + cueName;
                                cuelistListbox.Items.Add( formatedForDisplay );
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// These saved settings are what GenerateMarkerlist filters by once ShowDialog returns. The
        /// form has no control box, so this button is its way to close.
        /// </summary>
        private void applyAndClose()
        {
            DrateLor.Properties.Settings.Default.liveeditLEXMLscene = selectedSceneIndex;
            DrateLor.Properties.Settings.Default.liveeditLEXMLtrack = selectedTrackIndex;

            DrateLor.Properties.Settings.Default.liveeditLEXMLapplyOffsetRegion = applyTcCheckbox.Checked;

            DrateLor.Properties.Settings.Default.Save();
            Close();
        }


        /// <summary>
        /// Adds the selected scene's regen-offset. For example, 1200 ms plus an offset of 5000
        /// gives 6200.
        /// </summary>
        private int applyOffset( int sourceValue )
        {
            int offset = 0;

            //Get the offset value
            foreach ( LiveEditLEXMLscene scene in allScenes ) {
                if ( scene.index == selectedSceneIndex )
                {
                    offset = scene.regenOffset;
                }
            }

            return sourceValue + offset;
        }

        private void applyTcCheckbox_CheckedChanged( object sender , EventArgs e ) {
            updateCuelistPreview();
        }

        private void exportButton_Click( object sender , EventArgs e ) {
            applyAndClose();
        }
    }

    /// <summary>
    /// ToString returns Text, so a ComboBox displays Text while Value carries the index.
    /// </summary>
    public class ComboboxItem {
        public string Text { get; set; }
        public object Value { get; set; }

        public override string ToString() {
            return Text;
        }
    }
}
