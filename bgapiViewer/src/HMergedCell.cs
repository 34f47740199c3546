using System.Drawing;
using System.Windows.Forms;

namespace bgapiViewer
{
    /// <summary>
    /// A grid cell that shows one header across the columns LeftColumn..RightColumn of its row.
    /// Each cell of that range paints the whole header clipped to its own bounds, so together
    /// they look like one cell. The header text is the cell's Value.
    /// </summary>
    public class HMergedCell : DataGridViewTextBoxCell
    {
        /// <summary>
        /// Index of the first column the header spans.
        /// </summary>
        public int LeftColumn { get; set; }

        /// <summary>
        /// Index of the last column the header spans.
        /// </summary>
        public int RightColumn { get; set; }

        /// <summary>
        /// The header text. It is kept in Value, which is what the grid's readers look at.
        /// </summary>
        public string Text
        {
            get { return this.Value as string; }
            set { this.Value = value; }
        }

        protected override void Paint(Graphics graphics, Rectangle clipBounds, Rectangle cellBounds, int rowIndex,
            DataGridViewElementStates cellState, object value, object formattedValue, string errorText,
            DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle, DataGridViewPaintParts paintParts)
        {
            if (this.DataGridView == null || this.ColumnIndex < this.LeftColumn || this.ColumnIndex > this.RightColumn)
            {
                base.Paint(graphics, clipBounds, cellBounds, rowIndex, cellState, value, formattedValue, errorText,
                    cellStyle, advancedBorderStyle, paintParts);
                return;
            }

            // The merged area: this cell's bounds widened by the visible columns left and right of it.
            Rectangle merged = cellBounds;
            for (int i = this.LeftColumn; i <= this.RightColumn; i++)
            {
                DataGridViewColumn column = this.DataGridView.Columns[i];
                if (!column.Visible || i == this.ColumnIndex)
                    continue;
                if (i < this.ColumnIndex)
                    merged.X -= column.Width;
                merged.Width += column.Width;
            }

            Region oldClip = graphics.Clip;
            graphics.SetClip(cellBounds, System.Drawing.Drawing2D.CombineMode.Intersect);
            using (Brush back = new SolidBrush(cellStyle.BackColor))
                graphics.FillRectangle(back, merged);
            using (Brush fore = new SolidBrush(cellStyle.ForeColor))
            using (StringFormat format = new StringFormat())
            {
                format.Alignment = StringAlignment.Center;
                format.LineAlignment = StringAlignment.Center;
                format.Trimming = StringTrimming.EllipsisCharacter;
                graphics.DrawString(this.Text, cellStyle.Font, fore, merged, format);
            }
            using (Pen grid = new Pen(this.DataGridView.GridColor))
            {
                graphics.DrawLine(grid, merged.Left, merged.Bottom - 1, merged.Right - 1, merged.Bottom - 1);
                graphics.DrawLine(grid, merged.Right - 1, merged.Top, merged.Right - 1, merged.Bottom - 1);
            }
            graphics.Clip = oldClip;
            oldClip.Dispose();
        }
    }
}
