/*
 * Shows a device-record dialog at startup and holds a set of static conversion helpers. The
 * MainForm constructor builds its controls, hides itself and shows CAN_Record modally. When that
 * dialog closes, the constructor ends the process, so the device-selection controls are not shown
 * on this path. Button_DeviceClick maps the chosen combo text to a configuration form, shows it
 * without blocking and hides the main form. MyTool's methods share no state; they convert between
 * hex text, integers, MAC/IP text and bytes, compute a Modbus CRC, marshal structs, and serialize
 * objects with BinaryFormatter.
 */
using System;
using System.Drawing;
using System.IO;
using System.Collections.Generic;
using System.Net.Sockets;
using System.ComponentModel;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace IxsaNor
{
    public class MainForm : System.Windows.Forms.Form
    {
        private System.Windows.Forms.Button button_Device;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox comboBox_Device;
        private System.Windows.Forms.Label label2;
        /// <summary>
        /// Disposed in Dispose when not null; InitializeComponent never assigns it, so here it
        /// stays null.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        public MainForm()
        {
            this.InitializeComponent();

            // Index 0 is the prompt item "选择设备型号", which matches no case in Button_DeviceClick, so
            // a click does nothing until a model is chosen.
            this.comboBox_Device.SelectedIndex = 0;

            CAN_Record frm_can = new CAN_Record();

            // Setting Owner ties the dialog to this form before it is hidden.
            frm_can.Owner = this;
            this.Hide();
            // ShowDialog blocks the constructor until CAN_Record closes.
            frm_can.ShowDialog();

            // ExitThread ends this thread's message loop, and Environment.Exit then ends the
            // process with code 0, so the constructor never returns to its caller.
            Application.ExitThread();
            Environment.Exit(0);
        }

        void Button_DeviceClick(object sender, EventArgs e)
        {
            // With DropDownList style the text is always one of the item strings, so each case
            // label must match an entry in InitializeComponent exactly; renaming an item without
            // changing its case sends it to default.
            switch (this.comboBox_Device.Text.Trim())
            {
                case "CAN-CAN CAN-232 LORA":
                    {
                        // Each click creates a new form instance; the main form is only hidden,
                        // not closed, so the process keeps running while it is hidden.
                        Can_Can__Can_232__Lora frm = new Can_Can__Can_232__Lora();
                        frm.Show();
                        this.Hide();
                        break;
                    }
                case "FwUpdateTool":
                    {
                        FwUpdateTool frm = new FwUpdateTool();
                        frm.Show();
                        this.Hide();
                        break;
                    }
                case "TCP232-110":
                    {
                        TCP232_110 frm = new TCP232_110();
                        frm.Show();
                        this.Hide();
                        break;

                    }
                case "CANET-210":
                    {
                        CANET_210 frm = new CANET_210();
                        frm.Show();
                        this.Hide();
                        break;
                    }
                case "CANET-410":
                    {
                        CANET_410 frm = new CANET_410();
                        frm.Show();
                        this.Hide();
                        break;
                    }
                case "ADIO-I_485":
                    {
                        ADIO_I_485 frm = new ADIO_I_485();
                        frm.Show();
                        this.Hide();
                        break;
                    }
                case "ADIO-I_TCP":
                    {
                        ADIO_I_TCP frm = new ADIO_I_TCP();
                        frm.Show();
                        this.Hide();
                        break;
                    }
                case "ADIO-I_EIP":
                    {
                        ADIO_I_EIP frm = new ADIO_I_EIP();
                        frm.Show();
                        this.Hide();
                        break;
                    }
                case "CAN(FD) Circle":
                    {
                        CANFD_Circle frm = new CANFD_Circle();
                        frm.Show();
                        this.Hide();
                        break;
                    }
                case "CAN(FD) Hub":
                    {
                        CANFD_Hub frm = new CANFD_Hub();
                        frm.Show();
                        this.Hide();
                        break;
                    }
                case "CAN(FD)NET-210":
                    {
                        CANFD_NET_210 frm = new CANFD_NET_210();
                        frm.Show();
                        this.Hide();
                        break;
                    }
                case "CAN Bridge":
                    {
                        CAN_Bridge frm = new CAN_Bridge();
                        frm.Show();
                        this.Hide();
                        break;
                    }
                case "PN-CAN(T)":
                    {
                        PN_CAN_T frm= new PN_CAN_T();
                        frm.Show();
                        this.Hide();
                        break;
                    }
                case "PN-CANOPEN":
                    {
                        PN_CANOPEN frm = new PN_CANOPEN();
                        frm.Show();
                        this.Hide();
                        break;
                    }
                case "TCP-CANOPEN":
                    {
                        TCP_CANOPEN frm = new TCP_CANOPEN();
                        frm.Show();
                        this.Hide();
                        break;
                    }
                case "PN-Profibus(M)":
                    {
                        PN_PROFIBUS_M_ frm = new PN_PROFIBUS_M_();
                        frm.Show();
                        this.Hide();
                        break;
                    }
                case "TCP-Profibus(M)":
                    {
                        TCP_PROFIBUS_M_ frm = new TCP_PROFIBUS_M_();
                        frm.Show();
                        this.Hide();
                        break;
                    }
                // Both labels open the same form class.
                case "ECAT-Modbus_4":
                case "PN-Modbus_4":
                    {
                        PN_ECAT_MODBUS_4 frm = new PN_ECAT_MODBUS_4();
                        frm.Show();
                        this.Hide();
                        break;
                    }

                default:
                    break;
            }
        }

        #region Windows 窗体设计器生成的代码
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Item order in the combo matters: the constructor selects index 0, the prompt, and the
        /// click handler compares the remaining entries by text.
        /// </summary>
        private void InitializeComponent()
        {
            this.button_Device = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.comboBox_Device = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // button_Device
            // 
            this.button_Device.AutoSize = true;
            this.button_Device.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.button_Device.Location = new System.Drawing.Point(122, 42);
            this.button_Device.Name = "button_Device";
            this.button_Device.Size = new System.Drawing.Size(223, 26);
            this.button_Device.TabIndex = 20;
            this.button_Device.Text = "进入设备配置";
            this.button_Device.UseVisualStyleBackColor = true;
            this.button_Device.Click += new System.EventHandler(Button_DeviceClick);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label1.Location = new System.Drawing.Point(12, 15);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(104, 16);
            this.label1.TabIndex = 19;
            this.label1.Text = "选择设备型号";
            // 
            // comboBox_Device
            // 
            this.comboBox_Device.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox_Device.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.comboBox_Device.FormattingEnabled = true;
            this.comboBox_Device.Items.AddRange(new object[] {
            "选择设备型号",
            "CAN-CAN CAN-232 LORA",
            "FwUpdateTool",
            "TCP232-110",
            "CANET-210",
            "CANET-410",
            "ADIO-I_485",
            "ADIO-I_TCP",
            "ADIO-I_EIP",
            "CAN(FD) Circle",
            "CAN(FD) Hub",
            "CAN(FD)NET-210",
            "CAN Bridge",
            "PN-CAN(T)",
            "PN-CANOPEN",
            "TCP-CANOPEN",
            "PN-Profibus(M)",
            "TCP-Profibus(M)",
            "ECAT-Modbus_4",
            "PN-Modbus_4"});
            this.comboBox_Device.Location = new System.Drawing.Point(122, 12);
            this.comboBox_Device.Name = "comboBox_Device";
            this.comboBox_Device.Size = new System.Drawing.Size(223, 24);
            this.comboBox_Device.TabIndex = 18;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label2.ForeColor = System.Drawing.Color.Red;
            this.label2.Location = new System.Drawing.Point(197, 271);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(152, 16);
            this.label2.TabIndex = 21;
            this.label2.Text = "内部使用，禁止外传";
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(361, 296);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.button_Device);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.comboBox_Device);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "MainForm";
            this.Text = "TJ-ElbeLio v3.0";
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }



    public class MyTool
    {

        /// <summary>
        /// Busy-waits on DateTime.Now, so the calling thread spins at full CPU and, on the UI
        /// thread, processes no messages meanwhile. Elapsed time is truncated to whole milliseconds
        /// and the loop runs while it is &lt;= ms, so it exits only once at least ms+1 ms have
        /// passed. For example, ms = 0 waits until 1 ms has elapsed.
        /// </summary>
        public static void delay_ms(Int32 ms)
        {
            System.DateTime startTime = System.DateTime.Now;
            Int32 timesp = 0;

            do
            {
                TimeSpan s = System.DateTime.Now - startTime;
                timesp = (Int32)s.TotalMilliseconds;

            } while (timesp <= ms);
        }
        /** 
        * @brief  16进制string字符串转换为 UInt32 
        */
        public static UInt32 HexStringToUint(string hexSting)
        {
            // Characters that are not hex digits are skipped rather than rejected. For "0x1F", '0'
            // gives 0, 'x' is skipped, '1' gives 1 and 'F' gives 31. An empty string returns 0. In
            // the default unchecked context, more than 8 digits wrap, keeping the low 32 bits.
            uint v = 0;
            char[] hexChar = hexSting.ToCharArray();

            //从第1个字符开始比较所有的取值，然后向左移位累加
            for (byte i = 0; i < hexChar.Length; i++)
            {
                if (hexChar[i] >= '0' && hexChar[i] <= '9')
                {
                    v = v * 16 + (uint)(hexChar[i] - '0');
                }
                else if (hexChar[i] >= 'A' && hexChar[i] <= 'F')
                {
                    v = v * 16 + (uint)(hexChar[i] - 'A') + 10;
                }
                else if (hexChar[i] >= 'a' && hexChar[i] <= 'f')
                {
                    v = v * 16 + (uint)(hexChar[i] - 'a') + 10;
                }
            }
            return v;
        }

        /** 
        * @brief  16进制string字符串转换为 UInt64 
        */
        public static UInt64 HexStringToUlong(string hexSting)
        {
            // Same lenient digit rules as HexStringToUint, but with 64 bits it takes up to 16
            // digits before wrapping.
            ulong v = 0;
            char[] hexChar = hexSting.ToCharArray();

            //从第1个字符开始比较所有的取值，然后向左移位累加
            for (byte i = 0; i < hexChar.Length; i++)
            {
                if (hexChar[i] >= '0' && hexChar[i] <= '9')
                {
                    v = v * 16 + (ulong)(hexChar[i] - '0');
                }
                else if (hexChar[i] >= 'A' && hexChar[i] <= 'F')
                {
                    v = v * 16 + (ulong)(hexChar[i] - 'A') + 10;
                }
                else if (hexChar[i] >= 'a' && hexChar[i] <= 'f')
                {
                    v = v * 16 + (ulong)(hexChar[i] - 'a') + 10;
                }
            }
            return v;
        }

        /// <summary>
        /// Reads six bytes starting at off, so off+5 must be inside buf. Each byte becomes two
        /// uppercase hex digits; bytes 0x00, 0x1A, 0x2B, 0x3C, 0x4D, 0x5E give "00:1A:2B:3C:4D:5E".
        /// </summary>
        public static string transMacToString(byte[] buf, int off)
        {
            string mac0 = buf[off].ToString("X2");
            string mac1 = buf[off + 1].ToString("X2");
            string mac2 = buf[off + 2].ToString("X2");
            string mac3 = buf[off + 3].ToString("X2");
            string mac4 = buf[off + 4].ToString("X2");
            string mac5 = buf[off + 5].ToString("X2");
            string str = mac0 + ":" + mac1 + ":" + mac2 + ":" + mac3 + ":" + mac4 + ":" + mac5;
            return str;
        }

        public static string transIpToString(byte[] buf, int off)
        {
            string ip0 = buf[off].ToString();
            string ip1 = buf[off + 1].ToString();
            string ip2 = buf[off + 2].ToString();
            string ip3 = buf[off + 3].ToString();
            string str = ip0 + "." + ip1 + "." + ip2 + "." + ip3;
            return str;
        }

        public static void getMacFromString(byte[] buf, int off, string str)
        {
            char[] sep = new char[1] { ':' };
            string[] arr = str.Split(sep);
            // A string without exactly six colon-separated parts leaves buf untouched.
            if (arr.Length != 6)
                return;
            // The cast keeps only the low 8 bits of each parsed part, so "1FF" is stored as 0xFF
            // and an empty part as 0.
            buf[off] = (byte)HexStringToUint(arr[0]);
            buf[off + 1] = (byte)HexStringToUint(arr[1]);
            buf[off + 2] = (byte)HexStringToUint(arr[2]);
            buf[off + 3] = (byte)HexStringToUint(arr[3]);
            buf[off + 4] = (byte)HexStringToUint(arr[4]);
            buf[off + 5] = (byte)HexStringToUint(arr[5]);
        }

        public static void getIpFromString(byte[] buf, int off, string str)
        {
            char[] sep = new char[1] { '.' };
            string[] arr = str.Split(sep);
            // A string without exactly four parts leaves buf untouched.
            if (arr.Length != 4)
                return;

            // Convert.ToByte throws on non-numeric text or values above 255. Bytes are written in
            // order, so any parts before the failing one are already stored when it throws.
            buf[off] = Convert.ToByte(arr[0]);
            buf[off + 1] = Convert.ToByte(arr[1]);
            buf[off + 2] = Convert.ToByte(arr[2]);
            buf[off + 3] = Convert.ToByte(arr[3]);

        }

        /// <summary>
        /// Converts each pair of characters to one byte and returns the count written. An odd
        /// trailing character is ignored, so "0A1B2" writes 0x0A and 0x1B and returns 2. A non-hex
        /// pair throws FormatException, and array must have room for len/2 bytes from offset.
        /// </summary>
        public static int hexStringToBytes(string s, byte[] array, int offset)
        {
            int len = s.Length;
            for (int i = 0; i < len / 2; i++)
            {
                string sub_str = s.Substring(2 * i, 2);
                array[offset + i] = Convert.ToByte(sub_str, 16);
            }
            return len / 2;
        }

        /// <summary>
        /// Computes CRC-16 in the Modbus form (initial 0xFFFF, reflected polynomial 0xA001) over
        /// the first len bytes, then swaps its bytes. The swap makes the returned value's high byte
        /// the CRC's low byte, so writing the result high byte first gives the Modbus RTU wire
        /// order. For 01 03 00 00 00 01 the CRC is 0x0A84, which is sent as 84 0A, and the method
        /// returns 0x840A.
        /// </summary>
        public static UInt16 modbusCrc(int len, byte[] pDataBytes)
        {
            UInt16 crc = 0xFFFF;

            for (int pos = 0; pos < len; pos++)
            {
                crc ^= (UInt16)pDataBytes[pos]; // XOR byte into least sig. byte of crc    

                for (int i = 8; i != 0; i--) // Loop over each bit    
                {
                    if ((crc & 0x0001) != 0) // If the LSB is set    
                    {
                        crc >>= 1; // Shift right and XOR 0xA001   
                        crc ^= 0xA001;
                    }

                    else // Else LSB is not set    
                    {
                        crc >>= 1;  // Just shift right
                    }
                }
            }
            UInt16 tt = crc;
            crc = (UInt16)((tt & 0xFF) << 8);
            crc |= (UInt16)((tt >> 8) & 0xFF);
            return crc;
        }


        public static byte[] structToByteArray(object structure)
        {
            // Marshal.SizeOf gives the unmanaged size under the type's layout attributes, which
            // can differ from its managed size; the copy goes through an unmanaged buffer to get
            // that layout.
            int length = Marshal.SizeOf(structure);
            byte[] buffer = new byte[length];

            IntPtr ptr = Marshal.AllocHGlobal(length);
            // fDeleteOld is false because the freshly allocated block holds no earlier structure
            // to release.
            Marshal.StructureToPtr(structure, ptr, false);
            Marshal.Copy(ptr, buffer, 0, length);
            Marshal.FreeHGlobal(ptr);
            return buffer;
        }
        public static object byteArrayToStruct(byte[] bytes, int offset, Type type)
        {
            int length = Marshal.SizeOf(type);
            // Too few bytes after offset shows a message box and returns null, so callers must
            // check for null before casting the result.
            if (length > bytes.Length - offset)
            {
                MessageBox.Show("byteArrayToStruct()", "ERROR");
                return null;
            }
            IntPtr ptr = Marshal.AllocHGlobal(length);
            Marshal.Copy(bytes, offset, ptr, length);
            // The struct comes back boxed; the caller unboxes it to the concrete type.
            object obj = Marshal.PtrToStructure(ptr, type);
            Marshal.FreeHGlobal(ptr);
            return obj;
        }

        /// <summary> 
        /// 把object转为二进数制 
        /// </summary> 
        /// <param name="obj">要转制的object对象</param> 
        /// <returns></returns> 
        public static byte[] ObjectToByteArray(Object obj)
        {
            // BinaryFormatter needs obj's type to be marked serializable. The output carries type
            // metadata, so it is not a raw memory layout like structToByteArray's and is meant to
            // be read back by ByteArrayToObject.
            System.Runtime.Serialization.Formatters.Binary.BinaryFormatter formatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
            using (MemoryStream ms = new MemoryStream())
            {
                formatter.Serialize(ms, obj);
                return ms.ToArray();
            }
        }

        /// <summary> 
        /// 把byte[] 转为object 
        /// </summary> 
        /// <param name="arrBytes"></param> 
        /// <returns></returns> 
        public static object ByteArrayToObject(byte[] arrBytes)
        {
            using (MemoryStream memoryStream = new MemoryStream())
            {
                System.Runtime.Serialization.Formatters.Binary.BinaryFormatter binFormatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
                memoryStream.Write(arrBytes, 0, arrBytes.Length);
                // Write leaves the position at the end, and Deserialize reads from the current
                // position, so the stream must be rewound first.
                memoryStream.Seek(0, SeekOrigin.Begin);
                object obj = binFormatter.Deserialize(memoryStream);
                return obj;
            }
        }

        /// <summary>
        /// Deserializes only the len bytes starting at offset, so an object can be read out of a
        /// larger buffer.
        /// </summary>
        public static object ByteArrayToObject(byte[] bytes, int offset, int len)
        {
            using (MemoryStream memoryStream = new MemoryStream())
            {
                System.Runtime.Serialization.Formatters.Binary.BinaryFormatter binFormatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
                memoryStream.Write(bytes, offset, len);
                memoryStream.Seek(0, SeekOrigin.Begin);
                object obj = binFormatter.Deserialize(memoryStream);
                return obj;
            }
        }

        /// <summary>
        /// Round-trips obj through BinaryFormatter so that the whole reachable object graph is
        /// copied. Every type in that graph must be serializable, or Serialize throws.
        /// </summary>
        public static T DeepClone<T>(T obj)
        {
            using (Stream stream = new MemoryStream())
            {
                System.Runtime.Serialization.IFormatter formatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();

                formatter.Serialize(stream, obj);
                stream.Seek(0, SeekOrigin.Begin);
                return (T)formatter.Deserialize(stream);
            }
        }
    }
}
