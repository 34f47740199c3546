using System.Windows.Forms;

namespace bgapiViewer
{
    /// <summary>
    /// The combo box of the feature editors. Once its items are filled, AdjustDropDownWidth makes
    /// the drop-down list wide enough to show the longest entry.
    /// </summary>
    public class ToolTipCombo : ComboBox
    {
        /// <summary>
        /// Sets DropDownWidth to the widest item's text, measured with the combo's font, plus the
        /// scrollbar width when the list scrolls. It never gets narrower than the combo itself.
        /// </summary>
        public void AdjustDropDownWidth()
        {
            int scrollBarWidth = (this.Items.Count > this.MaxDropDownItems) ? SystemInformation.VerticalScrollBarWidth : 0;
            int width = this.Width;

            foreach (object item in this.Items)
            {
                int itemWidth = TextRenderer.MeasureText(this.GetItemText(item), this.Font).Width + scrollBarWidth;
                if (itemWidth > width)
                    width = itemWidth;
            }

            this.DropDownWidth = width;
        }
    }
}
