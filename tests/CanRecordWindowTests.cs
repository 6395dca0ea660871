/*
 * Opens a CAN_Record window before each test and closes it afterwards. xUnit builds a new instance
 * of the class for every test, so each test gets a fresh window. The tests reach the window's
 * private controls by their field names through Ui.Field. They check the window's state before
 * connecting, the row editing done through Form_sub, clearing, and which tables and group boxes
 * are visible.
 */
using System;
using System.IO.Ports;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace IxsaNor.Tests
{
    public class CanRecordWindowTests : IDisposable
    {
        /// <summary>
        /// A new window for each test, since xUnit creates the class anew per test.
        /// </summary>
        readonly CAN_Record form = new CAN_Record();

        public CanRecordWindowTests()
        {
            form.Show();
            // Tests wait until the window is visible before they touch its controls.
            Ui.WaitFor(() => form.Visible);
        }

        public void Dispose()
        {
            form.Close();
        }

        T Get<T>(string name)
        {
            return Ui.Field<T>(form, name);
        }

        [Fact]
        public void OpensWithThePortListAndTheRequestButtonsDisabled()
        {
            ToolStripComboBox ports = Get<ToolStripComboBox>("toolStripComboBox_com");
            // The port list must hold the system's serial port names in the same order.
            Assert.Equal(SerialPort.GetPortNames(), ports.Items.Cast<string>().ToArray());
            // Only the connect button (1) is usable before a connection; request buttons 2 to 8
            // start disabled.
            Assert.True(Get<ToolStripButton>("toolStripButton1").Enabled);
            for (int i = 2; i <= 8; i++)
                Assert.False(Get<ToolStripButton>("toolStripButton" + i).Enabled);
            // The tables have a fixed height: 8 filter rows and 32 timing rows.
            Assert.Equal(8, Get<DataGridView>("dataGridView_can0_filter").Rows.Count);
            Assert.Equal(32, Get<DataGridView>("dataGridView_timing").Rows.Count);
        }

        [Fact]
        public void UpdateEditsTheChosenRowThroughFormSub()
        {
            DataGridView timing = Get<DataGridView>("dataGridView_timing");
            Ui.FillRow(timing, 0, "1", "CAN0", "100", "标准帧", "数据帧", "10", "1", "11 22");
            Ui.FillRow(timing, 1, "2", "CAN1", "200", "扩展帧", "远程帧", "20", "2", "33");
            // The current cell chooses the row that Update edits, here row 1.
            timing.CurrentCell = timing.Rows[1].Cells[1];

            Get<Button>("button_timing_update").PerformClick();
            global::CAN_Record.Form_sub editor = Ui.OpenForm<global::CAN_Record.Form_sub>();
            Assert.NotNull(editor);
            // textBox2 edits column 2, so it shows row 1's "200", not row 0's "100".
            Assert.Equal("200", editor.Controls["textBox2"].Text);
            editor.Controls["textBox2"].Text = "7FF";
            editor.Controls["textBox7"].Text = "AA BB CC";
            ((Button)editor.Controls["button_ok"]).PerformClick();

            // Only row 1 changes. Column 1 is written back with its unchanged text, and row 0
            // keeps its value.
            Assert.Equal("7FF", timing.Rows[1].Cells[2].Value);
            Assert.Equal("AA BB CC", timing.Rows[1].Cells[7].Value);
            Assert.Equal("CAN1", timing.Rows[1].Cells[1].Value);
            Assert.Equal("100", timing.Rows[0].Cells[2].Value);
            // OK closes the editor, so no Form_sub stays open.
            Assert.True(Ui.WaitFor(() => Ui.OpenForm<global::CAN_Record.Form_sub>() == null));
        }

        [Fact]
        public void UpdateIgnoresARowWithoutNumber()
        {
            DataGridView trigger = Get<DataGridView>("dataGridView_trigger");
            // Row 3 was never filled and has no number in column 0, so Update must open no editor.
            trigger.CurrentCell = trigger.Rows[3].Cells[1];
            Get<Button>("button_trigger_update").PerformClick();
            Assert.Null(Ui.OpenForm<global::CAN_Record.Form_sub>());
        }

        [Fact]
        public void ClearEmptiesTheValidRowsAndKeepsTheHeight()
        {
            DataGridView dataCheck = Get<DataGridView>("dataGridView_dataCheck");
            Ui.FillRow(dataCheck, 0, "1", "CAN0", "标准帧", "100", "200", "AABB", "FFFF");
            Ui.FillRow(dataCheck, 1, "2", "CAN1", "扩展帧", "300", "400", "CC", "FF");
            // Row 5 gets a channel but no number, so it does not count as a valid row.
            Ui.FillRow(dataCheck, 5, null, "CAN0");

            Get<Button>("button_dataCheck_clear").PerformClick();

            // Only the two numbered rows must end up empty. The table stays at 32 rows, and a CAN0
            // channel is expected at index 3 afterwards.
            Assert.Equal(32, dataCheck.Rows.Count);
            Assert.All(dataCheck.Rows.Cast<DataGridViewRow>().Take(2), row => Assert.All(row.Cells.Cast<DataGridViewCell>(), cell => Assert.Null(cell.Value)));
            Assert.Equal("CAN0", dataCheck.Rows[3].Cells[1].Value);
        }

        [Fact]
        public void FilterButtonsActOnTheTableThatComboBox1Picks()
        {
            DataGridView can0 = Get<DataGridView>("dataGridView_can0_filter");
            DataGridView can1 = Get<DataGridView>("dataGridView_can1_filter");
            Ui.FillRow(can0, 0, "1", "100", "7FF", "标准帧");
            Ui.FillRow(can1, 0, "1", "200", "7FF", "扩展帧");

            // Index 1 shows the CAN1 filter table and hides CAN0, and the clear button acts only
            // on the table that is shown.
            Get<ComboBox>("comboBox1").SelectedIndex = 1;
            Assert.True(can1.Visible);
            Assert.False(can0.Visible);
            Get<Button>("button_filter_clear").PerformClick();

            Assert.Null(can1.Rows[0].Cells[0].Value);
            Assert.Equal("1", can0.Rows[0].Cells[0].Value);
            Assert.Equal(8, can1.Rows.Count);
        }

        [Fact]
        public void EachTriggerRadioShowsItsOwnGroupBox()
        {
            // Checking radio i must show groupBox_trigger_i alone among the four; groupBox11 shows
            // only with radio 3.
            for (int i = 1; i <= 4; i++)
            {
                Get<RadioButton>("radioButton_trigger_" + i).Checked = true;
                for (int j = 1; j <= 4; j++)
                    Assert.Equal(i == j, Get<GroupBox>("groupBox_trigger_" + j).Visible);
                Assert.Equal(i == 3, Get<GroupBox>("groupBox11").Visible);
            }
        }
    }
}
