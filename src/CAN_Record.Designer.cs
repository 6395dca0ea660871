using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Threading;
using System.Windows.Forms;

namespace IxsaNor
{
    partial class CAN_Record
    {
        private SerialPort _serialPort;
        private Thread _readThread;
        private bool _continueReading;
        private bool ComRunFlag = false;
        private string ComName;
        private bool devIsConnect = false;
        private int count = 0;
        private List<byte> _buf = new List<byte>();

        public CAN_Record()
        {
            InitializeComponent();

            toolStripComboBox_com.Items.AddRange(SerialPort.GetPortNames());
            if (toolStripComboBox_com.Items.Count > 0)
                toolStripComboBox_com.SelectedIndex = 0;
            ComboBox[] comboBoxes = { comboBox_can0_mode, comboBox_can1_mode, comboBox_di0_mode, comboBox_di0_reco_interval, comboBox_do0_mode,
                comboBox_reco_type, comboBox1, comboBox2, comboBox7, comboBox6, comboBox8, comboBox10, comboBox11, comboBox9 };
            foreach (ComboBox comboBox in comboBoxes)
                comboBox.SelectedIndex = 0;
            // 过滤表各8行，其余各表32行；第一格有序号的行才算有效
            dataGridView_can0_filter.Rows.Add(8);
            dataGridView_can1_filter.Rows.Add(8);
            dataGridView_trigger.Rows.Add(32);
            dataGridView_timing.Rows.Add(32);
            dataGridView_dataCheck.Rows.Add(32);
            dataGridView_timeoutCheck.Rows.Add(32);
            // 连接设备前请求按钮不可用
            SetToolStripButtonsStatus(false);

            Thread comThread = new Thread(ComThread);
            comThread.IsBackground = true;
            comThread.Start();
        }

        /// <summary>
        /// Counts the rows from the top whose first cell holds a value; the first empty one ends the count.
        /// </summary>
        private int GetValidRowCount(DataGridView dataGridView)
        {
            int rowCount = 0;
            while (rowCount < dataGridView.Rows.Count && dataGridView.Rows[rowCount].Cells[0].Value != null)
                rowCount++;
            return rowCount;
        }

        static condition_t[] CreateConditionArray(int length)
        {
            condition_t[] conditions = new condition_t[length];
            for (int i = 0; i < length; i++)
                conditions[i] = new condition_t { data_acp = new byte[8], data_mask = new byte[8] };
            return conditions;
        }

        static filter_t CreateDefaultFilter()
        {
            return new filter_t { en = new byte[8], type = new byte[8], id_acp = new uint[8], id_mask = new uint[8] };
        }

        static timing_t[] CreateTimingArray(int length)
        {
            timing_t[] items = new timing_t[length];
            for (int i = 0; i < length; i++)
                items[i] = new timing_t { data = new byte[8] };
            return items;
        }

