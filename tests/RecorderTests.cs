/*
 * Drives a CAN_Record window against programs on the far end of serial lines. The class fixture
 * RecorderStub serves /dev/ttyUSB9 for every test in the class. Some tests instead start a
 * scripted peer on /dev/ttyUSB8 or ttyUSB7 that answers the first request with set bytes. Each
 * test opens its own window, and Dispose disconnects it, waits for the disconnected state, closes
 * it, kills any peer and clears the static com_send_flag. CAN_Record.cfg and CAN_Record.time are
 * static, so tests set the fields they check before relying on them.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Xunit;

namespace IxsaNor.Tests
{
    public class RecorderTests : IClassFixture<RecorderStub>, IDisposable
    {
        /// <summary>
        /// An 8-byte frame with 08 as its third byte; the time frame below is 12 bytes long and
        /// carries 0x0C there. It is the same frame shape as the 0x06 reply, with 01 in the command
        /// position.
        /// </summary>
        const string ConnectReply = "fffe08000100feff";
        CAN_Record form;
        Process peer;

        /// <summary>
        /// Opened only when needed, so a test can start a peer before the window exists.
        /// </summary>
        void Open()
        {
            form = new CAN_Record();
            form.Show();
            Ui.WaitFor(() => form.Visible);
        }

        T Get<T>(string name)
        {
            return Ui.Field<T>(form, name);
        }

        ToolStripButton Button(int i)
        {
            return Get<ToolStripButton>("toolStripButton" + i);
        }

        void ClickConnect(string port)
        {
            ToolStripComboBox ports = Get<ToolStripComboBox>("toolStripComboBox_com");
            // The port is chosen by its name in the list.
            ports.SelectedIndex = ports.Items.IndexOf(port);
            Button(1).PerformClick();
        }

        /// <summary>
        /// Defaults to the stub's port and opens the window if the test has not opened it yet.
        /// </summary>
        void Connect(string port = RecorderStub.Port)
        {
            if (form == null)
                Open();
            ClickConnect(port);
            // A connection counts as made once the button reads "已连接" and all request buttons are
            // enabled.
            Assert.True(Ui.WaitFor(() => Button(1).Text == "已连接" && RequestsEnabled()), "not connected");
        }

        /// <summary>Connects to a scripted device that answers the connect request alone.</summary>
        void ConnectToScripted()
        {
            peer = Peer.Scripted("/dev/ttyUSB8", ConnectReply);
            Connect("/dev/ttyUSB8");
        }

        /// <summary>The read thread needs this thread no more once it enabled every request button.</summary>
        bool RequestsEnabled()
        {
            // Range(2, 7) covers buttons 2 to 8.
            return Enumerable.Range(2, 7).All(i => Button(i).Enabled);
        }

        /// <summary>Stop has ended once it set the text and disabled every request button.</summary>
        bool Disconnected()
        {
            return Button(1).Text == "连接设备" && Enumerable.Range(2, 7).All(i => !Button(i).Enabled);
        }

        public void Dispose()
        {
            // While connected, button 1 disconnects.
            if (Button(1).Text == "已连接")
                Button(1).PerformClick();
            Ui.WaitFor(Disconnected);
            form.Close();
            peer?.Kill();
            // The flag is static, so a test left mid-send would otherwise carry it into the next
            // test.
            CAN_Record.com_send_flag = 0;
        }

        [Fact]
        public void ConnectsThenDisconnects()
        {
            Connect();
            Button(1).PerformClick();
            Assert.True(Ui.WaitFor(Disconnected));
        }

        [Fact]
        public void ConnectFailsAfterItsTriesWhenNothingAnswers()
        {
            // An empty reply means the peer never answers, so every connect try fails.
            peer = Peer.Scripted("/dev/ttyUSB8", "");
            Open();
            ClickConnect("/dev/ttyUSB8");
            // The request buttons become enabled before the failure box appears, then return to
            // disabled.
            Assert.True(Ui.WaitFor(RequestsEnabled));
            Assert.Equal("连接设备失败，请稍后重试！！！", Peer.AnswerMessageBox());
            Assert.True(Ui.WaitFor(Disconnected));
        }

        [Fact]
        public void ConnectWorksAgainAfterThePortVanished()
        {
            peer = Peer.Scripted("/dev/ttyUSB7", ConnectReply);
            Open();
            // The device path is removed before connecting. The failed open must leave the window
            // disconnected, and a new peer on the same path must then connect.
            File.Delete("/dev/ttyUSB7");
            ClickConnect("/dev/ttyUSB7");
            // A condition that is never true, used just to wait one second.
            Ui.WaitFor(() => false, 1000);
            Assert.True(Disconnected());

            peer.Kill();
            peer = Peer.Scripted("/dev/ttyUSB7", ConnectReply);
            Connect("/dev/ttyUSB7");
        }

        [Fact]
        public void LosingTheLineWhileConnectedEndsTheSession()
        {
            ConnectToScripted();
            // Killing the peer drops the line, and the window has to return to the disconnected
            // state by itself.
            peer.Kill();
            peer.WaitForExit();
            peer = null;
            Assert.True(Ui.WaitFor(Disconnected));
        }

        [Fact]
        public void ReadParametersLoadsTheDeviceImage()
        {
            Connect();
            // Clearing the name means only a successful load can bring it back.
            CAN_Record.cfg.dev.name = new byte[32];
            Button(2).PerformClick();
            Assert.Equal("参数加载完成", Peer.AnswerMessageBox());
            Assert.Equal("CAN-RECORDER-STUB", Encoding.ASCII.GetString(CAN_Record.cfg.dev.name).TrimEnd('\0'));
        }

        [Fact]
        public void WriteParametersLeavesTheScreenInTheDevice()
        {
            Connect();
            Button(2).PerformClick();
            Peer.AnswerMessageBox();
            // Screen values are written with button 3, the baud in memory is spoiled, and button 2
            // reads the image back; the checks prove that the stub kept what was written.
            Get<CheckBox>("checkBox_can0_enable").Checked = true;
            Get<TextBox>("textBox_can0_bps").Text = "500000";
            Get<ComboBox>("comboBox_reco_type").SelectedIndex = 1;
            Ui.FillRow(Get<DataGridView>("dataGridView_can1_filter"), 0, "1", "123", "7FF", "扩展帧");
            Ui.FillRow(Get<DataGridView>("dataGridView_timing"), 0, "1", "CAN1", "18FF50E5", "扩展帧", "数据帧", "100", "5", "01 02 03 04");

            Button(3).PerformClick();
            Assert.Equal("参数下载完成", Peer.AnswerMessageBox());
            CAN_Record.cfg.can[0].baud = 0;
            Button(2).PerformClick();
            Assert.Equal("参数加载完成", Peer.AnswerMessageBox());

            CAN_Record.config_params_t cfg = CAN_Record.cfg;
            Assert.Equal("CAN-RECORDER-STUB", Encoding.ASCII.GetString(cfg.dev.name).TrimEnd('\0'));
            Assert.Equal(1, cfg.can[0].enable);
            Assert.Equal(500000u, cfg.can[0].baud);
            Assert.Equal(1, cfg.record.type);
            // One filled filter row enables only the first of the eight filter slots.
            Assert.Equal(new byte[] { 1, 0, 0, 0, 0, 0, 0, 0 }, cfg.can[1].ft.en);
            Assert.Equal(0x123u, cfg.can[1].ft.id_acp[0]);
            // "扩展帧" in the filter row becomes type 1.
            Assert.Equal(1, cfg.can[1].ft.type[0]);
            Assert.Equal(0x18FF50E5u, cfg.tim.item[0].id);
            // The four data bytes give dlc 4, and the remaining bytes stay zero.
            Assert.Equal(4, cfg.tim.item[0].dlc);
            Assert.Equal(new byte[] { 1, 2, 3, 4, 0, 0, 0, 0 }, cfg.tim.item[0].data);
            // An unfilled timing row is expected to carry channel 255.
            Assert.Equal(255, cfg.tim.item[1].ch);
        }

        [Fact]
        public void SetsTheClockThenReadsItBack()
        {
            Connect();
            // Button 4 reads the device clock into CAN_Record.time.
            CAN_Record.time = 0;
            Button(4).PerformClick();
            Assert.True(Ui.WaitFor(() => CAN_Record.time != 0));
            // The stub's clock is expected to start within 600 seconds after 946684800.
            Assert.InRange(CAN_Record.time, 946684800, 946684800 + 600);

            Button(5).PerformClick();
            // Button 5 sets the device from the PC clock, and time is expected to hold the PC's
            // Unix seconds as soon as the click returns.
            int now = CAN_Record.time;
            Assert.InRange(now, DateTimeOffset.UtcNow.ToUnixTimeSeconds() - 1, DateTimeOffset.UtcNow.ToUnixTimeSeconds());
            // Waits for the send to finish before the next request.
            Assert.True(Ui.WaitFor(() => CAN_Record.com_send_flag == 0));
            CAN_Record.time = 0;
            Button(4).PerformClick();
            Assert.True(Ui.WaitFor(() => CAN_Record.time != 0));
            Assert.InRange(CAN_Record.time, now, now + 2);
        }

        [Fact]
        public void Request0x06IsAnswered()
        {
            Connect();
            // The read thread logs to Console, so output goes through a synchronized writer. The
            // lock on that writer keeps the test's reads from overlapping its writes. The original
            // writer is put back in finally.
            TextWriter console = Console.Out;
            StringWriter output = new StringWriter();
            TextWriter writer = TextWriter.Synchronized(output);
            Console.SetOut(writer);
            try
            {
                Button(6).PerformClick();
                Assert.True(Ui.WaitFor(() => { lock (writer) return Regex.IsMatch(output.ToString(), @"deal\d+ : FF FE 08 00 06 00 FE FF"); }));
            }
            finally
            {
                Console.SetOut(console);
            }
        }

        [Fact]
        public void TwoFramesArrivingTogetherAreBothHandled()
        {
            // The connect reply and a time frame come in one write, so the reader must split them.
            // 78 56 34 12 read little-endian gives 0x12345678.
            peer = Peer.Scripted("/dev/ttyUSB8", ConnectReply + "fffe0c000400" + "78563412" + "feff");
            CAN_Record.time = 0;
            Connect("/dev/ttyUSB8");
            // 1000 ms bounds this wait.
            Assert.True(Ui.WaitFor(() => CAN_Record.time == 0x12345678, 1000));
        }

        [Fact]
        public void TriggerRowsGiveTheirOperatorsAndIds()
        {
            ConnectToScripted();
            DataGridView trigger = Get<DataGridView>("dataGridView_trigger");
            // Operators map to signs: <= to 3, >= to 5, a range to 6 and == to 0. A single bound
            // goes in s_id, and a range fills s_id and e_id.
            Ui.FillRow(trigger, 0, "1", "CAN0", "标准帧 ID <= (0x100)");
            Ui.FillRow(trigger, 1, "2", "CAN1", "扩展帧 ID >= (0x18FF0000)");
            Ui.FillRow(trigger, 2, "3", "CAN0", "标准帧 (0x100) <= ID <= (0x2AF)");
            Ui.FillRow(trigger, 3, "4", "DI0", "上升沿");
            Ui.FillRow(trigger, 4, "5", "CAN1", "错误帧 == (0x7)");

            Button(3).PerformClick();

            CAN_Record.condition_t[] rtt = CAN_Record.cfg.record.rtt;
            // DI0 is expected as channel 5, the error-frame row as 3, and the unused sixth slot as
            // 255.
            Assert.Equal(new byte[] { 0, 1, 0, 5, 3, 255 }, new[] { rtt[0].ch, rtt[1].ch, rtt[2].ch, rtt[3].ch, rtt[4].ch, rtt[5].ch });
            Assert.Equal(new byte[] { 3, 5, 6, 0 }, new[] { rtt[0].sign, rtt[1].sign, rtt[2].sign, rtt[4].sign });
            Assert.Equal(new byte[] { 0, 1, 0 }, new[] { rtt[0].type, rtt[1].type, rtt[2].type });
            // The rising-edge row carries no id.
            Assert.Equal(new uint[] { 0x100, 0x18FF0000, 0x100, 0, 7 }, new[] { rtt[0].s_id, rtt[1].s_id, rtt[2].s_id, rtt[3].s_id, rtt[4].s_id });
            Assert.Equal(new uint[] { 0, 0, 0x2AF, 0, 0 }, new[] { rtt[0].e_id, rtt[1].e_id, rtt[2].e_id, rtt[3].e_id, rtt[4].e_id });
        }

        [Fact]
        public void RecordModeTypeAndFallbacks()
        {
            ConnectToScripted();
            // Trigger radio 3 is expected to give mode 2.
            Get<RadioButton>("radioButton_trigger_3").Checked = true;
            Get<ComboBox>("comboBox_reco_type").SelectedIndex = 1;
            Get<TextBox>("textBox4").Text = "abc";
            Get<TextBox>("textBox_can1_bps").Text = "fast";

            Button(3).PerformClick();

            Assert.Equal(2, CAN_Record.cfg.record.mode);
            Assert.Equal(1, CAN_Record.cfg.record.type);
            // The non-numeric size "abc" falls back to 16.
            Assert.Equal(16, CAN_Record.cfg.record.size);
            // The non-numeric bps "fast" falls back to 20000.
            Assert.Equal(20000u, CAN_Record.cfg.can[1].baud);
        }

        [Fact]
        public void TimedSendDataLengthFollowsTheText()
        {
            ConnectToScripted();
            DataGridView timing = Get<DataGridView>("dataGridView_timing");
            // Three data bytes give dlc 3, and "远程帧" gives format 1.
            Ui.FillRow(timing, 0, "1", "CAN0", "7FF", "标准帧", "远程帧", "50", "-1", "11 22 33");
            Button(3).PerformClick();
            Assert.Equal(3, CAN_Record.cfg.tim.item[0].dlc);
            Assert.Equal(1, CAN_Record.cfg.tim.item[0].format);

            // The one-character data text "4" is expected to give dlc 0.
            timing.Rows[0].Cells[7].Value = "4";
            Button(3).PerformClick();
            Assert.Equal(0, CAN_Record.cfg.tim.item[0].dlc);
        }
    }
}
