/*
 * Provides a WinForms panel for choosing a camera user set, loading it into the camera or storing
 * the current settings into it, and choosing which user set the camera uses as its default. The
 * constructor asks the camera once for the user set list and once for the default user set list.
 * It fills two combo boxes with ViewerUserset wrappers and disables controls according to the
 * availability and lock flags it gets back. The buttons and the default combo then pass the
 * wrapped enum value straight to the camera. The first combo's index is mirrored into the parent
 * form's LastUserSet, and the constructor reads it back on a later build.
 */
#region using directives

using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using BGAPI;

#endregion

namespace bgapiViewer.Extended_API_controls
{
    // Represents a control featuring a configuration of the user sets of the camera.

    public class UserSetControl : Extended_API_controls.PropStateControl
    {
        IContainer components;

        /// <summary>
        /// Wraps a BGAPI_UserSet so a combo box shows a shortened name while the handlers can still
        /// cast SelectedItem back to the enum value.
        /// </summary>
        public class ViewerUserset
        {
            public BGAPI_UserSet Userset;

            public ViewerUserset(BGAPI_UserSet userSet)
            {
                Userset = userSet;
            }

            /// <summary>
            /// Strips the prefix only when the enum name starts with it, so
            /// BGAPI_USERSET_FACTORYSETTINGS is shown as USERSET_FACTORYSETTINGS; names without the
            /// prefix are returned unchanged.
            /// </summary>
            public override string ToString()
            {
                string startString = "BGAPI_";
                string output = Userset.ToString();
                if (output.IndexOf(startString, 0) == 0)
                {
                    output = output.Substring(startString.Length);
                }
                return output;
            }
        }

        /// <summary>
        /// Flags and user set list filled by getUserSet in the constructor, and filled again each
        /// time Load is clicked.
        /// </summary>
        BGAPI_FeatureState state;
        BGAPIX_TypeArrayINT tUserSet;

        /// <summary>
        /// Flags and list filled by getUserSetDefault; the list's current value marks the user set
        /// the camera now uses as default.
        /// </summary>
        BGAPI_FeatureState statedefault;
        BGAPIX_TypeListINT tDefaultUserSet;

        /// <summary>
        /// True only while the constructor fills comboBox_default, so setting SelectedIndex there
        /// does not call setUserSetAsDefault.
        /// </summary>
        bool bInitDefault;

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
            this.comboBox_userset = new bgapiViewer.ToolTipCombo();
            this.label1 = new System.Windows.Forms.Label();
            this.button_load = new System.Windows.Forms.Button();
            this.button_store = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.comboBox_default = new bgapiViewer.ToolTipCombo();
            this.SuspendLayout();
            // 
            // comboBox_userset
            // 
            this.comboBox_userset.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox_userset.FormattingEnabled = true;
            this.comboBox_userset.Location = new System.Drawing.Point(0, 17);
            this.comboBox_userset.Name = "comboBox_userset";
            this.comboBox_userset.Size = new System.Drawing.Size(179, 21);
            this.comboBox_userset.TabIndex = 0;
            this.comboBox_userset.SelectedIndexChanged += new System.EventHandler(this.comboBox_userset_SelectedIndexChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(0, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(92, 13);
            this.label1.TabIndex = 1;
            this.label1.Text = "Select user set";
            // 
            // button_load
            // 
            this.button_load.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.button_load.Location = new System.Drawing.Point(0, 44);
            this.button_load.Name = "button_load";
            this.button_load.Size = new System.Drawing.Size(85, 23);
            this.button_load.TabIndex = 2;
            this.button_load.Text = "Load";
            this.button_load.UseVisualStyleBackColor = true;
            this.button_load.Click += new System.EventHandler(this.button_load_Click);
            // 
            // button_store
            // 
            this.button_store.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.button_store.Location = new System.Drawing.Point(94, 44);
            this.button_store.Name = "button_store";
            this.button_store.Size = new System.Drawing.Size(85, 23);
            this.button_store.TabIndex = 3;
            this.button_store.Text = "Store";
            this.button_store.UseVisualStyleBackColor = true;
            this.button_store.Click += new System.EventHandler(this.button_store_Click);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2.Location = new System.Drawing.Point(0, 77);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(135, 13);
            this.label2.TabIndex = 4;
            this.label2.Text = "Select default user set";
            // 
            // comboBox_default
            // 
            this.comboBox_default.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox_default.FormattingEnabled = true;
            this.comboBox_default.Location = new System.Drawing.Point(0, 94);
            this.comboBox_default.Name = "comboBox_default";
            this.comboBox_default.Size = new System.Drawing.Size(179, 21);
            this.comboBox_default.TabIndex = 5;
            this.comboBox_default.SelectedIndexChanged += new System.EventHandler(this.comboBox_default_SelectedIndexChanged);
            // 
            // UserSetControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.AliceBlue;
            this.Controls.Add(this.comboBox_default);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.button_store);
            this.Controls.Add(this.button_load);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.comboBox_userset);
            this.Name = "UserSetControl";
            this.Size = new System.Drawing.Size(179, 117);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        ToolTipCombo comboBox_userset;
        System.Windows.Forms.Label label1;
        System.Windows.Forms.Button button_load;
        System.Windows.Forms.Button button_store;
        System.Windows.Forms.Label label2;
        ToolTipCombo comboBox_default;

