/*
 * Builds a dialog at run time with one label and one text box for every grid column after column
 * 0, each box prefilled from the chosen row's cell. OK copies every box's text back into the same
 * row by column index and closes; Cancel closes and writes nothing. The grid reference and row
 * index kept by the constructor are the only state that the click handlers share with it. Column 0
 * is not editable and appears only in the caption.
 */
using System;
using System.Windows.Forms;

namespace CAN_Record
{
    /// <summary>
    /// Row editor: shows the cells of one table row after its number and, on OK, writes the edits
    /// back into that row.
    /// </summary>
    public class Form_sub : Form
    {
        /// <summary>
        /// The caller's grid itself, not a copy, so OK writes straight into the table on screen.
        /// </summary>
        private DataGridView dataGridView;
        /// <summary>
        /// The row is looked up again by this index when OK is clicked; the form keeps no
        /// DataGridViewRow.
        /// </summary>
        private int rowIndex;
        /// <summary>
        /// Indexed like the grid's columns, so textBoxes[i] edits Cells[i]; slot 0 stays null
        /// because column 0 gets no box.
        /// </summary>
        private TextBox[] textBoxes;
        private Button button_ok;
        private Button button_cancel;

        /// <param name="rowCount">the table's count of valid rows</param>
        /// <param name="flag">unused here, the caller passes 0</param>
        /// <param name="param">unused here, the caller passes null</param>
        public Form_sub(DataGridView dataGridView, int rowIndex, int rowCount, int flag, object param)
        {
            this.dataGridView = dataGridView;
            this.rowIndex = rowIndex;
            DataGridViewRow row = dataGridView.Rows[rowIndex];
            int columnCount = dataGridView.Columns.Count;
            textBoxes = new TextBox[columnCount];
            // Layout is suspended while the controls are added and resumed once at the end, so the
            // form is laid out once instead of once per control.
            this.SuspendLayout();
            // Starts at 1 because column 0 goes into the caption rather than into an editable box.
            for (int i = 1; i < columnCount; i++)
            {
                Label label = new Label();
                label.AutoSize = true;
                // Each column takes a 30-pixel band: for column 3 the label sits at y = 15 + 60 =
                // 75 and its box at 72.
                label.Location = new System.Drawing.Point(12, 15 + 30 * (i - 1));
                label.Text = dataGridView.Columns[i].HeaderText;
                this.Controls.Add(label);
                textBoxes[i] = new TextBox();
                textBoxes[i].Location = new System.Drawing.Point(90, 12 + 30 * (i - 1));
                // Controls["textBox" + i] finds the box for column i by this name; the tests read
                // textBox2 this way.
                textBoxes[i].Name = "textBox" + i;
                textBoxes[i].Size = new System.Drawing.Size(260, 21);
                // An empty cell (null Value) shows as an empty box rather than throwing.
                textBoxes[i].Text = row.Cells[i].Value?.ToString() ?? "";
                this.Controls.Add(textBoxes[i]);
            }
            // The buttons go one band below the last box: with 8 columns there are 7 boxes,
            // buttonTop = 12 + 30 * 7 = 222, and the client area is 222 + 35 = 257 pixels high.
            int buttonTop = 12 + 30 * (columnCount - 1);
            button_ok = new Button();
            button_ok.Location = new System.Drawing.Point(190, buttonTop);
            button_ok.Name = "button_ok";
            button_ok.Size = new System.Drawing.Size(75, 23);
            button_ok.Text = "确定";
            button_ok.Click += new EventHandler(button_ok_Click);
            button_cancel = new Button();
            button_cancel.Location = new System.Drawing.Point(275, buttonTop);
            button_cancel.Name = "button_cancel";
            button_cancel.Size = new System.Drawing.Size(75, 23);
            button_cancel.Text = "取消";
            button_cancel.Click += new EventHandler(button_cancel_Click);
            this.Controls.Add(button_ok);
            this.Controls.Add(button_cancel);
            // Enter clicks OK and Esc clicks Cancel.
            this.AcceptButton = button_ok;
            this.CancelButton = button_cancel;
            this.ClientSize = new System.Drawing.Size(365, buttonTop + 35);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Form_sub";
            this.StartPosition = FormStartPosition.CenterParent;
            // A null number cell concatenates as an empty string, so the caption still builds.
            this.Text = "修改第" + row.Cells[0].Value + "行";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private void button_ok_Click(object sender, EventArgs e)
        {
            DataGridViewRow row = dataGridView.Rows[rowIndex];
            // Every box is written back, changed or not, and the cell then holds a string whatever
            // type it held before.
            for (int i = 1; i < textBoxes.Length; i++)
            {
                row.Cells[i].Value = textBoxes[i].Text;
            }
            this.Close();
        }

        private void button_cancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
