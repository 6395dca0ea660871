/*
 * Keeps WinForms views of an EtherCAT slave configuration in step with device objects held in the
 * tags of TreeView nodes, and saves or loads that configuration as a binary file. PDO selections
 * drive the views. The exclusion refresh enables or disables PDO checkboxes, and the mapping grid
 * lists one PDO's entries with their bit offsets. The start-list refresh rebuilds the device's
 * mapStartList of CoE SDO writes from the selected PDOs, and the IO map adds up input and output
 * bit offsets across all slaves. SaveCfg writes a header, link parameters, a table of per-device
 * lengths and the serialized devices; ReadCfg reads the same layout back, rebuilds the tree nodes
 * and returns seven bytes of the link parameters.
 */
using System;
using System.Linq;

using System.Windows.Forms;
using System.Diagnostics;

namespace IxsaNor
{
    /// <summary>
    /// Holds no state: every method works only on the controls and device objects passed in, so
    /// callers decide when each view is refreshed.
    /// </summary>
    public static class PN_ECAT_Form
    {

        /// <summary>
        /// 刷新panel中的pdo排斥关系
        /// </summary>
        /// <param name="panel"></param>
        /// <param name="esiDev"></param>
        static public void panelPdoListExcludeRefresh(Panel panel, ECAT_ESI_Device esiDev)
        {
            // The first pass recomputes enable for every PDO from scratch. A PDO stays enabled
            // unless some other, currently selected PDO has its index in this PDO's own
            // excludeList, so an exclusion works in one direction unless the other PDO lists this
            // one too.
            foreach (ECAT_ESI_PDO pdo in esiDev.pdoList)
            {
                // Reset before the scan so that a PDO excluded on an earlier refresh becomes
                // enabled again once the blocking PDO is deselected.
                pdo.enable = true;
                foreach (ECAT_ESI_PDO otherPdo in esiDev.pdoList)
                {
                    // Set when a blocking PDO is found, so the scan over the other PDOs stops at
                    // the first match; one match is enough to disable.
                    bool allowLoop = false;
                    if (otherPdo == pdo) continue;
                    else
                    {
                        if (otherPdo.selected == true)
                        {
                            foreach (ushort index in pdo.excludeList)
                            {
                                if (index == otherPdo.index)
                                {
                                    pdo.enable = false;
                                    allowLoop = true;
                                    break;
                                }
                            }
                        }
                    }
                    if (allowLoop == true) break;
                }
            }

            // The second pass pushes the computed state to the checkboxes. selected is copied as
            // it is, so a PDO can show as checked while disabled.
            foreach (ECAT_ESI_PDO pdo in esiDev.pdoList)
            {
                // The index is formatted in decimal, e.g. index 0x1A00 gives "checkBox_Pdo6656",
                // so the panel's checkboxes must be named the same way.
                string controlName = "checkBox_Pdo" + pdo.index.ToString();
                // Passing false searches only the panel's direct children, so a checkbox nested in
                // another container is not found and only the debug message is written.
                Control[] controls = panel.Controls.Find(controlName, false);
                if (controls.Length > 0)
                {
                    CheckBox cbx = (CheckBox)controls[0];
                    cbx.Enabled = pdo.enable;
                    cbx.Checked = pdo.selected;

                }
                else Debug.WriteLine("controls.Length <= 0");
            }
        }

        /// <summary>
        /// dataGridView1的pdo映射刷新
        /// </summary>
        /// <param name="dataGridView"></param>
        /// <param name="pdo"></param>
        static public void dataGridViewPdoMapRefresh(DataGridView dataGridView, ECAT_ESI_PDO pdo)
        {
            // The grid is cleared even when pdo is null, which leaves it empty.
            dataGridView.Rows.Clear();
            if (pdo != null)
            {
                int i = 0;
                // Running sum of bit lengths that gives each entry's offset inside the PDO; e.g.
                // entries of 16, 32 and 8 bits get offsets 0, 16 and 48.
                int cumBitLen = 0;
                foreach (ECAT_ESI_OBJ_SubItem objSub in pdo.mapList)
                {
                    dataGridView.Rows.Add();
                    dataGridView.Rows[i].Cells[0].Value = i + 1;
                    dataGridView.Rows[i].Cells[1].Value = "16#" + objSub.index.ToString("X4");
                    dataGridView.Rows[i].Cells[2].Value = "16#" + objSub.subIndex.ToString("X2");
                    dataGridView.Rows[i].Cells[3].Value = objSub.bitLen;
                    dataGridView.Rows[i].Cells[4].Value = cumBitLen;
                    dataGridView.Rows[i].Cells[5].Value = objSub.name;
                    cumBitLen += objSub.bitLen;
                    i++;
                }
            }
        }