        CameraForm mCameraForm;
        BGAPI.Camera mCamera;

        #region ctor

        /// <summary>
        /// Constructor of the class.
        /// </summary>
        /// <param name="camera">The camera object the control applies to.</param>
        /// <param name="camform">Parent window that shows the control.</param>
        public UserSetControl(Camera camera, CameraForm camform)
        {
            //
            // Required for Windows Form Designer support
            //

            components = null;

            state = new BGAPI_FeatureState();
            tUserSet = new BGAPIX_TypeArrayINT();

            statedefault = new BGAPI_FeatureState();
            tDefaultUserSet = new BGAPIX_TypeListINT();

            bInitDefault = false;

            InitializeComponent();

            mCamera = camera;
            mCameraForm = camform;

            // The return code is not checked here; the bIsAvail and bIsLock flags decide what is
            // enabled.
            mCamera.getUserSet(ref state, ref tUserSet);

            if (state.bIsAvail)
            {
                for (int i = 0; i < tUserSet.length; i++)
                {
                    ViewerUserset item = new ViewerUserset((BGAPI_UserSet)tUserSet.array[i]);
                    comboBox_userset.Items.Add(item);
                }

                if (comboBox_userset.Items.Count > 0) comboBox_userset.AdjustDropDownWidth();

                // A value of -1 means no user set was picked before. Any other value is used as an
                // index into the list just filled, and setting it raises
                // comboBox_userset_SelectedIndexChanged, which writes the same index back.
                if (mCameraForm.LastUserSet == -1)
                    comboBox_userset.Text = "Select a user set";
                else
                    comboBox_userset.SelectedIndex = mCameraForm.LastUserSet;
            }
            else
            {
                button_load.Enabled = false;
                comboBox_userset.Enabled = false;
                button_store.Enabled = false;
            }

            // A lock disables only Load, so Store stays usable unless the feature is unavailable.
            if (state.bIsLock)
            {
                button_load.Enabled = false;
            }


            mCamera.getUserSetDefault(ref statedefault, ref tDefaultUserSet);
            if (statedefault.bIsAvail)
            {
                bInitDefault = true;
                for (int i = 0; i < tDefaultUserSet.length; i++)
                {
                    ViewerUserset item = new ViewerUserset((BGAPI_UserSet)tDefaultUserSet.array[i]);
                    comboBox_default.Items.Add(item);
                    // Each entry is compared with the current default, and the match is
                    // preselected while bInitDefault keeps the handler from sending it back to the
                    // camera.
                    if (tDefaultUserSet.current == tDefaultUserSet.array[i])
                        comboBox_default.SelectedIndex = i;
                }
                comboBox_default.AdjustDropDownWidth();
                bInitDefault = false;
            }

            // The default combo is disabled when the feature is unavailable or locked, even though
            // it may already have been filled.
            if (!statedefault.bIsAvail || statedefault.bIsLock)
            {
                comboBox_default.Enabled = false;
            }
        }