        #region Windows 窗体设计器生成的代码
        private void InitializeComponent()
        {
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.toolStripLabel1 = new System.Windows.Forms.ToolStripLabel();
            this.toolStripComboBox_com = new System.Windows.Forms.ToolStripComboBox();
            this.toolStripButton1 = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton2 = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton3 = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton4 = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton5 = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton6 = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton7 = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton8 = new System.Windows.Forms.ToolStripButton();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.checkBox_can0_enable = new System.Windows.Forms.CheckBox();
            this.label_can0_mode = new System.Windows.Forms.Label();
            this.comboBox_can0_mode = new System.Windows.Forms.ComboBox();
            this.label_can0_bps = new System.Windows.Forms.Label();
            this.textBox_can0_bps = new System.Windows.Forms.TextBox();
            this.checkBox_can1_enable = new System.Windows.Forms.CheckBox();
            this.label_can1_mode = new System.Windows.Forms.Label();
            this.comboBox_can1_mode = new System.Windows.Forms.ComboBox();
            this.label_can1_bps = new System.Windows.Forms.Label();
            this.textBox_can1_bps = new System.Windows.Forms.TextBox();
            this.checkBox_can_err_flag = new System.Windows.Forms.CheckBox();
            this.checkBox_can_merge_flag = new System.Windows.Forms.CheckBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.checkBox_di0_enable = new System.Windows.Forms.CheckBox();
            this.label_di0_mode = new System.Windows.Forms.Label();
            this.comboBox_di0_mode = new System.Windows.Forms.ComboBox();
            this.label_di0_reco_interval = new System.Windows.Forms.Label();
            this.comboBox_di0_reco_interval = new System.Windows.Forms.ComboBox();
            this.checkBox_do0_enable = new System.Windows.Forms.CheckBox();
            this.label_do0_mode = new System.Windows.Forms.Label();
            this.comboBox_do0_mode = new System.Windows.Forms.ComboBox();
            this.radioButton_do0_on = new System.Windows.Forms.RadioButton();
            this.radioButton_do0_off = new System.Windows.Forms.RadioButton();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.label_reco_type = new System.Windows.Forms.Label();
            this.comboBox_reco_type = new System.Windows.Forms.ComboBox();
            this.label4 = new System.Windows.Forms.Label();
            this.textBox4 = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.textBox5 = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.textBox6 = new System.Windows.Forms.TextBox();
            this.radioButton_trigger_1 = new System.Windows.Forms.RadioButton();
            this.radioButton_trigger_2 = new System.Windows.Forms.RadioButton();
            this.radioButton_trigger_3 = new System.Windows.Forms.RadioButton();
            this.radioButton_trigger_4 = new System.Windows.Forms.RadioButton();
            this.groupBox_trigger_1 = new System.Windows.Forms.GroupBox();
            this.label_trigger_1 = new System.Windows.Forms.Label();
            this.groupBox_trigger_2 = new System.Windows.Forms.GroupBox();
            this.label_trigger_2 = new System.Windows.Forms.Label();
            this.groupBox_trigger_3 = new System.Windows.Forms.GroupBox();
            this.label_trigger_3 = new System.Windows.Forms.Label();
            this.groupBox_trigger_4 = new System.Windows.Forms.GroupBox();
            this.label_trigger_4 = new System.Windows.Forms.Label();
            this.groupBox11 = new System.Windows.Forms.GroupBox();
            this.comboBox2 = new System.Windows.Forms.ComboBox();
            this.groupBox5 = new System.Windows.Forms.GroupBox();
            this.comboBox1 = new System.Windows.Forms.ComboBox();
            this.button_filter_update = new System.Windows.Forms.Button();
            this.button_filter_clear = new System.Windows.Forms.Button();
            this.dataGridView_can0_filter = new System.Windows.Forms.DataGridView();
            this.dataGridView_can1_filter = new System.Windows.Forms.DataGridView();
            this.groupBox6 = new System.Windows.Forms.GroupBox();
            this.button_trigger_update = new System.Windows.Forms.Button();
            this.button_trigger_clear = new System.Windows.Forms.Button();
            this.dataGridView_trigger = new System.Windows.Forms.DataGridView();
            this.groupBox7 = new System.Windows.Forms.GroupBox();
            this.checkBox4 = new System.Windows.Forms.CheckBox();
            this.label7 = new System.Windows.Forms.Label();
            this.textBox7 = new System.Windows.Forms.TextBox();
            this.button_timing_update = new System.Windows.Forms.Button();
            this.button_timing_clear = new System.Windows.Forms.Button();
            this.dataGridView_timing = new System.Windows.Forms.DataGridView();
            this.groupBox8 = new System.Windows.Forms.GroupBox();
            this.checkBox5 = new System.Windows.Forms.CheckBox();
            this.label10 = new System.Windows.Forms.Label();
            this.textBox10 = new System.Windows.Forms.TextBox();
            this.button_dataCheck_update = new System.Windows.Forms.Button();
            this.button_dataCheck_clear = new System.Windows.Forms.Button();
            this.comboBox7 = new System.Windows.Forms.ComboBox();
            this.comboBox6 = new System.Windows.Forms.ComboBox();
            this.comboBox8 = new System.Windows.Forms.ComboBox();
            this.dataGridView_dataCheck = new System.Windows.Forms.DataGridView();
            this.groupBox9 = new System.Windows.Forms.GroupBox();
            this.checkBox6 = new System.Windows.Forms.CheckBox();
            this.button_timeoutCheck_update = new System.Windows.Forms.Button();
            this.button_timeoutCheck_clear = new System.Windows.Forms.Button();
            this.comboBox10 = new System.Windows.Forms.ComboBox();
            this.comboBox11 = new System.Windows.Forms.ComboBox();
            this.comboBox9 = new System.Windows.Forms.ComboBox();
            this.dataGridView_timeoutCheck = new System.Windows.Forms.DataGridView();
            this.toolStrip1.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.groupBox_trigger_1.SuspendLayout();
            this.groupBox_trigger_2.SuspendLayout();
            this.groupBox_trigger_3.SuspendLayout();
            this.groupBox_trigger_4.SuspendLayout();
            this.groupBox11.SuspendLayout();
            this.groupBox5.SuspendLayout();
            this.groupBox6.SuspendLayout();
            this.groupBox7.SuspendLayout();
            this.groupBox8.SuspendLayout();
            this.groupBox9.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView_can0_filter)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView_can1_filter)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView_trigger)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView_timing)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView_dataCheck)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView_timeoutCheck)).BeginInit();
            this.SuspendLayout();
            // 
            // toolStrip1
            // 
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripLabel1,
            this.toolStripComboBox_com,
            this.toolStripButton1,
            this.toolStripButton2,
            this.toolStripButton3,
            this.toolStripButton4,
            this.toolStripButton5,
            this.toolStripButton6,
            this.toolStripButton7,
            this.toolStripButton8});
            this.toolStrip1.Location = new System.Drawing.Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(1280, 25);
            // 
            // toolStripLabel1
            // 
            this.toolStripLabel1.Name = "toolStripLabel1";
            this.toolStripLabel1.Text = "串口";
            // 
            // toolStripComboBox_com
            // 
            this.toolStripComboBox_com.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.toolStripComboBox_com.Name = "toolStripComboBox_com";
            this.toolStripComboBox_com.Size = new System.Drawing.Size(121, 25);
            // 
            // toolStripButton1
            // 
            this.toolStripButton1.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripButton1.Name = "toolStripButton1";
            this.toolStripButton1.Text = "连接设备";
            this.toolStripButton1.Click += new System.EventHandler(this.toolStripButton1_Click);
            // 
            // toolStripButton2
            // 
            this.toolStripButton2.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripButton2.Name = "toolStripButton2";
            this.toolStripButton2.Text = "读取参数";
            this.toolStripButton2.Click += new System.EventHandler(this.toolStripButton2_Click);
            // 
            // toolStripButton3
            // 
            this.toolStripButton3.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripButton3.Name = "toolStripButton3";
            this.toolStripButton3.Text = "下载参数";
            this.toolStripButton3.Click += new System.EventHandler(this.toolStripButton3_Click);
            // 
            // toolStripButton4
            // 
            this.toolStripButton4.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripButton4.Name = "toolStripButton4";
            this.toolStripButton4.Text = "读取时钟";
            this.toolStripButton4.Click += new System.EventHandler(this.toolStripButton4_Click);
            // 
            // toolStripButton5
            // 
            this.toolStripButton5.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripButton5.Name = "toolStripButton5";
            this.toolStripButton5.Text = "同步时钟";
            this.toolStripButton5.Click += new System.EventHandler(this.toolStripButton5_Click);
            // 
            // toolStripButton6
            // 
            this.toolStripButton6.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripButton6.Name = "toolStripButton6";
            this.toolStripButton6.Text = "请求0x06";
            this.toolStripButton6.Click += new System.EventHandler(this.toolStripButton6_Click);
            // 
            // toolStripButton7
            // 
            this.toolStripButton7.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripButton7.Name = "toolStripButton7";
            this.toolStripButton7.Text = "请求0x07";
            this.toolStripButton7.Click += new System.EventHandler(this.toolStripButton7_Click);
            // 
            // toolStripButton8
            // 
            this.toolStripButton8.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripButton8.Name = "toolStripButton8";
            this.toolStripButton8.Text = "请求0x08";
            this.toolStripButton8.Click += new System.EventHandler(this.toolStripButton8_Click);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.checkBox_can0_enable);
            this.groupBox1.Controls.Add(this.label_can0_mode);
            this.groupBox1.Controls.Add(this.comboBox_can0_mode);
            this.groupBox1.Controls.Add(this.label_can0_bps);
            this.groupBox1.Controls.Add(this.textBox_can0_bps);
            this.groupBox1.Controls.Add(this.checkBox_can1_enable);
            this.groupBox1.Controls.Add(this.label_can1_mode);
            this.groupBox1.Controls.Add(this.comboBox_can1_mode);
            this.groupBox1.Controls.Add(this.label_can1_bps);
            this.groupBox1.Controls.Add(this.textBox_can1_bps);
            this.groupBox1.Controls.Add(this.checkBox_can_err_flag);
            this.groupBox1.Controls.Add(this.checkBox_can_merge_flag);
            this.groupBox1.Location = new System.Drawing.Point(12, 35);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(400, 115);
            this.groupBox1.Text = "CAN参数";
            // 
            // checkBox_can0_enable
            // 
            this.checkBox_can0_enable.AutoSize = true;
            this.checkBox_can0_enable.Location = new System.Drawing.Point(10, 22);
            this.checkBox_can0_enable.Name = "checkBox_can0_enable";
            this.checkBox_can0_enable.Text = "CAN0使能";
            // 
            // label_can0_mode
            // 
            this.label_can0_mode.AutoSize = true;
            this.label_can0_mode.Location = new System.Drawing.Point(95, 24);
            this.label_can0_mode.Name = "label_can0_mode";
            this.label_can0_mode.Text = "模式";
            // 
            // comboBox_can0_mode
            // 
            this.comboBox_can0_mode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox_can0_mode.Items.AddRange(new object[] {
            "正常模式",
            "只听模式"});
            this.comboBox_can0_mode.Location = new System.Drawing.Point(130, 20);
            this.comboBox_can0_mode.Name = "comboBox_can0_mode";
            this.comboBox_can0_mode.Size = new System.Drawing.Size(90, 20);
            // 
            // label_can0_bps
            // 
            this.label_can0_bps.AutoSize = true;
            this.label_can0_bps.Location = new System.Drawing.Point(235, 24);
            this.label_can0_bps.Name = "label_can0_bps";
            this.label_can0_bps.Text = "波特率";
            // 
            // textBox_can0_bps
            // 
            this.textBox_can0_bps.Location = new System.Drawing.Point(282, 20);
            this.textBox_can0_bps.Name = "textBox_can0_bps";
            this.textBox_can0_bps.Size = new System.Drawing.Size(100, 21);
            this.textBox_can0_bps.Text = "20000";
            // 
            // checkBox_can1_enable
            // 
            this.checkBox_can1_enable.AutoSize = true;
            this.checkBox_can1_enable.Location = new System.Drawing.Point(10, 52);
            this.checkBox_can1_enable.Name = "checkBox_can1_enable";
            this.checkBox_can1_enable.Text = "CAN1使能";
            // 
            // label_can1_mode
            // 
            this.label_can1_mode.AutoSize = true;
            this.label_can1_mode.Location = new System.Drawing.Point(95, 54);
            this.label_can1_mode.Name = "label_can1_mode";
            this.label_can1_mode.Text = "模式";
            // 
            // comboBox_can1_mode
            // 
            this.comboBox_can1_mode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox_can1_mode.Items.AddRange(new object[] {
            "正常模式",
            "只听模式"});
            this.comboBox_can1_mode.Location = new System.Drawing.Point(130, 50);
            this.comboBox_can1_mode.Name = "comboBox_can1_mode";
            this.comboBox_can1_mode.Size = new System.Drawing.Size(90, 20);
            // 
            // label_can1_bps
            // 
            this.label_can1_bps.AutoSize = true;
            this.label_can1_bps.Location = new System.Drawing.Point(235, 54);
            this.label_can1_bps.Name = "label_can1_bps";
            this.label_can1_bps.Text = "波特率";
            // 
            // textBox_can1_bps
            // 
            this.textBox_can1_bps.Location = new System.Drawing.Point(282, 50);
            this.textBox_can1_bps.Name = "textBox_can1_bps";
            this.textBox_can1_bps.Size = new System.Drawing.Size(100, 21);
            this.textBox_can1_bps.Text = "20000";
            // 
            // checkBox_can_err_flag
            // 
            this.checkBox_can_err_flag.AutoSize = true;
            this.checkBox_can_err_flag.Location = new System.Drawing.Point(10, 82);
            this.checkBox_can_err_flag.Name = "checkBox_can_err_flag";
            this.checkBox_can_err_flag.Text = "记录错误帧";
            // 
            // checkBox_can_merge_flag
            // 
            this.checkBox_can_merge_flag.AutoSize = true;
            this.checkBox_can_merge_flag.Location = new System.Drawing.Point(130, 82);
            this.checkBox_can_merge_flag.Name = "checkBox_can_merge_flag";
            this.checkBox_can_merge_flag.Text = "合并CAN0/CAN1";
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.checkBox_di0_enable);
            this.groupBox2.Controls.Add(this.label_di0_mode);
            this.groupBox2.Controls.Add(this.comboBox_di0_mode);
            this.groupBox2.Controls.Add(this.label_di0_reco_interval);
            this.groupBox2.Controls.Add(this.comboBox_di0_reco_interval);
            this.groupBox2.Controls.Add(this.checkBox_do0_enable);
            this.groupBox2.Controls.Add(this.label_do0_mode);
            this.groupBox2.Controls.Add(this.comboBox_do0_mode);
            this.groupBox2.Controls.Add(this.radioButton_do0_on);
            this.groupBox2.Controls.Add(this.radioButton_do0_off);
            this.groupBox2.Location = new System.Drawing.Point(12, 155);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(400, 110);
            this.groupBox2.Text = "DI/DO";
            // 
            // checkBox_di0_enable
            // 
            this.checkBox_di0_enable.AutoSize = true;
            this.checkBox_di0_enable.Location = new System.Drawing.Point(10, 22);
            this.checkBox_di0_enable.Name = "checkBox_di0_enable";
            this.checkBox_di0_enable.Text = "DI0使能";
            // 
            // label_di0_mode
            // 
            this.label_di0_mode.AutoSize = true;
            this.label_di0_mode.Location = new System.Drawing.Point(95, 24);
            this.label_di0_mode.Name = "label_di0_mode";
            this.label_di0_mode.Text = "功能";
            // 
            // comboBox_di0_mode
            // 
            this.comboBox_di0_mode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox_di0_mode.Items.AddRange(new object[] {
            "触发记录",
            "状态记录"});
            this.comboBox_di0_mode.Location = new System.Drawing.Point(130, 20);
            this.comboBox_di0_mode.Name = "comboBox_di0_mode";
            this.comboBox_di0_mode.Size = new System.Drawing.Size(90, 20);
            // 
            // label_di0_reco_interval
            // 
            this.label_di0_reco_interval.AutoSize = true;
            this.label_di0_reco_interval.Location = new System.Drawing.Point(235, 24);
            this.label_di0_reco_interval.Name = "label_di0_reco_interval";
            this.label_di0_reco_interval.Text = "间隔";
            // 
            // comboBox_di0_reco_interval
            // 
            this.comboBox_di0_reco_interval.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox_di0_reco_interval.Items.AddRange(new object[] {
            "10ms",
            "100ms",
            "1s"});
            this.comboBox_di0_reco_interval.Location = new System.Drawing.Point(282, 20);
            this.comboBox_di0_reco_interval.Name = "comboBox_di0_reco_interval";
            this.comboBox_di0_reco_interval.Size = new System.Drawing.Size(100, 20);
            // 
            // checkBox_do0_enable
            // 
            this.checkBox_do0_enable.AutoSize = true;
            this.checkBox_do0_enable.Location = new System.Drawing.Point(10, 52);
            this.checkBox_do0_enable.Name = "checkBox_do0_enable";
            this.checkBox_do0_enable.Text = "DO0使能";
            // 
            // label_do0_mode
            // 
            this.label_do0_mode.AutoSize = true;
            this.label_do0_mode.Location = new System.Drawing.Point(95, 54);
            this.label_do0_mode.Name = "label_do0_mode";
            this.label_do0_mode.Text = "功能";
            // 
            // comboBox_do0_mode
            // 
            this.comboBox_do0_mode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox_do0_mode.Items.AddRange(new object[] {
            "记录指示",
            "报警输出"});
            this.comboBox_do0_mode.Location = new System.Drawing.Point(130, 50);
            this.comboBox_do0_mode.Name = "comboBox_do0_mode";
            this.comboBox_do0_mode.Size = new System.Drawing.Size(90, 20);
            // 
            // radioButton_do0_on
            // 
            this.radioButton_do0_on.AutoSize = true;
            this.radioButton_do0_on.Checked = true;
            this.radioButton_do0_on.Location = new System.Drawing.Point(130, 82);
            this.radioButton_do0_on.Name = "radioButton_do0_on";
            this.radioButton_do0_on.TabStop = true;
            this.radioButton_do0_on.Text = "默认开";
            // 
            // radioButton_do0_off
            // 
            this.radioButton_do0_off.AutoSize = true;
            this.radioButton_do0_off.Location = new System.Drawing.Point(235, 82);
            this.radioButton_do0_off.Name = "radioButton_do0_off";
            this.radioButton_do0_off.Text = "默认关";
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.label_reco_type);
            this.groupBox3.Controls.Add(this.comboBox_reco_type);
            this.groupBox3.Controls.Add(this.label4);
            this.groupBox3.Controls.Add(this.textBox4);
            this.groupBox3.Controls.Add(this.label5);
            this.groupBox3.Controls.Add(this.textBox5);
            this.groupBox3.Controls.Add(this.label6);
            this.groupBox3.Controls.Add(this.textBox6);
            this.groupBox3.Controls.Add(this.radioButton_trigger_1);
            this.groupBox3.Controls.Add(this.radioButton_trigger_2);
            this.groupBox3.Controls.Add(this.radioButton_trigger_3);
            this.groupBox3.Controls.Add(this.radioButton_trigger_4);
            this.groupBox3.Controls.Add(this.groupBox_trigger_1);
            this.groupBox3.Controls.Add(this.groupBox_trigger_2);
            this.groupBox3.Controls.Add(this.groupBox_trigger_3);
            this.groupBox3.Controls.Add(this.groupBox_trigger_4);
            this.groupBox3.Controls.Add(this.groupBox11);
            this.groupBox3.Location = new System.Drawing.Point(12, 270);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(400, 245);
            this.groupBox3.Text = "记录参数";
            // 
            // label_reco_type
            // 
            this.label_reco_type.AutoSize = true;
            this.label_reco_type.Location = new System.Drawing.Point(10, 24);
            this.label_reco_type.Name = "label_reco_type";
            this.label_reco_type.Text = "记录方式";
            // 
            // comboBox_reco_type
            // 
            this.comboBox_reco_type.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox_reco_type.Items.AddRange(new object[] {
            "循环记录",
            "写满停止"});
            this.comboBox_reco_type.Location = new System.Drawing.Point(70, 20);
            this.comboBox_reco_type.Name = "comboBox_reco_type";
            this.comboBox_reco_type.Size = new System.Drawing.Size(100, 20);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(200, 24);
            this.label4.Name = "label4";
            this.label4.Text = "文件大小(MB)";
            // 
            // textBox4
            // 
            this.textBox4.Location = new System.Drawing.Point(290, 20);
            this.textBox4.Name = "textBox4";
            this.textBox4.Size = new System.Drawing.Size(90, 21);
            this.textBox4.Text = "16";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(10, 54);
            this.label5.Name = "label5";
            this.label5.Text = "记录帧数";
            // 
            // textBox5
            // 
            this.textBox5.Location = new System.Drawing.Point(70, 50);
            this.textBox5.Name = "textBox5";
            this.textBox5.Size = new System.Drawing.Size(100, 21);
            this.textBox5.Text = "10";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(200, 54);
            this.label6.Name = "label6";
            this.label6.Text = "记录时间(s)";
            // 
            // textBox6
            // 
            this.textBox6.Location = new System.Drawing.Point(290, 50);
            this.textBox6.Name = "textBox6";
            this.textBox6.Size = new System.Drawing.Size(90, 21);
            this.textBox6.Text = "10";
            // 
            // radioButton_trigger_1
            // 
            this.radioButton_trigger_1.Checked = true;
            this.radioButton_trigger_1.Location = new System.Drawing.Point(10, 80);
            this.radioButton_trigger_1.Name = "radioButton_trigger_1";
            this.radioButton_trigger_1.Size = new System.Drawing.Size(85, 16);
            this.radioButton_trigger_1.TabStop = true;
            this.radioButton_trigger_1.Text = "立即记录";
            this.radioButton_trigger_1.CheckedChanged += new System.EventHandler(this.radioButton_trigger_CheckedChanged);
            // 
            // radioButton_trigger_2
            // 
            this.radioButton_trigger_2.Location = new System.Drawing.Point(105, 80);
            this.radioButton_trigger_2.Name = "radioButton_trigger_2";
            this.radioButton_trigger_2.Size = new System.Drawing.Size(85, 16);
            this.radioButton_trigger_2.Text = "DI触发";
            this.radioButton_trigger_2.CheckedChanged += new System.EventHandler(this.radioButton_trigger_CheckedChanged);
            // 
            // radioButton_trigger_3
            // 
            this.radioButton_trigger_3.Location = new System.Drawing.Point(200, 80);
            this.radioButton_trigger_3.Name = "radioButton_trigger_3";
            this.radioButton_trigger_3.Size = new System.Drawing.Size(85, 16);
            this.radioButton_trigger_3.Text = "条件触发";
            this.radioButton_trigger_3.CheckedChanged += new System.EventHandler(this.radioButton_trigger_CheckedChanged);
            // 
            // radioButton_trigger_4
            // 
            this.radioButton_trigger_4.Location = new System.Drawing.Point(295, 80);
            this.radioButton_trigger_4.Name = "radioButton_trigger_4";
            this.radioButton_trigger_4.Size = new System.Drawing.Size(85, 16);
            this.radioButton_trigger_4.Text = "定时记录";
            this.radioButton_trigger_4.CheckedChanged += new System.EventHandler(this.radioButton_trigger_CheckedChanged);
            // 
            // groupBox_trigger_1
            // 
            this.groupBox_trigger_1.Controls.Add(this.label_trigger_1);
            this.groupBox_trigger_1.Location = new System.Drawing.Point(10, 105);
            this.groupBox_trigger_1.Name = "groupBox_trigger_1";
            this.groupBox_trigger_1.Size = new System.Drawing.Size(380, 60);
            this.groupBox_trigger_1.Text = "立即记录";
            // 
            // label_trigger_1
            // 
            this.label_trigger_1.AutoSize = true;
            this.label_trigger_1.Location = new System.Drawing.Point(10, 24);
            this.label_trigger_1.Name = "label_trigger_1";
            this.label_trigger_1.Text = "上电后立即开始记录";
            // 
            // groupBox_trigger_2
            // 
            this.groupBox_trigger_2.Controls.Add(this.label_trigger_2);
            this.groupBox_trigger_2.Location = new System.Drawing.Point(10, 105);
            this.groupBox_trigger_2.Name = "groupBox_trigger_2";
            this.groupBox_trigger_2.Size = new System.Drawing.Size(380, 60);
            this.groupBox_trigger_2.Text = "DI触发";
            this.groupBox_trigger_2.Visible = false;
            // 
            // label_trigger_2
            // 
            this.label_trigger_2.AutoSize = true;
            this.label_trigger_2.Location = new System.Drawing.Point(10, 24);
            this.label_trigger_2.Name = "label_trigger_2";
            this.label_trigger_2.Text = "DI0输入触发后开始记录";
            // 
            // groupBox_trigger_3
            // 
            this.groupBox_trigger_3.Controls.Add(this.label_trigger_3);
            this.groupBox_trigger_3.Location = new System.Drawing.Point(10, 105);
            this.groupBox_trigger_3.Name = "groupBox_trigger_3";
            this.groupBox_trigger_3.Size = new System.Drawing.Size(380, 60);
            this.groupBox_trigger_3.Text = "条件触发";
            this.groupBox_trigger_3.Visible = false;
            // 
            // label_trigger_3
            // 
            this.label_trigger_3.AutoSize = true;
            this.label_trigger_3.Location = new System.Drawing.Point(10, 24);
            this.label_trigger_3.Name = "label_trigger_3";
            this.label_trigger_3.Text = "满足触发表中的条件后开始记录";
            // 
            // groupBox_trigger_4
            // 
            this.groupBox_trigger_4.Controls.Add(this.label_trigger_4);
            this.groupBox_trigger_4.Location = new System.Drawing.Point(10, 105);
            this.groupBox_trigger_4.Name = "groupBox_trigger_4";
            this.groupBox_trigger_4.Size = new System.Drawing.Size(380, 60);
            this.groupBox_trigger_4.Text = "定时记录";
            this.groupBox_trigger_4.Visible = false;
            // 
            // label_trigger_4
            // 
            this.label_trigger_4.AutoSize = true;
            this.label_trigger_4.Location = new System.Drawing.Point(10, 24);
            this.label_trigger_4.Name = "label_trigger_4";
            this.label_trigger_4.Text = "按记录时间分段记录";
            // 
            // groupBox11
            // 
            this.groupBox11.Controls.Add(this.comboBox2);
            this.groupBox11.Location = new System.Drawing.Point(10, 175);
            this.groupBox11.Name = "groupBox11";
            this.groupBox11.Size = new System.Drawing.Size(380, 60);
            this.groupBox11.Text = "条件关系";
            this.groupBox11.Visible = false;
            // 
            // comboBox2
            // 
            this.comboBox2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox2.Items.AddRange(new object[] {
            "满足任一条件",
            "满足全部条件"});
            this.comboBox2.Location = new System.Drawing.Point(10, 22);
            this.comboBox2.Name = "comboBox2";
            this.comboBox2.Size = new System.Drawing.Size(150, 20);
            // 
            // groupBox5
            // 
            this.groupBox5.Controls.Add(this.comboBox1);
            this.groupBox5.Controls.Add(this.button_filter_update);
            this.groupBox5.Controls.Add(this.button_filter_clear);
            this.groupBox5.Controls.Add(this.dataGridView_can0_filter);
            this.groupBox5.Controls.Add(this.dataGridView_can1_filter);
            this.groupBox5.Location = new System.Drawing.Point(420, 35);
            this.groupBox5.Name = "groupBox5";
            this.groupBox5.Size = new System.Drawing.Size(420, 235);
            this.groupBox5.Text = "过滤表";
            // 
            // comboBox1
            // 
            this.comboBox1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox1.Items.AddRange(new object[] {
            "CAN0",
            "CAN1"});
            this.comboBox1.Location = new System.Drawing.Point(10, 20);
            this.comboBox1.Name = "comboBox1";
            this.comboBox1.Size = new System.Drawing.Size(90, 20);
            this.comboBox1.SelectedIndexChanged += new System.EventHandler(this.comboBox1_SelectedIndexChanged);
            // 
            // button_filter_update
            // 
            this.button_filter_update.Location = new System.Drawing.Point(270, 18);
            this.button_filter_update.Name = "button_filter_update";
            this.button_filter_update.Size = new System.Drawing.Size(60, 23);
            this.button_filter_update.Text = "修改";
            this.button_filter_update.Click += new System.EventHandler(this.button_update_Click);
            // 
            // button_filter_clear
            // 
            this.button_filter_clear.Location = new System.Drawing.Point(345, 18);
            this.button_filter_clear.Name = "button_filter_clear";
            this.button_filter_clear.Size = new System.Drawing.Size(60, 23);
            this.button_filter_clear.Text = "清空";
            this.button_filter_clear.Click += new System.EventHandler(this.button_clear_Click);
            // 
            // dataGridView_can0_filter
            // 
            this.dataGridView_can0_filter.Columns.Add("Column0", "序号");
            this.dataGridView_can0_filter.Columns.Add("Column1", "接收ID");
            this.dataGridView_can0_filter.Columns.Add("Column2", "屏蔽码");
            this.dataGridView_can0_filter.Columns.Add("Column3", "帧类型");
            this.dataGridView_can0_filter.AllowUserToAddRows = false;
            this.dataGridView_can0_filter.AllowUserToDeleteRows = false;
            this.dataGridView_can0_filter.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dataGridView_can0_filter.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView_can0_filter.Location = new System.Drawing.Point(10, 48);
            this.dataGridView_can0_filter.Name = "dataGridView_can0_filter";
            this.dataGridView_can0_filter.RowHeadersVisible = false;
            this.dataGridView_can0_filter.RowTemplate.Height = 20;
            this.dataGridView_can0_filter.Size = new System.Drawing.Size(400, 180);
            // 
            // dataGridView_can1_filter
            // 
            this.dataGridView_can1_filter.Columns.Add("Column0", "序号");
            this.dataGridView_can1_filter.Columns.Add("Column1", "接收ID");
            this.dataGridView_can1_filter.Columns.Add("Column2", "屏蔽码");
            this.dataGridView_can1_filter.Columns.Add("Column3", "帧类型");
            this.dataGridView_can1_filter.AllowUserToAddRows = false;
            this.dataGridView_can1_filter.AllowUserToDeleteRows = false;
            this.dataGridView_can1_filter.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dataGridView_can1_filter.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView_can1_filter.Location = new System.Drawing.Point(10, 48);
            this.dataGridView_can1_filter.Name = "dataGridView_can1_filter";
            this.dataGridView_can1_filter.RowHeadersVisible = false;
            this.dataGridView_can1_filter.RowTemplate.Height = 20;
            this.dataGridView_can1_filter.Size = new System.Drawing.Size(400, 180);
            this.dataGridView_can1_filter.Visible = false;
            // 
            // groupBox6
            // 
            this.groupBox6.Controls.Add(this.button_trigger_update);
            this.groupBox6.Controls.Add(this.button_trigger_clear);
            this.groupBox6.Controls.Add(this.dataGridView_trigger);
            this.groupBox6.Location = new System.Drawing.Point(850, 35);
            this.groupBox6.Name = "groupBox6";
            this.groupBox6.Size = new System.Drawing.Size(420, 235);
            this.groupBox6.Text = "触发表";
            // 
            // button_trigger_update
            // 
            this.button_trigger_update.Location = new System.Drawing.Point(270, 18);
            this.button_trigger_update.Name = "button_trigger_update";
            this.button_trigger_update.Size = new System.Drawing.Size(60, 23);
            this.button_trigger_update.Text = "修改";
            this.button_trigger_update.Click += new System.EventHandler(this.button_update_Click);
            // 
            // button_trigger_clear
            // 
            this.button_trigger_clear.Location = new System.Drawing.Point(345, 18);
            this.button_trigger_clear.Name = "button_trigger_clear";
            this.button_trigger_clear.Size = new System.Drawing.Size(60, 23);
            this.button_trigger_clear.Text = "清空";
            this.button_trigger_clear.Click += new System.EventHandler(this.button_clear_Click);
            // 
            // dataGridView_trigger
            // 
            this.dataGridView_trigger.Columns.Add("Column0", "序号");
            this.dataGridView_trigger.Columns.Add("Column1", "通道");
            this.dataGridView_trigger.Columns.Add("Column2", "触发条件");
            this.dataGridView_trigger.AllowUserToAddRows = false;
            this.dataGridView_trigger.AllowUserToDeleteRows = false;
            this.dataGridView_trigger.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dataGridView_trigger.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView_trigger.Location = new System.Drawing.Point(10, 48);
            this.dataGridView_trigger.Name = "dataGridView_trigger";
            this.dataGridView_trigger.RowHeadersVisible = false;
            this.dataGridView_trigger.RowTemplate.Height = 20;
            this.dataGridView_trigger.Size = new System.Drawing.Size(400, 180);
            // 
            // groupBox7
            // 
            this.groupBox7.Controls.Add(this.checkBox4);
            this.groupBox7.Controls.Add(this.label7);
            this.groupBox7.Controls.Add(this.textBox7);
            this.groupBox7.Controls.Add(this.button_timing_update);
            this.groupBox7.Controls.Add(this.button_timing_clear);
            this.groupBox7.Controls.Add(this.dataGridView_timing);
            this.groupBox7.Location = new System.Drawing.Point(420, 275);
            this.groupBox7.Name = "groupBox7";
            this.groupBox7.Size = new System.Drawing.Size(850, 240);
            this.groupBox7.Text = "定时发送";
            // 
            // checkBox4
            // 
            this.checkBox4.AutoSize = true;
            this.checkBox4.Location = new System.Drawing.Point(10, 22);
            this.checkBox4.Name = "checkBox4";
            this.checkBox4.Text = "使能";
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(70, 24);
            this.label7.Name = "label7";
            this.label7.Text = "超时(ms)";
            // 
            // textBox7
            // 
            this.textBox7.Location = new System.Drawing.Point(130, 20);
            this.textBox7.Name = "textBox7";
            this.textBox7.Size = new System.Drawing.Size(80, 21);
            this.textBox7.Text = "1000";
            // 
            // button_timing_update
            // 
            this.button_timing_update.Location = new System.Drawing.Point(700, 18);
            this.button_timing_update.Name = "button_timing_update";
            this.button_timing_update.Size = new System.Drawing.Size(60, 23);
            this.button_timing_update.Text = "修改";
            this.button_timing_update.Click += new System.EventHandler(this.button_update_Click);
            // 
            // button_timing_clear
            // 
            this.button_timing_clear.Location = new System.Drawing.Point(775, 18);
            this.button_timing_clear.Name = "button_timing_clear";
            this.button_timing_clear.Size = new System.Drawing.Size(60, 23);
            this.button_timing_clear.Text = "清空";
            this.button_timing_clear.Click += new System.EventHandler(this.button_clear_Click);
            // 
            // dataGridView_timing
            // 
            this.dataGridView_timing.Columns.Add("Column0", "序号");
            this.dataGridView_timing.Columns.Add("Column1", "通道");
            this.dataGridView_timing.Columns.Add("Column2", "ID");
            this.dataGridView_timing.Columns.Add("Column3", "帧类型");
            this.dataGridView_timing.Columns.Add("Column4", "帧格式");
            this.dataGridView_timing.Columns.Add("Column5", "周期(ms)");
            this.dataGridView_timing.Columns.Add("Column6", "次数");
            this.dataGridView_timing.Columns.Add("Column7", "数据");
            this.dataGridView_timing.AllowUserToAddRows = false;
            this.dataGridView_timing.AllowUserToDeleteRows = false;
            this.dataGridView_timing.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dataGridView_timing.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView_timing.Location = new System.Drawing.Point(10, 48);
            this.dataGridView_timing.Name = "dataGridView_timing";
            this.dataGridView_timing.RowHeadersVisible = false;
            this.dataGridView_timing.RowTemplate.Height = 20;
            this.dataGridView_timing.Size = new System.Drawing.Size(830, 185);
            // 
            // groupBox8
            // 
            this.groupBox8.Controls.Add(this.checkBox5);
            this.groupBox8.Controls.Add(this.label10);
            this.groupBox8.Controls.Add(this.textBox10);
            this.groupBox8.Controls.Add(this.button_dataCheck_update);
            this.groupBox8.Controls.Add(this.button_dataCheck_clear);
            this.groupBox8.Controls.Add(this.comboBox7);
            this.groupBox8.Controls.Add(this.comboBox6);
            this.groupBox8.Controls.Add(this.comboBox8);
            this.groupBox8.Controls.Add(this.dataGridView_dataCheck);
            this.groupBox8.Location = new System.Drawing.Point(12, 520);
            this.groupBox8.Name = "groupBox8";
            this.groupBox8.Size = new System.Drawing.Size(400, 230);
            this.groupBox8.Text = "数据校验";
            // 
            // checkBox5
            // 
            this.checkBox5.AutoSize = true;
            this.checkBox5.Location = new System.Drawing.Point(10, 22);
            this.checkBox5.Name = "checkBox5";
            this.checkBox5.Text = "使能";
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(70, 24);
            this.label10.Name = "label10";
            this.label10.Text = "时间(ms)";
            // 
            // textBox10
            // 
            this.textBox10.Location = new System.Drawing.Point(130, 20);
            this.textBox10.Name = "textBox10";
            this.textBox10.Size = new System.Drawing.Size(60, 21);
            this.textBox10.Text = "5000";
            // 
            // button_dataCheck_update
            // 
            this.button_dataCheck_update.Location = new System.Drawing.Point(255, 18);
            this.button_dataCheck_update.Name = "button_dataCheck_update";
            this.button_dataCheck_update.Size = new System.Drawing.Size(60, 23);
            this.button_dataCheck_update.Text = "修改";
            this.button_dataCheck_update.Click += new System.EventHandler(this.button_update_Click);
            // 
            // button_dataCheck_clear
            // 
            this.button_dataCheck_clear.Location = new System.Drawing.Point(330, 18);
            this.button_dataCheck_clear.Name = "button_dataCheck_clear";
            this.button_dataCheck_clear.Size = new System.Drawing.Size(60, 23);
            this.button_dataCheck_clear.Text = "清空";
            this.button_dataCheck_clear.Click += new System.EventHandler(this.button_clear_Click);
            // 
            // comboBox7
            // 
            this.comboBox7.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox7.Items.AddRange(new object[] {
            "数据相等",
            "数据不等"});
            this.comboBox7.Location = new System.Drawing.Point(10, 48);
            this.comboBox7.Name = "comboBox7";
            this.comboBox7.Size = new System.Drawing.Size(110, 20);
            // 
            // comboBox6
            // 
            this.comboBox6.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox6.Items.AddRange(new object[] {
            "仅记录",
            "输出DO"});
            this.comboBox6.Location = new System.Drawing.Point(140, 48);
            this.comboBox6.Name = "comboBox6";
            this.comboBox6.Size = new System.Drawing.Size(110, 20);
            // 
            // comboBox8
            // 
            this.comboBox8.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox8.Items.AddRange(new object[] {
            "一般",
            "严重"});
            this.comboBox8.Location = new System.Drawing.Point(270, 48);
            this.comboBox8.Name = "comboBox8";
            this.comboBox8.Size = new System.Drawing.Size(110, 20);
            // 
            // dataGridView_dataCheck
            // 
            this.dataGridView_dataCheck.Columns.Add("Column0", "序号");
            this.dataGridView_dataCheck.Columns.Add("Column1", "通道");
            this.dataGridView_dataCheck.Columns.Add("Column2", "帧类型");
            this.dataGridView_dataCheck.Columns.Add("Column3", "起始ID");
            this.dataGridView_dataCheck.Columns.Add("Column4", "结束ID");
            this.dataGridView_dataCheck.Columns.Add("Column5", "数据");
            this.dataGridView_dataCheck.Columns.Add("Column6", "屏蔽码");
            this.dataGridView_dataCheck.AllowUserToAddRows = false;
            this.dataGridView_dataCheck.AllowUserToDeleteRows = false;
            this.dataGridView_dataCheck.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dataGridView_dataCheck.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView_dataCheck.Location = new System.Drawing.Point(10, 76);
            this.dataGridView_dataCheck.Name = "dataGridView_dataCheck";
            this.dataGridView_dataCheck.RowHeadersVisible = false;
            this.dataGridView_dataCheck.RowTemplate.Height = 20;
            this.dataGridView_dataCheck.Size = new System.Drawing.Size(380, 145);
            // 
            // groupBox9
            // 
            this.groupBox9.Controls.Add(this.checkBox6);
            this.groupBox9.Controls.Add(this.button_timeoutCheck_update);
            this.groupBox9.Controls.Add(this.button_timeoutCheck_clear);
            this.groupBox9.Controls.Add(this.comboBox10);
            this.groupBox9.Controls.Add(this.comboBox11);
            this.groupBox9.Controls.Add(this.comboBox9);
            this.groupBox9.Controls.Add(this.dataGridView_timeoutCheck);
            this.groupBox9.Location = new System.Drawing.Point(420, 520);
            this.groupBox9.Name = "groupBox9";
            this.groupBox9.Size = new System.Drawing.Size(850, 230);
            this.groupBox9.Text = "超时校验";
            // 
            // checkBox6
            // 
            this.checkBox6.AutoSize = true;
            this.checkBox6.Location = new System.Drawing.Point(10, 22);
            this.checkBox6.Name = "checkBox6";
            this.checkBox6.Text = "使能";
            // 
            // button_timeoutCheck_update
            // 
            this.button_timeoutCheck_update.Location = new System.Drawing.Point(700, 18);
            this.button_timeoutCheck_update.Name = "button_timeoutCheck_update";
            this.button_timeoutCheck_update.Size = new System.Drawing.Size(60, 23);
            this.button_timeoutCheck_update.Text = "修改";
            this.button_timeoutCheck_update.Click += new System.EventHandler(this.button_update_Click);
            // 
            // button_timeoutCheck_clear
            // 
            this.button_timeoutCheck_clear.Location = new System.Drawing.Point(775, 18);
            this.button_timeoutCheck_clear.Name = "button_timeoutCheck_clear";
            this.button_timeoutCheck_clear.Size = new System.Drawing.Size(60, 23);
            this.button_timeoutCheck_clear.Text = "清空";
            this.button_timeoutCheck_clear.Click += new System.EventHandler(this.button_clear_Click);
            // 
            // comboBox10
            // 
            this.comboBox10.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox10.Items.AddRange(new object[] {
            "单次超时",
            "持续超时"});
            this.comboBox10.Location = new System.Drawing.Point(10, 48);
            this.comboBox10.Name = "comboBox10";
            this.comboBox10.Size = new System.Drawing.Size(110, 20);
            // 
            // comboBox11
            // 
            this.comboBox11.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox11.Items.AddRange(new object[] {
            "仅记录",
            "输出DO"});
            this.comboBox11.Location = new System.Drawing.Point(140, 48);
            this.comboBox11.Name = "comboBox11";
            this.comboBox11.Size = new System.Drawing.Size(110, 20);
            // 
            // comboBox9
            // 
            this.comboBox9.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox9.Items.AddRange(new object[] {
            "一般",
            "严重"});
            this.comboBox9.Location = new System.Drawing.Point(270, 48);
            this.comboBox9.Name = "comboBox9";
            this.comboBox9.Size = new System.Drawing.Size(110, 20);
            // 
            // dataGridView_timeoutCheck
            // 
            this.dataGridView_timeoutCheck.Columns.Add("Column0", "序号");
            this.dataGridView_timeoutCheck.Columns.Add("Column1", "通道");
            this.dataGridView_timeoutCheck.Columns.Add("Column2", "帧类型");
            this.dataGridView_timeoutCheck.Columns.Add("Column3", "起始ID");
            this.dataGridView_timeoutCheck.Columns.Add("Column4", "结束ID");
            this.dataGridView_timeoutCheck.AllowUserToAddRows = false;
            this.dataGridView_timeoutCheck.AllowUserToDeleteRows = false;
            this.dataGridView_timeoutCheck.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dataGridView_timeoutCheck.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView_timeoutCheck.Location = new System.Drawing.Point(10, 76);
            this.dataGridView_timeoutCheck.Name = "dataGridView_timeoutCheck";
            this.dataGridView_timeoutCheck.RowHeadersVisible = false;
            this.dataGridView_timeoutCheck.RowTemplate.Height = 20;
            this.dataGridView_timeoutCheck.Size = new System.Drawing.Size(830, 145);
            // 
            // CAN_Record
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1280, 760);
            this.Controls.Add(this.groupBox9);
            this.Controls.Add(this.groupBox8);
            this.Controls.Add(this.groupBox7);
            this.Controls.Add(this.groupBox6);
            this.Controls.Add(this.groupBox5);
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.toolStrip1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "CAN_Record";
            this.Text = "CAN记录仪配置";
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.groupBox_trigger_1.ResumeLayout(false);
            this.groupBox_trigger_1.PerformLayout();
            this.groupBox_trigger_2.ResumeLayout(false);
            this.groupBox_trigger_2.PerformLayout();
            this.groupBox_trigger_3.ResumeLayout(false);
            this.groupBox_trigger_3.PerformLayout();
            this.groupBox_trigger_4.ResumeLayout(false);
            this.groupBox_trigger_4.PerformLayout();
            this.groupBox11.ResumeLayout(false);
            this.groupBox11.PerformLayout();
            this.groupBox5.ResumeLayout(false);
            this.groupBox5.PerformLayout();
            this.groupBox6.ResumeLayout(false);
            this.groupBox6.PerformLayout();
            this.groupBox7.ResumeLayout(false);
            this.groupBox7.PerformLayout();
            this.groupBox8.ResumeLayout(false);
            this.groupBox8.PerformLayout();
            this.groupBox9.ResumeLayout(false);
            this.groupBox9.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView_can0_filter)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView_can1_filter)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView_trigger)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView_timing)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView_dataCheck)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView_timeoutCheck)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripLabel toolStripLabel1;
        private System.Windows.Forms.ToolStripComboBox toolStripComboBox_com;
        private System.Windows.Forms.ToolStripButton toolStripButton1;
        private System.Windows.Forms.ToolStripButton toolStripButton2;
        private System.Windows.Forms.ToolStripButton toolStripButton3;
        private System.Windows.Forms.ToolStripButton toolStripButton4;
        private System.Windows.Forms.ToolStripButton toolStripButton5;
        private System.Windows.Forms.ToolStripButton toolStripButton6;
        private System.Windows.Forms.ToolStripButton toolStripButton7;
        private System.Windows.Forms.ToolStripButton toolStripButton8;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.CheckBox checkBox_can0_enable;
        private System.Windows.Forms.Label label_can0_mode;
        private System.Windows.Forms.ComboBox comboBox_can0_mode;
        private System.Windows.Forms.Label label_can0_bps;
        private System.Windows.Forms.TextBox textBox_can0_bps;
        private System.Windows.Forms.CheckBox checkBox_can1_enable;
        private System.Windows.Forms.Label label_can1_mode;
        private System.Windows.Forms.ComboBox comboBox_can1_mode;
        private System.Windows.Forms.Label label_can1_bps;
        private System.Windows.Forms.TextBox textBox_can1_bps;
        private System.Windows.Forms.CheckBox checkBox_can_err_flag;
        private System.Windows.Forms.CheckBox checkBox_can_merge_flag;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.CheckBox checkBox_di0_enable;
        private System.Windows.Forms.Label label_di0_mode;
        private System.Windows.Forms.ComboBox comboBox_di0_mode;
        private System.Windows.Forms.Label label_di0_reco_interval;
        private System.Windows.Forms.ComboBox comboBox_di0_reco_interval;
        private System.Windows.Forms.CheckBox checkBox_do0_enable;
        private System.Windows.Forms.Label label_do0_mode;
        private System.Windows.Forms.ComboBox comboBox_do0_mode;
        private System.Windows.Forms.RadioButton radioButton_do0_on;
        private System.Windows.Forms.RadioButton radioButton_do0_off;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.Label label_reco_type;
        private System.Windows.Forms.ComboBox comboBox_reco_type;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox textBox4;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox textBox5;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.TextBox textBox6;
        private System.Windows.Forms.RadioButton radioButton_trigger_1;
        private System.Windows.Forms.RadioButton radioButton_trigger_2;
        private System.Windows.Forms.RadioButton radioButton_trigger_3;
        private System.Windows.Forms.RadioButton radioButton_trigger_4;
        private System.Windows.Forms.GroupBox groupBox_trigger_1;
        private System.Windows.Forms.Label label_trigger_1;
        private System.Windows.Forms.GroupBox groupBox_trigger_2;
        private System.Windows.Forms.Label label_trigger_2;
        private System.Windows.Forms.GroupBox groupBox_trigger_3;
        private System.Windows.Forms.Label label_trigger_3;
        private System.Windows.Forms.GroupBox groupBox_trigger_4;
        private System.Windows.Forms.Label label_trigger_4;
        private System.Windows.Forms.GroupBox groupBox11;
        private System.Windows.Forms.ComboBox comboBox2;
        private System.Windows.Forms.GroupBox groupBox5;
        private System.Windows.Forms.ComboBox comboBox1;
        private System.Windows.Forms.Button button_filter_update;
        private System.Windows.Forms.Button button_filter_clear;
        private System.Windows.Forms.DataGridView dataGridView_can0_filter;
        private System.Windows.Forms.DataGridView dataGridView_can1_filter;
        private System.Windows.Forms.GroupBox groupBox6;
        private System.Windows.Forms.Button button_trigger_update;
        private System.Windows.Forms.Button button_trigger_clear;
        private System.Windows.Forms.DataGridView dataGridView_trigger;
        private System.Windows.Forms.GroupBox groupBox7;
        private System.Windows.Forms.CheckBox checkBox4;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.TextBox textBox7;
        private System.Windows.Forms.Button button_timing_update;
        private System.Windows.Forms.Button button_timing_clear;
        private System.Windows.Forms.DataGridView dataGridView_timing;
        private System.Windows.Forms.GroupBox groupBox8;
        private System.Windows.Forms.CheckBox checkBox5;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.TextBox textBox10;
        private System.Windows.Forms.Button button_dataCheck_update;
        private System.Windows.Forms.Button button_dataCheck_clear;
        private System.Windows.Forms.ComboBox comboBox7;
        private System.Windows.Forms.ComboBox comboBox6;
        private System.Windows.Forms.ComboBox comboBox8;
        private System.Windows.Forms.DataGridView dataGridView_dataCheck;
        private System.Windows.Forms.GroupBox groupBox9;
        private System.Windows.Forms.CheckBox checkBox6;
        private System.Windows.Forms.Button button_timeoutCheck_update;
        private System.Windows.Forms.Button button_timeoutCheck_clear;
        private System.Windows.Forms.ComboBox comboBox10;
        private System.Windows.Forms.ComboBox comboBox11;
        private System.Windows.Forms.ComboBox comboBox9;
        private System.Windows.Forms.DataGridView dataGridView_timeoutCheck;
    }
}
