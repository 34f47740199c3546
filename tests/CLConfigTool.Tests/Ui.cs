using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using BGAPI;
using bgapiViewer;
using Xunit;

// The forms share one display and the simulated cameras keep their state: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CLConfigTool.Tests
{
    /// <summary>
    /// Drives the program as a user does: its handlers are called by name, modal dialogs are answered.
    /// </summary>
    internal static class Ui
    {
        const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;

        internal static T Get<T>(object o, string field)
        {
            for (Type t = o.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(field, Any);
                if (f != null) return (T)f.GetValue(o);
            }
            throw new MissingFieldException(o.GetType().Name, field);
        }

        internal static object Call(object o, string method, params object[] args)
        {
            return o.GetType().GetMethod(method, Any).Invoke(o, args);
        }

        /// <summary>A click on a control's handler, as the user's click raises it.</summary>
        internal static void Click(object o, string handler)
        {
            Call(o, handler, o, EventArgs.Empty);
        }

        /// <summary>Runs the action and answers each modal dialog it opens with answer (close when null).
        /// Returns the dialogs' texts: a message box's message, another dialog's title.</summary>
        internal static List<string> Answering(Action action, Action<Form> answer = null)
        {
            List<string> seen = new List<string>();
            Timer timer = new Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Modal && f.Visible).ToArray())
                {
                    FieldInfo text = f.GetType().GetField("msgbox_text", Any);
                    seen.Add(text != null ? (string)text.GetValue(f) : f.Text);
                    if (answer != null && text == null) answer(f);
                    else f.DialogResult = DialogResult.Cancel;
                }
            };
            timer.Start();
            try { action(); }
            finally { timer.Dispose(); }
            return seen;
        }

        internal static Button Button(Control dialog, string text)
        {
            return dialog.Controls.OfType<Button>().First(b => b.Text == text);
        }
    }

    /// <summary>The main window as Form1.Main starts it, released again as Exit does.</summary>
    internal sealed class Program : IDisposable
    {
        internal readonly Form1 Main = new Form1();

        internal CameraTreeNode Node(int index)
        {
            return (CameraTreeNode)Main.treeView1.Nodes[index];
        }

        /// <summary>How often the line stands in the main window's status box.</summary>
        internal int StatusLineCount(string line)
        {
            return Main.StatusBox.Text.Split('\n').Count(l => l == line);
        }

        /// <summary>Double-clicks the camera's tree node: opens the camera and its window, or closes them.</summary>
        internal void DoubleClick(int index)
        {
            Ui.Call(Main, "treeView1_NodeMouseDoubleClick", Main.treeView1,
                new TreeNodeMouseClickEventArgs(Node(index), MouseButtons.Left, 2, 0, 0));
        }

        /// <summary>Opens the camera with its factory settings and returns its window.</summary>
        internal CameraForm Open(int index)
        {
            DoubleClick(index);
            Node(index).myCamera.doFactorySettings();
            return Node(index).camForm;
        }

        /// <summary>A feature of the simulated camera, for a test to put it in a state a camera may have.</summary>
        internal static Setting Feature(int index, string key)
        {
            return EntryPoint.Bus[index][key];
        }

        public void Dispose()
        {
            Ui.Call(Main, "DeInitialize");
            Main.Dispose();
            foreach (SimulatedCamera camera in EntryPoint.Bus) camera.LoadDefaults();
        }
    }
}