        #endregion

        private void button_load_Click(object sender, EventArgs e)
        {
            if (comboBox_userset.SelectedItem == null)
            {
                MessageBox.Show("Please select a user set.", "BGAPI Viewer Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            else
            {
                // Reads the user set state again before switching. A failure is only reported, and
                // setUserSet is still attempted afterwards.
                int ret = mCamera.getUserSet(ref state, ref tUserSet);

                if (ret != (int)BGAPI_RetCode.SUCCESS)
                {
                    MessageBox.Show("getUserSet failed with error code " + ret.ToString(), "BGAPI Viewer Error Extended API", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }

                BGAPI.BGAPI_UserSet userSet;

                userSet = ((ViewerUserset)comboBox_userset.SelectedItem).Userset;

                ret = mCamera.setUserSet(userSet);

                // The code treats return value -58 as a locked user set and shows a specific
                // message; every other non-success code is shown as a number.
                if (ret == -58)
                {
                    MessageBox.Show("The selected user set is locked.", "BGAPI Viewer Error Extended API", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                else if (ret != (int)BGAPI_RetCode.SUCCESS)
                {
                    MessageBox.Show("setUserSet failed with error code " + ret.ToString(), "BGAPI Viewer Error Extended API", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        private void button_store_Click(object sender, EventArgs e)
        {
            if (comboBox_userset.SelectedItem == null)
            {
                MessageBox.Show("Please select a user set.", "BGAPI Viewer Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            else
            {
                BGAPI_UserSet userSet;

                userSet = ((ViewerUserset)comboBox_userset.SelectedItem).Userset;

                // The wait cursor is shown only while doUserSetStore runs, and the earlier cursor
                // is put back once the call returns, whatever its result.
                Cursor cur = Cursor.Current;
                Cursor.Current = Cursors.WaitCursor;
                int ret = mCamera.doUserSetStore(userSet);
                Cursor.Current = cur;

                if (ret != (int)BGAPI_RetCode.SUCCESS)
                {
                    // Factory settings get their own message because the code treats that set as
                    // read only.
                    if (userSet == BGAPI_UserSet.BGAPI_USERSET_FACTORYSETTINGS)
                        MessageBox.Show("The user set BGAPI_USERSET_FACTORYSETTINGS is read only and can not be overwritten. doUserSetStore failed with error code " + ret.ToString(), "BGAPI Viewer Error Extended API", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    else
                        MessageBox.Show("doUserSetStore failed with error code " + ret.ToString(), "BGAPI Viewer Error Extended API", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        private void comboBox_default_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Selections made while the constructor fills the list are ignored; only selections
            // made afterwards change the camera's default.
            if (bInitDefault) return;

            BGAPI_UserSet userSet = ((ViewerUserset)comboBox_default.SelectedItem).Userset;

            Cursor.Current = Cursors.WaitCursor;
            int ret = mCamera.setUserSetAsDefault(userSet);

            if (ret != (int)BGAPI_RetCode.SUCCESS)
            {
                MessageBox.Show("setUserSetAsDefault failed with error code " + ret.ToString(), "BGAPI Viewer Error Extended API", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void comboBox_userset_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Saved on the parent form so that a later UserSetControl built with the same
            // CameraForm preselects this index.
            mCameraForm.LastUserSet = comboBox_userset.SelectedIndex;
        }

    }
}
