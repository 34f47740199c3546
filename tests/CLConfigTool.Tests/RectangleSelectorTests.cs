using System.Drawing;
using System.Windows.Forms;
using bgapiViewer;
using Xunit;

namespace CLConfigTool.Tests
{
    /// <summary>
    /// The rectangle selector: a selection on an image, set by its caller, typed into its edge boxes or
    /// dragged on the image.
    /// </summary>
    public class RectangleSelectorTests
    {
        [Fact]
        public void Selection_IsTheRectangleFromLeftTopToRightBottom_AndAnEmptyImageSizeIsIgnored()
        {
            using (RectangleSelector sel = new RectangleSelector())
            {
                sel.Init(new Point(100, 50), new Point(612, 434));
                Assert.Equal(new Rectangle(100, 50, 512, 384), sel.TargetRectangle);

                sel.Init(Size.Empty);
                Ui.Call(sel, "textBox_left_KeyDown", Ui.Get<TextBox>(sel, "textBox_left"), new KeyEventArgs(Keys.Return));
                Assert.Equal(new Rectangle(100, 50, 512, 384), sel.TargetRectangle);
            }
        }

        [Fact]
        public void Image_IsCentred_AndAClickInTheBoxKeepsTheSelectionOnAnotherImage()
        {
            using (RectangleSelector sel = new RectangleSelector())
            {
                Panel outer = Ui.Get<Panel>(sel, "outerpanel"), panel = Ui.Get<Panel>(sel, "panel1");
                outer.Size = new Size(150, 147); // as designed, whatever the font's scaling
                sel.BackgroundBitmap = new Bitmap(280, 206);
                sel.Init(new Point(0, 0), new Point(140, 103));
                sel.UpdateRectangleSelector();
                Assert.Equal(outer.Height / 2 - panel.Height / 2, panel.Top);

                // Twice the size, the same shape: the image is drawn at the same size as before.
                sel.BackgroundBitmap = new Bitmap(560, 412);
                sel.UpdateRectangleSelector();
                MouseEventArgs click = new MouseEventArgs(MouseButtons.Left, 1, 20, 15, 0);
                Ui.Call(sel, "panel1_MouseDown", panel, click);
                Ui.Call(sel, "panel1_MouseUp", panel, click);
                Assert.Equal(new Rectangle(0, 0, 140, 103), sel.TargetRectangle);
            }
        }
    }
}
