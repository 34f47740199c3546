/*
 * Lists a camera's message ids with their current state and lets the user change one state at a
 * time. The constructor reads the available ids and each id's state into listView_message.
 * Selecting a row reads that id's possible states into tMessageState and shows comboBox1 over the
 * row; picking a state writes it with setMessage. Rows map back to ids by position in tAvailable,
 * and combo positions map to states by position in tMessageState. Each write's result is logged,
 * newest first, in textBox_output.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace bgapiViewer.Extended_API_controls {
    public class MessageControl : PropStateControl {
        private BGAPI.Camera mCamera;
        private System.Windows.Forms.ListView listView_message;
        private System.Windows.Forms.TextBox textBox_output;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ComboBox comboBox1;

        private BGAPI.BGAPI_FeatureState state;
        /// <summary>
        /// Available message ids; list row positions are used as indexes into it.
        /// </summary>
        private BGAPI.BGAPIX_TypeListINT tAvailable;
        /// <summary>
        /// States of the selected row's id, filled on selection and read when a state is picked.
        /// </summary>
        private BGAPI.BGAPIX_TypeListINT tMessageState;
        /// <summary>
        /// Column headers; their count drives both the column loop and the sub-item loop.
        /// </summary>
        private string[] mColumnsSource = new string[] { "State", "BGAPI_MESSAGEID" };
        /// <summary>
        /// Log lines, newest first, at most 25.
        /// </summary>
        private List<string> outputlist = new List<string>();
        private System.ComponentModel.IContainer components = null;

        public MessageControl(BGAPI.Camera camera, CameraForm camform) {
            state = new BGAPI.BGAPI_FeatureState();
            tAvailable = new BGAPI.BGAPIX_TypeListINT();
            tMessageState = new BGAPI.BGAPIX_TypeListINT();
            InitializeComponent();

            mCamera = camera;
            BGAPI.BGAPI_FeatureState messageFeatureState;
            messageFeatureState = new BGAPI.BGAPI_FeatureState();

            BGAPI.BGAPIX_TypeListINT messageStates;
            messageStates = new BGAPI.BGAPIX_TypeListINT();
            // Fills state and tAvailable, which are used for the lock check below and later for
            // mapping rows to ids.
            mCamera.getMessage(ref state, ref tAvailable);

            // Splits the width a third to two thirds. At the designer width of 203, column0 is 67
            // and column1 is 135 (integer division), so the id column gets 135 / 1 - 4 = 131.
            int column0 = listView_message.Width / 3;
            int column1 = listView_message.Width * 2 / 3;

            listView_message.BeginUpdate();

            for (int i = 0; i < mColumnsSource.Length; i++) {
                listView_message.Columns.Add(mColumnsSource[i], -1, HorizontalAlignment.Left);
                if (i == 0)
                    listView_message.Columns[i].Width = column0;
                else
                    listView_message.Columns[i].Width = column1 / (mColumnsSource.Length - 1) - 4;
            }

            // A lock on the message feature disables both the list and the combo, and no rows are
            // added.
            if (state.bIsLock) {
                listView_message.Enabled = false;
                comboBox1.Enabled = false;
            }
            else {
                for (int i = 0; i < tAvailable.length; i++) {
                    string textMessageId = "BGAPI_MESSAGEID_";
                    string textMessageState = "BGAPI_MESSAGESTATE_";
                    string MessageID = ((BGAPI.BGAPI_MessageId)tAvailable.array[i]).ToString();
                    if (MessageID.IndexOf(textMessageId, 0) == 0) {
                        MessageID = MessageID.Substring(textMessageId.Length);
                    }

                    // messageFeatureState and messageStates are reused on every pass and overwritten by each call.
                    mCamera.getMessageState((BGAPI.BGAPI_MessageId)tAvailable.array[i], ref messageFeatureState, ref messageStates);
                    // A locked id disables the list and the combo and gets no row.
                    if (messageFeatureState.bIsLock) {
                        listView_message.Enabled = false;
                        comboBox1.Enabled = false;
                        continue;
                    }
                    // The state shown is the entry at messageStates.current, not the first entry.
                    string MessageState = ((BGAPI.BGAPI_MessageState)messageStates.array[messageStates.current]).ToString();
                    if (MessageState.IndexOf(textMessageState, 0) == 0) {
                        MessageState = MessageState.Substring(textMessageState.Length);
                    }


                    // The row text is the state; the id goes into the sub-items.
                    ListViewItem lvi = new ListViewItem(MessageState);
                    listView_message.Items.Add(lvi);
                    for (int j = 0; j < mColumnsSource.Length; j++) {
                        lvi.SubItems.Add(MessageID);
                    }
                }
            }

            listView_message.EndUpdate();
        }

        /// <summary>
        /// Acts only when a row becomes selected. Reading into the tMessageState field makes the
        /// choices available to comboBox1_SelectedIndexChanged.
        /// </summary>
        private void listView_message_ItemSelectionChanged(object sender, ListViewItemSelectionChangedEventArgs e) {
            if (e.IsSelected == true) {
                BGAPI.BGAPI_FeatureState messageFeatureState = new BGAPI.BGAPI_FeatureState();
                comboBox1.Items.Clear();

                mCamera.getMessageState((BGAPI.BGAPI_MessageId)tAvailable.array[e.ItemIndex], ref messageFeatureState, ref tMessageState);
                // An unimplemented or unavailable id leaves the combo empty and not repositioned.
                if (!messageFeatureState.bIsImpl || !messageFeatureState.bIsAvail)
                    return;

                string textMessageState = "BGAPI_MESSAGESTATE_";
                string Value = "";
                for (int i = 0; i < tMessageState.length; i++) {
                    Value = ((BGAPI.BGAPI_MessageState)tMessageState.array[i]).ToString();
                    if (Value.IndexOf(textMessageState, 0) == 0) {
                        Value = Value.Substring(textMessageState.Length);
                    }
                    comboBox1.Items.Add(Value);
                }
                // The guard stops the initial selection from being written back to the camera.
                bInitComboBox = true;
                comboBox1.SelectedIndex = tMessageState.current;
                bInitComboBox = false;
                // Places the combo over the row's first column, 2 pixels right of the item, sized
                // to column 0's width and the label's height.
                comboBox1.Location = e.Item.Position;
                comboBox1.Location = new Point(comboBox1.Location.X + 2, comboBox1.Location.Y);
                Rectangle ItemRect = e.Item.GetBounds(ItemBoundsPortion.Label);
                comboBox1.Size = new Size(listView_message.Columns[0].Width, ItemRect.Height);
                comboBox1.Visible = true;
            }
        }

        /// <summary>
        /// The newest line goes first; past 25 lines the oldest is dropped, so a 26th call still
        /// leaves 25 lines.
        /// </summary>
        private void AppendToOutputString(string text) {
            outputlist.Insert(0, text);
            if (outputlist.Count > 25)
                outputlist.RemoveAt(outputlist.Count - 1);

            String[] arrayoutput = new string[outputlist.Count];

            outputlist.CopyTo(arrayoutput);

            textBox_output.Lines = arrayoutput;
        }


        /// <summary>
        /// The combo hides when its list closes, when it loses focus and when the mouse leaves it.
        /// </summary>
        private void comboBox1_DropDownClosed(object sender, EventArgs e) {
            comboBox1.Visible = false;
        }

        /// <summary>
        /// True while code sets comboBox1's selection, so comboBox1_SelectedIndexChanged does not
        /// write that selection to the camera.
        /// </summary>
        private bool bInitComboBox = false;

        private void comboBox1_SelectedIndexChanged(object sender, EventArgs e) {

            if (bInitComboBox) return;
            int retval = 0;
            // Acts only with exactly one row selected. On success the row shows the new state and
            // is deselected; either result is logged.
            if (listView_message.SelectedIndices.Count == 1) {
                BGAPI.BGAPI_MessageId MessageId = (BGAPI.BGAPI_MessageId)tAvailable.array[listView_message.SelectedIndices[0]];
                BGAPI.BGAPI_MessageState MessageState = (BGAPI.BGAPI_MessageState)tMessageState.array[comboBox1.SelectedIndex];
                retval = mCamera.setMessage(MessageId, MessageState);
                if (retval == (int)BGAPI.BGAPI_RetCode.SUCCESS) {
                    listView_message.Items[listView_message.SelectedIndices[0]].Text = comboBox1.Text;
                    listView_message.Items[listView_message.SelectedIndices[0]].Selected = false;

                    AppendToOutputString("setMessage with " + MessageId.ToString() + " to " + comboBox1.Text + " OK");
                }
                else {
                    AppendToOutputString("Error (" + retval.ToString() + ") setMessage with " + MessageId.ToString() + " to " + comboBox1.Text);
                }
            }
        }

        private void comboBox1_Leave(object sender, EventArgs e) {
            comboBox1.Visible = false;
        }

        private void comboBox1_MouseLeave(object sender, EventArgs e) {
            comboBox1.Visible = false;
        }

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: comboBox1 starts hidden, and the list allows only one row to be
        /// selected at a time.
        /// </summary>
        private void InitializeComponent() {
            this.listView_message = new System.Windows.Forms.ListView();
            this.textBox_output = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.comboBox1 = new System.Windows.Forms.ComboBox();
            this.SuspendLayout();
            // 
            // listView_message
            // 
            this.listView_message.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.listView_message.Cursor = System.Windows.Forms.Cursors.Default;
            this.listView_message.Location = new System.Drawing.Point(3, 3);
            this.listView_message.MultiSelect = false;
            this.listView_message.Name = "listView_message";
            this.listView_message.Size = new System.Drawing.Size(203, 206);
            this.listView_message.TabIndex = 0;
            this.listView_message.UseCompatibleStateImageBehavior = false;
            this.listView_message.View = System.Windows.Forms.View.Details;
            this.listView_message.ItemSelectionChanged += new System.Windows.Forms.ListViewItemSelectionChangedEventHandler(this.listView_message_ItemSelectionChanged);
            // 
            // textBox_output
            // 
            this.textBox_output.Location = new System.Drawing.Point(3, 229);
            this.textBox_output.Multiline = true;
            this.textBox_output.Name = "textBox_output";
            this.textBox_output.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.textBox_output.Size = new System.Drawing.Size(200, 67);
            this.textBox_output.TabIndex = 36;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2.Location = new System.Drawing.Point(0, 212);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(140, 13);
            this.label2.TabIndex = 35;
            this.label2.Text = "Outputs from IO Control";
            // 
            // comboBox1
            // 
            this.comboBox1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox1.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.comboBox1.FormattingEnabled = true;
            this.comboBox1.Location = new System.Drawing.Point(54, 105);
            this.comboBox1.Name = "comboBox1";
            this.comboBox1.Size = new System.Drawing.Size(121, 21);
            this.comboBox1.TabIndex = 37;
            this.comboBox1.Visible = false;
            this.comboBox1.Leave += new System.EventHandler(this.comboBox1_Leave);
            this.comboBox1.SelectedIndexChanged += new System.EventHandler(this.comboBox1_SelectedIndexChanged);
            this.comboBox1.MouseLeave += new System.EventHandler(this.comboBox1_MouseLeave);
            this.comboBox1.DropDownClosed += new System.EventHandler(this.comboBox1_DropDownClosed);
            // 
            // MessageControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.AliceBlue;
            this.Controls.Add(this.comboBox1);
            this.Controls.Add(this.textBox_output);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.listView_message);
            this.Name = "MessageControl";
            this.Size = new System.Drawing.Size(209, 299);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

    }
}