        /// <summary>
        /// 刷新datagridView上的start列表
        /// </summary>
        /// <param name="dataGridView"></param>
        /// <param name="device"></param>
        static public void dataGridViewStartListRefresh(DataGridView dataGridView, ECAT_ESI_Device device)
        {

            // A null device leaves the grid and both lists untouched. Otherwise the generated list
            // is rebuilt from scratch on every call, and the earlier contents of mapStartList are
            // discarded.
            if (device != null)
            {
                dataGridView.Rows.Clear();
                device.mapStartList.Clear();

                // The start list is built only for devices whose sync managers include both
                // mailbox types, named "MBoxOut" and "MBoxIn". Without them the method returns
                // right after clearing, which leaves an empty grid and an empty mapStartList.
                bool existSm0Type = false;
                bool existSm1Type = false;
                foreach (ECAT_ESI_SM sm in device.smList)
                {
                    if (sm.name == "MBoxOut") existSm0Type = true;
                    else if (sm.name == "MBoxIn") existSm1Type = true;
                }
                if ((existSm0Type == false) || (existSm1Type == false)) return;

                //第一步，关闭0x1C12和0x1C13
                ECAT_ESI_START_SDO sdo = new ECAT_ESI_START_SDO();
                // Every generated write carries status "PS", the Pre-Operational to
                // Safe-Operational transition. Step one writes 0 to subindex 0 of 0x1C12 and
                // 0x1C13 so that the assignment objects can be changed in the later steps.
                sdo.status = "PS";
                sdo.index = 0x1C12;
                sdo.subIndex = 0;
                sdo.data = 0;
                sdo.bitLen = 8;
                sdo.desc = "Disable PDO assignment";
                device.mapStartList.Add(sdo);

                sdo = new ECAT_ESI_START_SDO();
                sdo.status = "PS";
                sdo.index = 0x1C13;
                sdo.subIndex = 0;
                sdo.data = 0;
                sdo.bitLen = 8;
                sdo.desc = "Disable PDO assignment";
                device.mapStartList.Add(sdo);


                //第二步，重建rpdo和tpdo映射
                foreach (ECAT_ESI_PDO pdo in device.pdoList)
                {
                    // Only selected PDOs are remapped, each in CoE order: clear subindex 0, write
                    // the entries to subindexes 1 upward, then write the entry count to subindex 0
                    // to switch the mapping back on.
                    if (pdo.selected)
                    {
                        sdo = new ECAT_ESI_START_SDO();
                        sdo.status = "PS";
                        sdo.index = pdo.index;
                        sdo.subIndex = 0;
                        sdo.data = 0;
                        sdo.bitLen = 8;
                        sdo.desc = "Disable PDO mapping";
                        device.mapStartList.Add(sdo);

                        byte c0 = 1;
                        foreach (ECAT_ESI_OBJ_SubItem objSub in pdo.mapList)
                        {
                            sdo = new ECAT_ESI_START_SDO();
                            sdo.status = "PS";
                            sdo.index = pdo.index;
                            sdo.subIndex = c0++;
                            // Each 32-bit entry packs object index, subindex and bit length; e.g.
                            // index 0x6040, subindex 0x00 and 16 bits give 0x60400010.
                            sdo.data = Convert.ToUInt32(objSub.index << 16) | Convert.ToUInt32(objSub.subIndex << 8) | objSub.bitLen;
                            sdo.bitLen = 32;
                            sdo.desc = "Map object in " + objSub.index.ToString("X4") + ":" + objSub.subIndex.ToString("X2");
                            device.mapStartList.Add(sdo);
                        }

                        sdo = new ECAT_ESI_START_SDO();
                        sdo.status = "PS";
                        sdo.index = pdo.index;
                        sdo.subIndex = 0;
                        // Written last so the mapping becomes active only once all entries are in
                        // place; a PDO with no entries gets a count of 0.
                        sdo.data = Convert.ToUInt32(pdo.mapList.Count);
                        sdo.bitLen = 8;
                        sdo.desc = "Enable PDO mapping";
                        device.mapStartList.Add(sdo);
                    }
                }

                //第三步，写0x1c12
                byte c1 = 1;
                // Selected RPDOs are assigned to 0x1C12 at subindexes 1, 2 and so on in pdoList
                // order, which fixes their order in the output image.
                foreach (ECAT_ESI_PDO pdo in device.pdoList)
                {
                    if (pdo.selected)
                    {
                        if (pdo.type == ECAT_PDO_TYPE.RPDO)
                        {
                            sdo = new ECAT_ESI_START_SDO();
                            sdo.status = "PS";
                            sdo.index = 0x1C12;
                            sdo.subIndex = c1++;
                            sdo.data = Convert.ToUInt16(pdo.index);
                            sdo.bitLen = 16;
                            sdo.desc = "Assign PDO " + pdo.index.ToString("X4");
                            device.mapStartList.Add(sdo);
                        }
                    }
                }

                sdo = new ECAT_ESI_START_SDO();
                sdo.status = "PS";
                sdo.index = 0x1C12;
                sdo.subIndex = 0;
                // c1 was incremented once per assigned RPDO, so c1 - 1 is their count. For
                // example, two RPDOs use subindexes 1 and 2 and leave c1 at 3, so 2 is written;
                // with none selected, 0 is written.
                sdo.data = Convert.ToUInt32(c1 - 1);
                sdo.bitLen = 8;
                sdo.desc = "Enable PDO assignment";
                device.mapStartList.Add(sdo);

                //第四步，写0x1C13
                byte c2 = 1;
                // Same as the RPDO step, but for selected TPDOs assigned to 0x1C13. A PDO whose
                // type is neither RPDO nor TPDO is left out of both assignments.
                foreach (ECAT_ESI_PDO pdo in device.pdoList)
                {
                    if (pdo.selected)
                    {
                        if (pdo.type == ECAT_PDO_TYPE.TPDO)
                        {
                            sdo = new ECAT_ESI_START_SDO();
                            sdo.status = "PS";
                            sdo.index = 0x1C13;
                            sdo.subIndex = c2++;
                            sdo.data = Convert.ToUInt16(pdo.index);
                            sdo.bitLen = 16;
                            sdo.desc = "Assign PDO " + pdo.index.ToString("X4");
                            device.mapStartList.Add(sdo);
                        }
                    }
                }

                sdo = new ECAT_ESI_START_SDO();
                sdo.status = "PS";
                sdo.index = 0x1C13;
                sdo.subIndex = 0;
                // Count of assigned TPDOs, worked out the same way as for 0x1C12.
                sdo.data = Convert.ToUInt32(c2 - 1);
                sdo.bitLen = 8;
                sdo.desc = "Enable PDO assignment";
                device.mapStartList.Add(sdo);


                //将当前映射顺序保存
                int i1 = 0;
                // Generated rows come first and are numbered from 1. Their data column is
                // read-only because the rows are rebuilt from the PDO selection on each refresh.
                foreach (ECAT_ESI_START_SDO sdoOut in device.mapStartList)
                {
                    dataGridView.Rows.Add();
                    dataGridView.Rows[i1].Cells[0].Value = i1 + 1;
                    dataGridView.Rows[i1].Cells[1].Value = sdoOut.status;
                    dataGridView.Rows[i1].Cells[2].Value = "16#" + sdoOut.index.ToString("X4") + ":" + sdoOut.subIndex.ToString("X2");
                    dataGridView.Rows[i1].Cells[3].Value = "16#" + sdoOut.data.ToString("X8");
                    dataGridView.Rows[i1].Cells[3].ReadOnly = true;
                    dataGridView.Rows[i1].Cells[4].Value = sdoOut.bitLen;
                    dataGridView.Rows[i1].Cells[5].Value = sdoOut.desc;
                    i1++;
                }

                //把文件中的参数加上，允许修改
                foreach (ECAT_ESI_START_SDO esiSdo in device.esiStartList)
                {
                    // Start entries from the ESI file continue the numbering of the generated
                    // rows. Their data cells are editable and shown in blue so they stand apart.
                    // This method only displays esiStartList and never changes it.
                    dataGridView.Rows.Add();
                    dataGridView.Rows[i1].Cells[0].Value = i1 + 1;
                    dataGridView.Rows[i1].Cells[1].Value = esiSdo.status;
                    dataGridView.Rows[i1].Cells[2].Value = "16#" + esiSdo.index.ToString("X4") + ":" + esiSdo.subIndex.ToString("X2");
                    dataGridView.Rows[i1].Cells[3].Value = "16#" + esiSdo.data.ToString("X8");
                    dataGridView.Rows[i1].Cells[3].ReadOnly = false;
                    //设置单元格颜色
                    dataGridView.Rows[i1].Cells[3].Style.ForeColor = System.Drawing.Color.Blue;
                    dataGridView.Rows[i1].Cells[4].Value = esiSdo.bitLen;
                    dataGridView.Rows[i1].Cells[5].Value = esiSdo.desc;
                    i1++;
                }
            }
        }

