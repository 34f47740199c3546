/*
 * Reports the dialog's chosen transformation mode from three radio buttons and its target pixel
 * format from a combo box whose item indices match the supportedpixformat list, so one index picks
 * the same format in both. Callers can preset the mode with the SetTransformationType methods and
 * read it back after Apply closes the dialog.
 */
using System;
using System.Windows.Forms;
using BGAPI;

namespace bgapiViewer
{
    public partial class TransformationControl : Form
    {
        private void button_close_Click( object sender, EventArgs e )
        {
            this.Close();
        }

        public bool IsBefore()
        {
            return this.radioButton_before.Checked;
        }

        public bool IsAfter()
        {
            return this.radioButton_after.Checked;
        }

        public bool IsNoTransformation()
        {
            return this.radioButton_no.Checked;
        }

        public void SetTransformationTypeBefore( int pixtype )
        {
            this.radioButton_before.Checked = true;
            // The list is searched instead of the combo text because both share indices; if
            // pixtype is not in the list, the current selection stays.
            for ( int i = 0; i < this.supportedpixformat.Count; i++ )
            {
                if ( pixtype == (int)this.supportedpixformat[ i ] )
                    this.comboBox1.SelectedIndex = i;
            }
        }

        public void SetTransformationTypeAfter()
        {
            this.radioButton_after.Checked = true;
        }

        public void SetTransformationTypeNone()
        {
            this.radioButton_no.Checked = true;
        }

        public int GetDestinationPixelFormat()
        {
            return (int)supportedpixformat[ comboBox1.SelectedIndex ];
        }

        public void DisableBefore()
        {
            this.radioButton_before.Enabled = false;
        }

        /// <summary>
        /// This runs both when the button becomes checked and when another button in the group
        /// unchecks it, so the format choice is enabled only while Before is selected.
        /// </summary>
        private void radioButton_before_CheckedChanged( object sender, EventArgs e )
        {
            if ( this.radioButton_before.Checked )
            {
                this.label1.Enabled = true;
                this.comboBox1.Enabled = true;
            }
            else
            {
                this.label1.Enabled = false;
                this.comboBox1.Enabled = false;
            }
        }

    }
}
