/*
 * Drives a CAN recorder device over a serial port from a WinForms window: grid and radio-button
 * handlers edit the settings, update_cfg copies them into the shared cfg structure, and the
 * toolbar buttons queue requests by setting com_send_flag. ComThread waits for ComRunFlag, opens
 * the port, starts Read on its own thread, and calls Stop once the flag is cleared. Read sends a
 * handshake until a reply sets devIsConnect, sends the queued request, and cuts incoming bytes
 * into frames for ProcessFrame. Frames in both directions are FF FE, a two-byte little-endian
 * total length, the body, then FE FF, and the body starts with a command byte. Button text and
 * enabled state are set from the worker threads through Invoke.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO.Ports;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Windows.Forms;

namespace IxsaNor
{
    public partial class CAN_Record : Form
    {
        /// <summary>
        /// Blanks the rows counted by GetValidRowCount in the grid that belongs to the clicked
        /// button, while keeping the grid's row count: the first rowCount rows are deleted and the
        /// same number of empty rows appended, so any later rows move up. For the filter clear
        /// button, comboBox1 picks the CAN0 or CAN1 grid.
        /// </summary>
        private void button_clear_Click(object sender, EventArgs e)
        {
            DataGridView dataGridView = null;

            Button button = sender as Button;
            if (button.Name == "button_filter_clear" && comboBox1.SelectedIndex == 0)
                dataGridView = dataGridView_can0_filter;
            else if (button.Name == "button_filter_clear" && comboBox1.SelectedIndex == 1)
                dataGridView = dataGridView_can1_filter;
            else if (button.Name == "button_trigger_clear")
                dataGridView = dataGridView_trigger;
            else if (button.Name == "button_timing_clear")
                dataGridView = dataGridView_timing;
            else if (button.Name == "button_dataCheck_clear")
                dataGridView = dataGridView_dataCheck;
            else if (button.Name == "button_timeoutCheck_clear")
                dataGridView = dataGridView_timeoutCheck;
            int rowCount = GetValidRowCount(dataGridView);
            // Removing from the highest index down keeps the lower indices valid while rows are
            // deleted; with rowCount 3, rows 2, 1 and 0 are removed in that order.
            for (int i = rowCount - 1; i >= 0; i--)
            {
                dataGridView.Rows.RemoveAt(i);
            }
            for (int i = 0; i < rowCount; i++)
            {
                dataGridView.Rows.Add();

            }


        }

        /// <summary>
        /// Opens a Form_sub window without blocking for the current row of the grid that belongs to
        /// the clicked button, passing the grid, the row index and the count from GetValidRowCount.
        /// Nothing opens when that row's first cell is empty.
        /// </summary>
        private void button_update_Click(object sender, EventArgs e)
        {
            DataGridView dataGridView = null;

            Button button = sender as Button;
            if (button.Name == "button_filter_update" && comboBox1.SelectedIndex ==0)
                dataGridView = dataGridView_can0_filter;
            else if (button.Name == "button_filter_update" && comboBox1.SelectedIndex == 1)
                dataGridView = dataGridView_can1_filter;
            else if (button.Name == "button_trigger_update")
                dataGridView = dataGridView_trigger;
            else if (button.Name == "button_timing_update")
                dataGridView = dataGridView_timing;
            else if (button.Name == "button_dataCheck_update")
                dataGridView = dataGridView_dataCheck;
            else if (button.Name == "button_timeoutCheck_update")
                dataGridView = dataGridView_timeoutCheck;
            if (dataGridView.CurrentRow.Index < 0)
                return;
            DataGridViewRow row = dataGridView.Rows[dataGridView.CurrentRow.Index];
            if (row.Cells[0].Value == null)
            {
                return;
            }
            int rowCount = GetValidRowCount(dataGridView);
            int row_index = dataGridView.CurrentRow.Index;
            global::CAN_Record.Form_sub frm_sub = new global::CAN_Record.Form_sub(dataGridView, row_index, rowCount, 0, null);
            frm_sub.Show();

        }

        /// <summary>
        /// Shows only the group box whose radio button is checked, pairing the two arrays by index;
        /// the third mode also shows groupBox11 and resets comboBox2 to its first entry.
        /// </summary>
        private void radioButton_trigger_CheckedChanged(object sender, EventArgs e)
        {
            GroupBox[] AllGBox = { groupBox_trigger_1, groupBox_trigger_2, groupBox_trigger_3, groupBox_trigger_4 };
            RadioButton[] AllRBtn = { radioButton_trigger_1, radioButton_trigger_2, radioButton_trigger_3, radioButton_trigger_4 };
            for (int i = 0; i < AllGBox.Length; i++)
            {
                AllGBox[i].Visible = AllRBtn[i].Checked;
                if (AllRBtn[2].Checked)
                {
                    groupBox11.Visible = true;
                    comboBox2.SelectedIndex = 0;
                }
                else
                {
                    groupBox11.Visible = false;
                }
            }
        }

        /// <summary>
        /// Index 0 shows the CAN0 filter grid and any other index shows the CAN1 grid; the clear
        /// and update handlers use the same index to pick which grid they work on.
        /// </summary>
        private void comboBox1_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (comboBox1.SelectedIndex == 0)
            {
                dataGridView_can0_filter.Visible = true;
                dataGridView_can1_filter.Visible = false;
            }
            else
            {
                dataGridView_can0_filter.Visible = false;
                dataGridView_can1_filter.Visible = true;
            }
        }

        /// <summary>
        /// Never returns: it polls ComRunFlag every 10 ms, and once the flag is set it opens
        /// ComName at 230400 baud, 8 data bits, no parity, one stop bit, and starts Read on a new
        /// thread. It then waits in 500 ms steps until the flag is cleared and calls Stop, so every
        /// session ends here, also when opening the port fails.
        /// </summary>
        private void ComThread(object obj)
        {
            while (true)
            {
                //串口没有打开就自动退化到10ms
                if (!ComRunFlag)
                {
                    Thread.Sleep(10);
                    continue;
                }
                // A new port object is made for each session from the ComName that
                // toolStripButton1_Click stores before it raises the flag.
                _serialPort = new SerialPort(ComName, 230400, Parity.None, 8, StopBits.One);

                try
                {
                    _serialPort.Open();
                    // A read or write that runs past these limits throws TimeoutException, which
                    // Read catches and ignores before its next pass.
                    _serialPort.ReadTimeout = 100;
                    _serialPort.WriteTimeout = 300;
   
                    _continueReading = true;
                    _readThread = new Thread(Read);
                    _readThread.Start();
                    Console.WriteLine("串口已打开，开始监听...");
                }
                catch (Exception ex)
                {
                    Console.WriteLine($"打开串口时出错: {ex.Message}");
                    // With the flag cleared the wait below is skipped, so Stop runs at once and
                    // the loop goes back to polling.
                    ComRunFlag = false;
                }


                // The thread waits here while connected; clearing ComRunFlag, from the button,
                // after a failed connect or when the line fails, ends the session through Stop.
                while (ComRunFlag)
                {
                    Thread.Sleep(500);//阻塞线程
                }
                Stop();

            }

        }
        /// <summary>
        /// Ends a session: clearing _continueReading makes Read leave its loop, and Join waits for
        /// that, so the port is closed only after Read has ended. The flags and the seven request
        /// buttons are then reset so the next connect starts with a fresh handshake.
        /// </summary>
        public void Stop()
        {
            _continueReading = false;
            if (_readThread != null && _readThread.IsAlive)
            {
                _readThread.Join(); // 等待线程完成
            }

            if (_serialPort != null && _serialPort.IsOpen)
            {
                _serialPort.Close();
            }
            // Stop is called from ComThread, not from the UI thread, so the text is set through it.
            this.Invoke(new Action(() => toolStripButton1.Text = "连接设备"));
            // Clearing devIsConnect makes the next session's Read send the handshake again.
            ComRunFlag = false;
            devIsConnect = false;
            SetToolStripButtonsStatus(false);
            Console.WriteLine("串口已关闭");
        }

        /// <summary>
        /// Wraps body[0..len) in a frame, logs it in hex and writes it. The length field counts the
        /// whole frame, header and trailer included, low byte first: a 2-byte body 01 00 goes out
        /// as FF FE 08 00 01 00 FE FF.
        /// </summary>
        int com_send(byte[] body, int len)
        {
            int total_send = 6 + len; // 包头(2)+长度(2)+内容(len)+包尾(2)
            byte[] temp = new byte[total_send];

            temp[0] = 0xFF;
            temp[1] = 0xFE;
            temp[2] = (byte)(total_send & 0xFF);
            // Only the low 16 bits of the total fit in the two length bytes.
            temp[3] = (byte)((total_send >> 8) & 0xFF);

            Array.Copy(body, 0, temp, 4, len);

            // 包尾
            temp[4 + len] = 0xFE;
            temp[5 + len] = 0xFF;

            Console.Write("发送[" + total_send.ToString() + "]:");
               foreach (byte b in temp) {
                    Console.Write(string.Format("{0:X2} ", b));
                }
                Console.WriteLine(); // 换行 
            _serialPort.Write(temp, 0, total_send);
            return -1;
        }

        /// <summary>
        /// Sets a button's Enabled state from any thread: off the UI thread it calls itself again
        /// through Invoke, which blocks until the UI thread has run it.
        /// </summary>
        private void UpdateToolStripButtonState(ToolStripButton button, bool enabled)
        {
            if (this.InvokeRequired)
            {
                Action action = () => UpdateToolStripButtonState(button, enabled);
                this.Invoke(action);
            }
            else
            {
                button.Enabled = enabled; // 控件解禁
            }
        }

        /// <summary>
        /// Returns the index of the first FF FE pair at or after index, or -1; the pair must lie
        /// wholly in the list, so the scan stops one byte before the end. With data 00 FF FE and
        /// index 0 it returns 1.
        /// </summary>
        int FindHeader(List<byte> data, int index)
        {
            for (int i = index; i < data.Count - 1; i++)
            {
                if (data[i] == 0xFF && data[i + 1] == 0xFE)
                {
                    return i;
                }
            }
            return -1;
        }
        /// <summary>
        /// Handles one complete frame from Read, on the read thread. frame[4] is the command byte,
        /// the first byte after header and length; Read passes only frames of at least six bytes,
        /// so it exists. Command data is read from offset 6 on. The count field only numbers frames
        /// in the console log.
        /// </summary>
        int ProcessFrame(byte[] frame)
        {
            Console.Write("deal" + (count++).ToString()+" : ");
            for (int i = 0; i < frame.Length; i++)
            {
                Console.Write(string.Format("{0:X2} ", frame[i]));
            }
            Console.WriteLine(); // 换行
            switch (frame[4]) // code
            {
                // A 0x01 reply answers the handshake; setting devIsConnect stops Read from sending
                // it again in this session.
                case 0x01:
                    Console.WriteLine("code 0x00");
                    devIsConnect = true;
                    // This runs on the read thread, not the UI thread, so the text is set through it.
                    this.Invoke(new Action(() => toolStripButton1.Text = "已连接"));
                    Console.WriteLine("连接设备成功");
                    break;
                case 0x02:
                    Console.WriteLine("code 0x02");
                    // A frame too short for the whole structure is ignored, and cfg keeps its
                    // earlier contents.
                    if (frame.Length < 6 + Marshal.SizeOf(typeof(config_params_t)))
                        break;
                    // The bytes from offset 6 are converted through MyTool.byteArrayToStruct into
                    // cfg, the same structure update_cfg fills and request 0x03 sends.
                    cfg = (config_params_t)MyTool.byteArrayToStruct(frame, 6, typeof(config_params_t));
                    Console.WriteLine("dev name: "+ Encoding.ASCII.GetString(cfg.dev.name).TrimEnd('\0'));
                    MessageBox.Show("参数加载完成");
                    break;
                case 0x03:
                    Console.WriteLine("code 0x03");
                    MessageBox.Show("参数下载完成");

                    break;
                case 0x04:
                    Console.WriteLine("code 0x04");

                    if (frame.Length < 10)
                        break;
                    // The device time is four bytes at offsets 6 to 9, least significant first:
                    // bytes 78 56 34 12 give 0x12345678.
                    time = frame[9] << 24 | frame[8] << 16 | frame[7] << 8 | frame[6];
                    Console.WriteLine("time: " + time.ToString());

                    break;
                case 0x05:
                    Console.WriteLine("code 0x05");

                    break;
                default:
                    Console.WriteLine("code other");
                    break;
            }

            return 0;
        }
        /// <summary>
        /// Runs on its own thread for one session and does all framed port I/O. Each pass sends the
        /// handshake if not yet connected, sends the request queued in com_send_flag, then moves
        /// waiting bytes into _buf and takes every complete frame out of it. It enables the request
        /// buttons at the start; Stop disables them.
        /// </summary>
        private void Read()
        {
            byte[] readBuffer = new byte[40960];
            byte[] sendBuffer = new byte[4096];
            // cnt counts handshakes sent in this session; it is local, so each session starts from
            // zero.
            int cnt = 0;


            SetToolStripButtonsStatus(true);
            while (_continueReading)
            {
                try
                {
                    //未连接则发端口数
                    if (!devIsConnect)
                    {
                        sendBuffer[0] = 0x01;
                        sendBuffer[1] = 0x00;//code
                        com_send(sendBuffer, 2);
                        //检测连接
                        Thread.Sleep(100);
                        // The check comes right after a handshake is sent and before its reply is
                        // read, so the session gives up when the sixth handshake has been sent
                        // with none of the first five answered. Clearing ComRunFlag lets ComThread
                        // call Stop after this method returns.
                        if (++cnt > 5)
                        {
                            ComRunFlag = false;
                            MessageBox.Show("连接设备失败，请稍后重试！！！");
                            return;
                        }
                    }

                    int index = 0;
                    // The toolbar buttons write com_send_flag on the UI thread and this switch
                    // consumes it: each case sends a body of the command byte and 0x00, plus data
                    // for 0x03 and 0x05, then sets the flag to 0. If com_send throws, the reset is
                    // skipped and the request is sent again on the next pass. 0x01 and values
                    // without a case send nothing.
                    switch (com_send_flag)
                    {
                        case 0x01:
                            break;
                        case 0x02:
                            sendBuffer[index++] = 0x02;
                            sendBuffer[index++] = 0x00;//code
                            com_send(sendBuffer, index);
                            com_send_flag = 0x00;
                            break;
                        case 0x03:
                            sendBuffer[index++] = 0x03;
                            sendBuffer[index++] = 0x00;//code
                            // The whole cfg structure follows the two leading bytes, so sendBuffer
                            // must hold its size plus two.
                            byte[] cfgByte = MyTool.structToByteArray(cfg);
                            for (int i = 0; i < cfgByte.Length; i++)
                            {
                                sendBuffer[index++] = cfgByte[i];
                            }
                            com_send(sendBuffer, index);
                            com_send_flag = 0x00;
                            break;
                        case 0x04:
                            sendBuffer[index++] = 0x04;
                            sendBuffer[index++] = 0x00;//code
                            com_send(sendBuffer, index);
                            com_send_flag = 0x00;
                            break;
                        case 0x05:
                            sendBuffer[index++] = 0x05;
                            sendBuffer[index++] = 0x00;//code
                            // time goes out least significant byte first: 0x12345678 is sent as 78
                            // 56 34 12, the same order ProcessFrame reads it back in.
                            sendBuffer[index++] = (byte)((time >> 0x00) & 0xFF);
                            sendBuffer[index++] = (byte)((time >> 0x08) & 0xFF);
                            sendBuffer[index++] = (byte)((time >> 0x10) & 0xFF);
                            sendBuffer[index++] = (byte)((time >> 0x18) & 0xFF);
                            com_send(sendBuffer, index);
                            com_send_flag = 0x00;
                            break;
                        case 0x06:
                            sendBuffer[index++] = 0x06;
                            sendBuffer[index++] = 0x00;//code
                            com_send(sendBuffer, index);
                            com_send_flag = 0x00;
                            break;
                        case 0x07:
                            sendBuffer[index++] = 0x07;
                            sendBuffer[index++] = 0x00;//code
                            com_send(sendBuffer, index);
                            com_send_flag = 0x00;
                            break;
                        case 0x08:
                            sendBuffer[index++] = 0x08;
                            sendBuffer[index++] = 0x00;//code
                            com_send(sendBuffer, index);
                            com_send_flag = 0x00;
                            break;
                        case 0x09:
                            sendBuffer[index++] = 0x09;
                            sendBuffer[index++] = 0x00;//code
                            com_send(sendBuffer, index);
                            com_send_flag = 0x00;
                            break;
                    }


                    if (_serialPort.BytesToRead > 0)
                    {

                        {
                            // Only the bytes already waiting are asked for, so this call does not
                            // wait; they are appended to _buf, which keeps partial frames between
                            // passes.
                            int readLen = _serialPort.Read(readBuffer, 0, _serialPort.BytesToRead);
                            if (readLen > 0)
                            {
                                //收新的
                                for (int i = 0; i < readLen; i++)
                                {
                                    _buf.Add(readBuffer[i]);
                                }
                            }
                            
                        }


                        // Each pass scans _buf from the start. For FF FE 08 00 01 00 FE FF the
                        // length is 8, all eight bytes are present and offsets 6 and 7 hold FE FF,
                        // so the frame goes to ProcessFrame and is removed. A frame still arriving
                        // stays in _buf and is found again once more bytes are in.
                        int idx = FindHeader(_buf, 0);
                        while (idx >= 0)
                        {
                            // 至少要能读到长度
                            if (idx + 3 < _buf.Count)
                            {
                                // Little-endian, the same order com_send writes.
                                int length = (_buf[idx + 3] << 8) | _buf[idx + 2];
                                // 包头(2)+长度(2)+包尾(2)为最小帧长
                                if (length >= 6 && idx + length <= _buf.Count)
                                {
                                    // 检查包尾
                                    if (_buf[idx + length - 2] == 0xFE && _buf[idx + length - 1] == 0xFF)
                                    {
                                        byte[] frame = new byte[length];
                                        _buf.CopyTo(idx, frame, 0, frame.Length);
                                        ProcessFrame(frame);

                                        // Removing the frame shifts later bytes down to idx, so
                                        // the next search starts there: a header sitting directly
                                        // after this frame is handled in the same pass.
                                        _buf.RemoveRange(idx, frame.Length);
                                        idx = FindHeader(_buf, idx);
                                        continue;
                                    }
                                }
                            }

                            // The header at idx doesn't start a usable frame yet, because its
                            // length bytes, its end or its trailer is missing, so the scan moves
                            // past it and leaves those bytes in _buf.
                            idx = FindHeader(_buf, idx + 2);
                        }

                    }
                    else
                    {
                        // Nothing is waiting, so a 5 ms pause keeps the loop from spinning.
                        Thread.Sleep(5);
                    }
                }
                catch (TimeoutException)
                {
                }
                catch (Exception ex)
                {
                    // Any other error ends both loops; ComThread sees ComRunFlag cleared and calls
                    // Stop.
                    Console.WriteLine($"读取数据时出错: {ex.Message}");
                    _continueReading = false;
                    ComRunFlag = false;
                }
            }
        }

        /// <summary>
        /// Writes data as one line of text with the port's NewLine appended, outside the FF FE
        /// framing used by com_send. Errors are only logged, and when the port is not open nothing
        /// is sent.
        /// </summary>
        public void SendData(string data)
        {
            if (_serialPort != null && _serialPort.IsOpen)
            {
                try
                {
                    _serialPort.WriteLine(data);
                    Console.WriteLine($"已发送: {data}");
                }
                catch (Exception ex)
                {
                    Console.WriteLine($"发送数据时出错: {ex.Message}");
                }
            }
            else
            {
                Console.WriteLine("串口未打开，无法发送数据");
            }
        }
        /// <summary>
        /// Enables or disables the seven request buttons together; Read calls it with true when a
        /// session starts and Stop with false when it ends.
        /// </summary>
        private void SetToolStripButtonsStatus(bool enabled)
        {
            // 批量操作示例：使用委托更新所有按钮
            UpdateToolStripButtonState(toolStripButton2, enabled);
            UpdateToolStripButtonState(toolStripButton3, enabled);
            UpdateToolStripButtonState(toolStripButton4, enabled);
            UpdateToolStripButtonState(toolStripButton5, enabled);
            UpdateToolStripButtonState(toolStripButton6, enabled);
            UpdateToolStripButtonState(toolStripButton8, enabled);
            UpdateToolStripButtonState(toolStripButton7, enabled);
        }
        /// <summary>
        /// Connect button: the port name is taken from the current selection on each click. While
        /// devIsConnect is set the click flips ComRunFlag, which ends a running session through
        /// ComThread; otherwise it only sets the flag, which also leaves a session still waiting
        /// for its handshake reply running.
        /// </summary>
        private void toolStripButton1_Click(object sender, EventArgs e)
        {
            int comIndex = toolStripComboBox_com.SelectedIndex;
            if (comIndex < 0)
            {
                MessageBox.Show("请选择有效串口");
                return;
            }


            ComName = toolStripComboBox_com.Items[comIndex].ToString();
            if(devIsConnect)
                ComRunFlag = !ComRunFlag;
            else
                ComRunFlag = true;


        }

        /// <summary>
        /// The request buttons only set com_send_flag; Read sends the request on its next pass, one
        /// request per pass, and a later click before that replaces an earlier one.
        /// </summary>
        private void toolStripButton2_Click(object sender, EventArgs e)
        {
            com_send_flag = 0x02;
        }

        private void toolStripButton3_Click(object sender, EventArgs e)
        {
            // cfg is filled from the controls before the flag is set, since Read serializes cfg as
            // soon as it sees 0x03.
            update_cfg();
            com_send_flag = 0x03;
        }

        private void toolStripButton4_Click(object sender, EventArgs e)
        {
            com_send_flag = 0x04;
        }

        private void toolStripButton5_Click(object sender, EventArgs e)
        {
            // The current Unix time in seconds is stored before the flag is raised, because Read
            // reads time when it builds request 0x05.
            time = (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            com_send_flag = 0x05;
        }

        private void toolStripButton6_Click(object sender, EventArgs e)
        {
            com_send_flag = 0x06;
        }

        private void toolStripButton7_Click(object sender, EventArgs e)
        {
            com_send_flag = 0x07;
        }

        private void toolStripButton8_Click(object sender, EventArgs e)
        {
            com_send_flag = 0x08;
        }

        /// <summary>
        /// Copies the settings controls and grids into cfg, which request 0x03 then sends. Text
        /// boxes that don't parse fall back to fixed values, and unused grid rows are marked with
        /// channel 255 or enable 0. Used rows are parsed as hex where they hold IDs and data; a
        /// cell that doesn't convert throws and leaves cfg partly updated.
        /// </summary>
        private void update_cfg()
        {
            // Positions in this list are the operator codes stored in rtt[].sign, from 0 for "=="
            // to 7 for "||".
            string[] trigger2_text = {
"==",
"!=",
"<",
"<=",
">",
">=",
"<= ID <=",
"||",
};
            uint tem;
            cfg.can[0].enable = 0;
            cfg.can[0].enable = (byte)(checkBox_can0_enable.Checked ? 1 : 0);
            cfg.can[0].type = (byte)comboBox_can0_mode.SelectedIndex;
            // Baud text that isn't an unsigned number falls back to 20000.
            cfg.can[0].baud = uint.TryParse(textBox_can0_bps.Text, out tem) ? tem : 20000u;

            cfg.can[1].enable = (byte)(checkBox_can1_enable.Checked ? 1 : 0);
            cfg.can[1].type = (byte)comboBox_can1_mode.SelectedIndex;
            cfg.can[1].baud = uint.TryParse(textBox_can1_bps.Text, out tem) ? tem : 20000u;

            cfg.can[0].errFrame = (byte)(checkBox_can_err_flag.Checked ? 1 : 0);


            cfg.record.merge = (byte)(checkBox_can_merge_flag.Checked ? 1 : 0);

            cfg.dev.DI_enable = (byte)(checkBox_di0_enable.Checked ? 1 : 0);
            cfg.dev.DI_func= (byte)comboBox_di0_mode.SelectedIndex;
            cfg.dev.DI_time = (byte)comboBox_di0_reco_interval.SelectedIndex;

            cfg.dev.DO_enable = (byte)(checkBox_do0_enable.Checked ? 1 : 0);
            cfg.dev.DO_func = (byte)comboBox_do0_mode.SelectedIndex;
            cfg.dev.DO_type = (byte)(radioButton_do0_on.Checked ? 1 : 0);

            // The trigger radio buttons give the record mode, the combo box the record type.
            if (radioButton_trigger_1.Checked)
                cfg.record.mode = 0;
            if (radioButton_trigger_2.Checked)
                cfg.record.mode = 1;
            if (radioButton_trigger_3.Checked)
                cfg.record.mode = 2;
            if (radioButton_trigger_4.Checked)
                cfg.record.mode = 3;
            cfg.record.type= (byte)comboBox_reco_type.SelectedIndex;
            cfg.record.merge= (byte)(checkBox_can_merge_flag.Checked ? 1 : 0);
            // Like the fields around it, text that isn't a number falls back to the initial value;
            // the value is cut to one byte.
            cfg.record.size = (byte)(uint.TryParse(textBox4.Text, out tem) ? tem : 16);
            // Both counts are cut to 16 bits; 70000 would be stored as 4464.
            cfg.record.frameCnt = (ushort)(uint.TryParse(textBox5.Text, out tem) ? tem : 10);
            cfg.record.timeCnt = (ushort)(uint.TryParse(textBox6.Text, out tem) ? tem : 10);


            // 获取2个DataGridView控件的数组
            DataGridView[] filter_dataGridView = { dataGridView_can0_filter, dataGridView_can1_filter };
            // Each CAN channel has eight filter slots, read from the first eight rows of its grid,
            // so each filter grid must hold at least eight rows.
            for (int i = 0; i < 2; i++)
            {
                for (int j = 0; j < 8; j++)
                {
                    cfg.can[i].ft.en[j] = 0;
                    if (filter_dataGridView[i].Rows[j].Cells[0].Value != null)
                    {
                        cfg.can[i].ft.en[j] = 1;
                        // The type is 2 when cell 3 holds "接受所有", else 0 when it holds "标准帧", else
                        // 1; an empty cell 3 gives 1.
                        if (filter_dataGridView[i].Rows[j].Cells[3].Value?.ToString().Contains("接受所有") ?? false)
                            cfg.can[i].ft.type[j] = 2;
                        else
                            cfg.can[i].ft.type[j] = (byte)((filter_dataGridView[i].Rows[j].Cells[3].Value?.ToString().Contains("标准帧") ?? false) ? 0 : 1);
                        // Accept ID and mask come from cells 1 and 2 as hex text.
                        cfg.can[i].ft.id_acp[j] = Convert.ToUInt32(filter_dataGridView[i].Rows[j].Cells[1].Value.ToString(), 16);
                        cfg.can[i].ft.id_mask[j] = Convert.ToUInt32(filter_dataGridView[i].Rows[j].Cells[2].Value.ToString(), 16);
                    }
                }
            }
            // Up to 32 trigger slots; a slot whose row is absent or has an empty first cell keeps
            // channel 255, marking it unused.
            for (int i = 0; i < 32; i++)
            {
                cfg.record.rtt[i].ch = 255;
                if (dataGridView_trigger.Rows.Count >= i + 1 && dataGridView_trigger.Rows[i].Cells[0].Value != null)
                {
                    String trigger_text = dataGridView_trigger.Rows[i].Cells[2].Value.ToString();

                    // Cell 1 names the source and the trigger text refines it: CAN0 or CAN1 give 0
                    // or 1, or 2 or 3 when the text holds "错误帧"; Trigger gives 4; DI0 gives 5 or 6
                    // by "上升沿" or "下降沿". Any other combination leaves 255.
                    if (dataGridView_trigger.Rows[i].Cells[1].Value.ToString() == "CAN0" && !trigger_text.Contains("错误帧"))
                        cfg.record.rtt[i].ch = 0;
                    else if (dataGridView_trigger.Rows[i].Cells[1].Value.ToString() == "CAN1" && !trigger_text.Contains("错误帧"))
                        cfg.record.rtt[i].ch = 1;
                    else if (dataGridView_trigger.Rows[i].Cells[1].Value.ToString() == "CAN0")
                        cfg.record.rtt[i].ch = 2;
                    else if (dataGridView_trigger.Rows[i].Cells[1].Value.ToString() == "CAN1")
                        cfg.record.rtt[i].ch = 3;
                    else if (dataGridView_trigger.Rows[i].Cells[1].Value.ToString() == "Trigger")
                        cfg.record.rtt[i].ch = 4;
                    else if (dataGridView_trigger.Rows[i].Cells[1].Value.ToString() == "DI0" && trigger_text.Contains("上升沿"))
                        cfg.record.rtt[i].ch = 5;
                    else if (dataGridView_trigger.Rows[i].Cells[1].Value.ToString() == "DI0" && trigger_text.Contains("下降沿"))
                        cfg.record.rtt[i].ch = 6;


                    // The first operator found in the text wins, so the list is searched from its
                    // end: text holding "<=" matches "<=" before "<".
                    for (int j = trigger2_text.Length - 1; j >= 0; j--)
                    {
                        // Example: "(0x100) <= ID <= (0x200)" matches "<= ID <=" at 6 before "<="
                        // at 3 is tried. When no operator is found, sign keeps its earlier value.
                        if (trigger_text.Contains(trigger2_text[j]))
                        {
                            cfg.record.rtt[i].sign = (byte)j;
                            break;
                        }
                    }
                    cfg.record.rtt[i].type = (byte)(trigger_text.Contains("标准帧") ? 0 : 1);
                    System.Text.RegularExpressions.MatchCollection matches = System.Text.RegularExpressions.Regex.Matches(trigger_text, @"\(0x([0-9A-Fa-f]+)\)");
                    // The start and end IDs are the first two "(0x..)" groups in the trigger text;
                    // an ID that the text doesn't hold stays 0.
                    cfg.record.rtt[i].s_id = 0;
                    cfg.record.rtt[i].e_id = 0;
                    // With "(0x1A0) <= ID <= (0x1FF)", s_id becomes 0x1A0 and e_id 0x1FF; a group
                    // too large for 32 bits makes TryParse fail and store 0.
                    if (matches.Count > 0)
                        uint.TryParse(matches[0].Groups[1].Value, System.Globalization.NumberStyles.HexNumber, System.Globalization.CultureInfo.InvariantCulture, out cfg.record.rtt[i].s_id);
                    if (matches.Count > 1)
                        uint.TryParse(matches[1].Groups[1].Value, System.Globalization.NumberStyles.HexNumber, System.Globalization.CultureInfo.InvariantCulture, out cfg.record.rtt[i].e_id);

               }
            }


            cfg.tim.enable= (byte)(checkBox4.Checked ? 1 : 0);
            // Timeout text falls back to 1000 and is cut to 16 bits.
            cfg.tim.timeout = (ushort)(uint.TryParse(textBox7.Text, out tem) ? tem : 1000);

            // Same 32-slot rule as the triggers. In a used row, channel 0 needs "CAN0", type 0
            // needs "标准帧" and format 0 needs "数据帧"; any other text gives 1.
            for (int i = 0; i < 32; i++)
            {
                cfg.tim.item[i].ch = 255;
                if (dataGridView_timing.Rows.Count >= i + 1 && dataGridView_timing.Rows[i].Cells[0].Value != null)
                {
                    cfg.tim.item[i].ch = (byte)(dataGridView_timing.Rows[i].Cells[1].Value.ToString() == "CAN0" ? 0 : 1);
                    cfg.tim.item[i].id = Convert.ToUInt32(dataGridView_timing.Rows[i].Cells[2].Value.ToString(), 16);
                    cfg.tim.item[i].type = (byte)(dataGridView_timing.Rows[i].Cells[3].Value.ToString() == "标准帧" ? 0 : 1);
                    cfg.tim.item[i].format = (byte)(dataGridView_timing.Rows[i].Cells[4].Value.ToString() == "数据帧" ? 0 : 1);
                    // Period and count come from cells 5 and 6 through Convert, which throws on
                    // text that isn't a number.
                    cfg.tim.item[i].time = Convert.ToUInt32(dataGridView_timing.Rows[i].Cells[5].Value);
                    cfg.tim.item[i].cnt = Convert.ToInt32(dataGridView_timing.Rows[i].Cells[6].Value);

                    String[] dataBytes = dataGridView_timing.Rows[i].Cells[7].Value.ToString().Split(' ');
                    // The data length counts the leading two-character hex tokens. "11 22 3" gives
                    // dlc 2, and a first token that isn't two characters gives dlc 0.
                    cfg.tim.item[i].dlc = 0;
                    for (int j = 0; j < dataBytes.Length; j++)
                    {
                        if (dataBytes[j].Length != 2)
                            break;
                        cfg.tim.item[i].dlc = (byte)(j + 1);
                    }
                    // Only the first dlc tokens are converted: "11 22 AB" fills data with 0x11,
                    // 0x22 and 0xAB.
                    for (int j = 0; j < cfg.tim.item[i].dlc; ++j)
                    {
                        cfg.tim.item[i].data[j] = System.Convert.ToByte(dataBytes[j], 16);
                    }

                }
            }

            // Slot 0 is the data check, read together with its data and mask; slot 1 is the
            // timeout check, whose rules carry only channel, frame type and ID range. Both have 32
            // rule slots, with channel 255 marking an unused slot.
            DataGridView[] check_dataGridView = { dataGridView_dataCheck, dataGridView_timeoutCheck };
            for (int i = 0; i < 2; i++)
            {
                if (i == 0)
                {
                    cfg.check[i].enable = (byte)(checkBox5.Checked ? 1 : 0);
                    // The check time falls back to 5000 and is cut to 16 bits.
                    cfg.check[i].time = (ushort)(uint.TryParse(textBox10.Text, out tem) ? tem : 5000);
                    cfg.check[i].type = (byte)comboBox7.SelectedIndex;
                    cfg.check[i].func = (byte)comboBox6.SelectedIndex;
                    cfg.check[i].level = (byte)comboBox8.SelectedIndex;
                    for (int j = 0; j < 32; j++)
                    {
                        cfg.check[i].rule[j].ch = 255;
                        if (check_dataGridView[i].Rows.Count >= j + 1 && check_dataGridView[i].Rows[j].Cells[0].Value != null)
                        {
                            cfg.check[i].rule[j].ch = (byte)(check_dataGridView[i].Rows[j].Cells[1].Value.ToString() == "CAN0" ? 0 : 1);
                            cfg.check[i].rule[j].type = (byte)(check_dataGridView[i].Rows[j].Cells[2].Value.ToString() == "标准帧" ? 0 : 1);
                            cfg.check[i].rule[j].s_id = Convert.ToUInt32(check_dataGridView[i].Rows[j].Cells[3].Value.ToString(), 16);
                            cfg.check[i].rule[j].e_id = Convert.ToUInt32(check_dataGridView[i].Rows[j].Cells[4].Value.ToString(), 16);

                            // Data and mask are hex strings without spaces, two characters per
                            // byte: "11AB" gives len 2 with 0x11 and 0xAB, and an odd trailing
                            // character is ignored. The mask cell is read at the same positions,
                            // so it needs at least as many characters as the data cell.
                            byte len = (byte)(check_dataGridView[i].Rows[j].Cells[5].Value.ToString().Length / 2);
                            cfg.check[i].rule[j].len = len;
                            for (int index = 0; index < len; index++)
                            {
                                cfg.check[i].rule[j].data_acp[index] = Convert.ToByte(check_dataGridView[i].Rows[j].Cells[5].Value.ToString().Substring(index * 2, 2), 16);
                                cfg.check[i].rule[j].data_mask[index] = Convert.ToByte(check_dataGridView[i].Rows[j].Cells[6].Value.ToString().Substring(index * 2, 2), 16);
                            }
                        }
                    }



                }
                else
                {
                    cfg.check[i].enable = (byte)(checkBox6.Checked ? 1 : 0);
                    cfg.check[i].time = (ushort)(uint.TryParse(textBox10.Text, out tem) ? tem : 5000);
                    cfg.check[i].type = (byte)comboBox10.SelectedIndex;
                    cfg.check[i].func = (byte)comboBox11.SelectedIndex;
                    cfg.check[i].level = (byte)comboBox9.SelectedIndex;
                    for (int j = 0; j < 32; j++)
                    {
                        cfg.check[i].rule[j].ch = 255;
                        if (check_dataGridView[i].Rows.Count >= j + 1 && check_dataGridView[i].Rows[j].Cells[0].Value != null)
                        {
                            cfg.check[i].rule[j].ch = (byte)(check_dataGridView[i].Rows[j].Cells[1].Value.ToString() == "CAN0" ? 0 : 1);
                            cfg.check[i].rule[j].type = (byte)(check_dataGridView[i].Rows[j].Cells[2].Value.ToString() == "标准帧" ? 0 : 1);
                            cfg.check[i].rule[j].s_id = Convert.ToUInt32(check_dataGridView[i].Rows[j].Cells[3].Value.ToString(), 16);
                            cfg.check[i].rule[j].e_id = Convert.ToUInt32(check_dataGridView[i].Rows[j].Cells[4].Value.ToString(), 16);
                        }
                    }
                }
            }



        }
    }
}