        static public void calcuPnIoMap(TreeView treeViewSlave, DataGridView dataGridView)
        {
            // Rows are added in tree order, then pdoList order, then mapList order, so the offsets
            // depend on the order of slaves in the tree.
            dataGridView.Rows.Clear();
            // Inputs (TPDO entries) and outputs (every other PDO type) each keep one running bit
            // offset across all slaves, so a later slave continues where the earlier one ended.
            // For example, TPDO entries of 16 and 32 bits on the first slave and 8 bits on the
            // second get offsets 0, 16 and 48.
            int tpdoBitOffsetCum = 0;
            int rpdoBitOffsetCum = 0;
            int ln = 0;
            foreach (TreeNode node in treeViewSlave.Nodes)
            {
                // Each top-level node's Tag must hold an ECAT_ESI_Device; any other tag makes the
                // cast throw.
                ECAT_ESI_Device esiDevice = (ECAT_ESI_Device)node.Tag;
                // The slave position is the first two characters of the node name, which must be
                // at least two characters long for Substring to succeed.
                string slavePos = esiDevice.treeViewNodeName.Substring(0, 2) + ":";
                foreach (ECAT_ESI_PDO pdo in esiDevice.pdoList)
                {
                    if (pdo.selected)
                    {
                        string pdoIndex = pdo.index.ToString("X4") + ":";
                        foreach (ECAT_ESI_OBJ_SubItem objSub in pdo.mapList)
                        {
                            string objIndex = objSub.index.ToString("X4") + ":";
                            string objSubIndex = objSub.subIndex.ToString("X2");
                            dataGridView.Rows.Add();
                            // The address reads slave:PDO:object:subindex, e.g. "01:1A00:6041:00"
                            // for a node name starting with "01".
                            dataGridView.Rows[ln].Cells[0].Value = slavePos + pdoIndex + objIndex + objSubIndex;
                            dataGridView.Rows[ln].Cells[1].Value = objSub.bitLen.ToString() + " bits";
                            if (pdo.type == ECAT_PDO_TYPE.TPDO)
                            {
                                dataGridView.Rows[ln].Cells[2].Value = tpdoBitOffsetCum.ToString() + " bit";
                                tpdoBitOffsetCum += objSub.bitLen;
                                dataGridView.Rows[ln].Cells[3].Value = "---";
                            }
                            else
                            {
                                dataGridView.Rows[ln].Cells[2].Value = "---";
                                dataGridView.Rows[ln].Cells[3].Value = rpdoBitOffsetCum.ToString() + " bit";
                                rpdoBitOffsetCum += objSub.bitLen;
                            }
                            // ln advances only after this last cell is set, so all five cells land
                            // in the same row.
                            dataGridView.Rows[ln++].Cells[4].Value = objSub.name;
                        }
                    }
                }
            }

        }

        /// <summary>
        /// Builds the whole file in a 10 MiB buffer and writes only its first c bytes. Layout:
        /// bytes 0-3 hold the total length, 4-14 an 11-byte text tag, 18-26 the link parameters, 27
        /// the slave count, 28 onward a table of 4-byte device lengths, and the serialized devices
        /// start at byte 1052. Multi-byte values are little-endian.
        /// </summary>
        static public void SaveCfg(TreeView treeViewSlave, UInt32 startDly, UInt16 wkcMax, byte blockLRW)
        {

            //文件头：4字节，表示文件总字节数(包括文件头)
            int c = 4;

            // Bytes that are never written stay zero, including the gap between the end of the
            // length table and the device data.
            byte[] bArray = new byte[1024 * 1024 * 10];
            //"xx-device99"，共11字节，链路层参数从第18字节开始
            bArray[c++] = (byte)'x';
            bArray[c++] = (byte)'x';
            bArray[c++] = (byte)'-';
            bArray[c++] = (byte)'d';
            bArray[c++] = (byte)'e';
            bArray[c++] = (byte)'v';
            bArray[c++] = (byte)'i';
            bArray[c++] = (byte)'c';
            bArray[c++] = (byte)'e';
            bArray[c++] = (byte)'9';
            bArray[c++] = (byte)'9';
            // Jumps past the tag to the fixed start of the link parameters; bytes 15 to 17 stay
            // zero.
            c = 18;

            //链路层配置参数，共9字节
            bArray[c++] = 1;
            bArray[c++] = 0;// 预留
            // startDly is split into four bytes, low byte first; e.g. 0x00001388 is stored as 88
            // 13 00 00.
            bArray[c++] = Convert.ToByte(startDly & 0x000000FF);
            bArray[c++] = Convert.ToByte((startDly & 0x0000FF00) >> 8);
            bArray[c++] = Convert.ToByte((startDly & 0x00FF0000) >> 16);
            bArray[c++] = Convert.ToByte((startDly & 0xFF000000) >> 24);
            bArray[c++] = Convert.ToByte(wkcMax & 0x00FF);
            bArray[c++] = Convert.ToByte((wkcMax & 0xFF00) >> 8);
            // The nine link bytes end here at offset 26, and ReadCfg returns bytes 20 to 26, which
            // are startDly, wkcMax and blockLRW. The next byte, at offset 27, holds the node
            // count, so more than 255 nodes make Convert.ToByte throw.
            bArray[c++] = blockLRW;

            //pn配置参数，共1字节
            bArray[c++] = Convert.ToByte(treeViewSlave.Nodes.Count);

            //轮训数组起始下标
            int i = 28;
            // c is 28 here, so device data starts at 1052. The 1024-byte table at 28 holds one
            // 4-byte length per device, which leaves room for 256 entries.
            c += 1024;
            foreach (TreeNode node in treeViewSlave.Nodes)
            {
                // Devices are stored back to back in tree order, and the length recorded for each
                // one lets ReadCfg split them apart again.
                byte[] buf = MyTool.ObjectToByteArray((ECAT_ESI_Device)node.Tag);
                Array.Copy(buf, 0, bArray, c, buf.Length); c += buf.Length;

                //复制独立结构长度，4字节记录(buf.Length)
                bArray[i++] = Convert.ToByte(buf.Length & 0x000000FF);
                bArray[i++] = Convert.ToByte((buf.Length & 0x0000FF00) >> 8);
                bArray[i++] = Convert.ToByte((buf.Length & 0x00FF0000) >> 16);
                bArray[i++] = Convert.ToByte((buf.Length & 0xFF000000) >> 24);

            }

            //将配置文件总长度写入前4个字节
            bArray[0] = Convert.ToByte(c & 0x000000FF);
            // c now points just past the last device, so it is the total file size including the
            // header; with no slaves it is 1052.
            bArray[1] = Convert.ToByte((c & 0x0000FF00) >> 8);
            bArray[2] = Convert.ToByte((c & 0x00FF0000) >> 16);
            bArray[3] = Convert.ToByte((c & 0xFF000000) >> 24);

            SaveFileDialog saveFileDialog = new SaveFileDialog();
            saveFileDialog.InitialDirectory = Application.StartupPath;
            saveFileDialog.Filter = "*配置文件|*.cfg";
            saveFileDialog.RestoreDirectory = true;
            saveFileDialog.FileName = "config1.cfg";
            // Nothing is written if the dialog is cancelled or returns an empty name, and the
            // built buffer is then discarded.
            DialogResult dResult = saveFileDialog.ShowDialog();
            string fileName = saveFileDialog.FileName;
            if ((dResult == System.Windows.Forms.DialogResult.OK) && (fileName.Length > 0))
            {
                // An existing file is deleted first because FileMode.CreateNew throws when the
                // file already exists.
                if (System.IO.File.Exists(saveFileDialog.FileName)) System.IO.File.Delete(saveFileDialog.FileName);
                using (System.IO.BinaryWriter wr = new System.IO.BinaryWriter(new System.IO.FileStream(fileName, System.IO.FileMode.CreateNew)))
                {
                    // Only the first c bytes are written, so the file size equals the length
                    // stored in its header.
                    for (int i1 = 0; i1 < c; i1++)
                    {
                        wr.Write(bArray[i1]);
                    }
                }
                string titleContent = "保存配置成功!";
                MessageBox.Show(saveFileDialog.FileName, titleContent);
            }

        }

        /// <summary>
        /// Returns seven bytes copied from offsets 20-26: startDly (4 bytes), wkcMax (2 bytes) and
        /// blockLRW (1 byte), all little-endian. If the dialog is cancelled or the file is shorter
        /// than its header says, the array stays all zero and the tree is left as it was.
        /// </summary>
        static public byte[] ReadCfg(TreeView treeViewSlave)
        {
            byte[] reserveConfig = new byte[7];
            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.InitialDirectory = Application.StartupPath;
            openFileDialog.Filter = "*配置文件|*.cfg";
            openFileDialog.RestoreDirectory = true;
            if (openFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                string fileName = openFileDialog.FileName;
                System.IO.BinaryReader rd = new System.IO.BinaryReader(new System.IO.FileStream(fileName, System.IO.FileMode.Open));
                // Bytes are read into the same offsets they were written from, so the fixed
                // positions used below match SaveCfg's layout.
                byte[] bArray = new byte[1024 * 1024 * 10];
                try
                {
                    byte[] bTemp1 = new byte[4];
                    bTemp1[0] = rd.ReadByte();
                    bTemp1[1] = rd.ReadByte();
                    bTemp1[2] = rd.ReadByte();
                    bTemp1[3] = rd.ReadByte();
                    // Little-endian total length from bytes 0-3; bytes 4 up to this length are
                    // read next.
                    Int32 length = Convert.ToInt32(bTemp1[3] << 24 | bTemp1[2] << 16 | bTemp1[1] << 8 | bTemp1[0]);
                    try
                    {
                        for (int i = 4; i < length; i++)
                        {
                            bArray[i] = rd.ReadByte();
                        }
                    }
                    catch (System.IO.EndOfStreamException ex)
                    {
                        // A file shorter than its recorded length returns the zero array before
                        // the tree is cleared, and the finally block still closes the reader.
                        Debug.WriteLine(ex);
                        //文件比文件头记录的短，不加载
                        return reserveConfig;
                    }
                }
                finally
                {
                    rd.Close();
                }
                Array.Copy(bArray, 20, reserveConfig, 0, 7);

                // Existing nodes are dropped only after the whole file has been read.
                treeViewSlave.Nodes.Clear();

                int i1 = 28;

                //轮训数组起始下标
                int j = i1 + 1024;
                // bArray[27] is the slave count written by SaveCfg; lengths are read from the
                // table at 28 and device data from 1052, matching the save layout.
                for (int ii = 0; ii < bArray[27]; ii++)
                {

                    // C# evaluates operands left to right, so the four i1++ reads take the bytes
                    // in order and assemble the little-endian length.
                    int length1 = Convert.ToInt32(bArray[i1++] | bArray[i1++] << 8 | bArray[i1++] << 16 | bArray[i1++] << 24);

                    ECAT_ESI_Device esiDevice = (ECAT_ESI_Device)MyTool.ByteArrayToObject(bArray, j, length1);
                    // j moves on to the next device's data, since devices are stored back to back.
                    j += length1;


                    TreeNode node = treeViewSlave.Nodes.Add(esiDevice.treeViewNodeName);
                    node.Tag = esiDevice;
                    // Each new node is selected in turn, so the last loaded slave ends up
                    // selected.
                    treeViewSlave.SelectedNode = node;
                }

            }
            return reserveConfig;
        }

    }
}
