/*
 * Writes two ESI device files and one text file into a temporary XML folder, makes that folder's
 * parent the current directory and imports with parseXML_ToTreeView. The tree it builds runs
 * vendor, then group, then device, and each device node carries its ECAT_ESI_Device in Tag. The
 * other tests take those device objects and pass them through PN_ECAT_Form's grid and panel
 * helpers, the SOEM struct conversion, and the gateway config save and read. The constructor
 * changes the process-wide current directory, and Dispose restores it and deletes the folder.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace IxsaNor.Tests
{
    /// <summary>Two ESI files in a temporary XML/ folder, imported as the program does.</summary>
    public class EsiTests : IDisposable
    {
        /// <summary>
        /// Declared and written as ISO-8859-1, so the ° in the name is a single byte that the
        /// import must decode through the declared encoding.
        /// </summary>
        const string SensorXml = @"<?xml version=""1.0"" encoding=""ISO-8859-1""?>
<EtherCATInfo>
  <Vendor><Id>#x00000A1B</Id><Name>Acme</Name></Vendor>
  <Descriptions><Devices><Device>
    <Type ProductCode=""#x00000011"">SENS-1</Type>
    <Name>Sensor 90°</Name>
    <GroupType>IO</GroupType>
    <Fmmu>Inputs</Fmmu>
    <Sm StartAddress=""#x1000"" ControlByte=""#x20"" DefaultSize=""1"">Inputs</Sm>
    <Mailbox><CoE><InitCmd><Transition>PS</Transition><Index>#x6000</Index><SubIndex>1</SubIndex><Data>E8030000FFFF</Data></InitCmd></CoE></Mailbox>
    <TxPdo Fixed=""1"" Sm=""0""><Index>#x1A00</Index><Name>In</Name>
      <Entry><Index>#x6000</Index><SubIndex>1</SubIndex><BitLen>8</BitLen><Name>Value</Name></Entry></TxPdo>
  </Device></Devices></Descriptions>
</EtherCATInfo>";

        /// <summary>
        /// The drive's two RxPdos exclude each other. It also has four SMs, three FMMUs, two DC op
        /// modes, an array type, a struct type and two objects.
        /// </summary>
        const string DriveXml = @"<?xml version=""1.0"" encoding=""UTF-8""?>
<EtherCATInfo>
  <Vendor><Id>#x00000A1B</Id><Name>Acme</Name></Vendor>
  <Descriptions><Devices><Device>
    <Type ProductCode=""#x00000022"">DRV-2</Type>
    <Name>Drive</Name>
    <GroupType>Drive</GroupType>
    <Fmmu>Outputs</Fmmu><Fmmu>Inputs</Fmmu><Fmmu>MBoxState</Fmmu>
    <Sm StartAddress=""#x1000"" ControlByte=""#x26"" DefaultSize=""128"">MBoxOut</Sm>
    <Sm StartAddress=""#x1080"" ControlByte=""#x22"" DefaultSize=""128"">MBoxIn</Sm>
    <Sm StartAddress=""#x1100"" ControlByte=""#x64"">Outputs</Sm>
    <Sm StartAddress=""#x1400"" ControlByte=""#x20"">Inputs</Sm>
    <Mailbox><CoE><InitCmd><Transition>PS</Transition><Index>#x8000</Index><SubIndex>1</SubIndex><Data>0A00</Data><Comment>Gain</Comment></InitCmd></CoE></Mailbox>
    <Dc><OpMode><Name>DC</Name><Desc>DC-Synchron</Desc></OpMode><OpMode><Name>SM</Name><Desc>DC unused</Desc></OpMode></Dc>
    <RxPdo Sm=""2""><Index>#x1600</Index><Name>Out A</Name><Exclude>#x1601</Exclude>
      <Entry><Index>#x7000</Index><SubIndex>1</SubIndex><BitLen>16</BitLen><Name>Control</Name><DataType>UINT</DataType></Entry>
      <Entry><Index>#x7000</Index><SubIndex>2</SubIndex><BitLen>8</BitLen><Name>Mode</Name></Entry></RxPdo>
    <RxPdo Sm=""2""><Index>#x1601</Index><Name>Out B</Name><Exclude>#x1600</Exclude>
      <Entry><Index>#x7010</Index><SubIndex>1</SubIndex><BitLen>32</BitLen><Name>Target</Name></Entry></RxPdo>
    <TxPdo Sm=""3""><Index>#x1A00</Index><Name>In</Name>
      <Entry><Index>#x6000</Index><SubIndex>1</SubIndex><BitLen>16</BitLen><Name>Status</Name></Entry>
      <Entry><Index>#x6000</Index><SubIndex>2</SubIndex><BitLen>32</BitLen><Name>Position</Name></Entry></TxPdo>
    <Profile><Dictionary>
      <DataTypes>
        <DataType><Name>UINT</Name><BitSize>16</BitSize></DataType>
        <DataType><Name>DT1C12ARR</Name><BaseType>UINT</BaseType><BitSize>32</BitSize><ArrayInfo><LBound>1</LBound><Elements>2</Elements></ArrayInfo></DataType>
        <DataType><Name>DT8000</Name><BitSize>48</BitSize>
          <SubItem><SubIdx>0</SubIdx><Name>SubIndex 000</Name><Type>USINT</Type><BitSize>8</BitSize><BitOffs>0</BitOffs></SubItem>
          <SubItem><SubIdx>1</SubIdx><Name>Gain</Name><Type>UINT</Type><BitSize>16</BitSize><BitOffs>16</BitOffs></SubItem>
          <SubItem><SubIdx>2</SubIdx><Name>Offset</Name><Type>UINT</Type><BitSize>16</BitSize><BitOffs>32</BitOffs></SubItem>
        </DataType>
      </DataTypes>
      <Objects>
        <Object><Index>#x8000</Index><Name>Settings</Name><Type>DT8000</Type><BitSize>48</BitSize>
          <Info><SubItem><Name>SubIndex 000</Name></SubItem><SubItem><Name>Gain</Name></SubItem><SubItem><Name>Offset</Name></SubItem></Info></Object>
        <Object><Index>#x2000</Index><Name>Limit</Name><Type>UINT</Type><BitSize>16</BitSize></Object>
      </Objects>
    </Dictionary></Profile>
  </Device></Devices></Descriptions>
</EtherCATInfo>";

        /// <summary>
        /// Kept so Dispose can return the process to the directory it started in.
        /// </summary>
        readonly string home = Environment.CurrentDirectory;
        /// <summary>
        /// A GUID-named folder, so each test instance gets its own files.
        /// </summary>
        readonly string dir = Path.Combine(Path.GetTempPath(), "esi-" + Guid.NewGuid().ToString("N"));
        readonly TreeView tree = new TreeView();

        public EsiTests()
        {
            Directory.CreateDirectory(Path.Combine(dir, "XML"));
            File.WriteAllText(Path.Combine(dir, "XML", "sensor.xml"), SensorXml, Encoding.GetEncoding("ISO-8859-1"));
            // The upper-case .XML extension, the UTF-8 encoding without BOM and notes.txt test
            // what the import accepts and skips.
            File.WriteAllText(Path.Combine(dir, "XML", "drive.XML"), DriveXml, new UTF8Encoding(false));
            File.WriteAllText(Path.Combine(dir, "XML", "notes.txt"), "not an ESI file");
            // The import looks for XML beneath the current directory, so the directory has to be
            // set before the call.
            Environment.CurrentDirectory = dir;
            ECAT_ESI_Tool.parseXML_ToTreeView(tree);
        }

        public void Dispose()
        {
            Environment.CurrentDirectory = home;
            Directory.Delete(dir, true);
        }

        ECAT_ESI_Device Device(string name)
        {
            // Searches the devices under every group of the single vendor node and returns the one
            // whose node text is name. Single throws if none or two match.
            return (ECAT_ESI_Device)tree.Nodes[0].Nodes.Cast<TreeNode>().SelectMany(g => g.Nodes.Cast<TreeNode>()).Single(d => d.Text == name).Tag;
        }

        ECAT_ESI_Device Drive(params ushort[] selected)
        {
            // The same device object from the tree comes back on every call, so selections made
            // here last for the rest of the test.
            ECAT_ESI_Device drive = Device("Drive");
            // Marks a PDO selected only when its index is listed. Drive(0x1600) selects Out A and
            // leaves Out B and In unselected.
            foreach (ECAT_ESI_PDO pdo in drive.pdoList)
                pdo.selected = selected.Contains(pdo.index);
            return drive;
        }

        static DataGridView Grid(int columns)
        {
            // With AllowUserToAddRows off, Rows.Count counts only data rows and has no blank new
            // row.
            return new DataGridView { ColumnCount = columns, AllowUserToAddRows = false };
        }

        static string[] Rows(DataGridView grid, params int[] cells)
        {
            // Joins the chosen cells of each row with spaces; cells 2, 3 and 4 give e.g.
            // "16#1C12:00 16#00000000 8".
            return grid.Rows.Cast<DataGridViewRow>().Select(r => string.Join(" ", cells.Select(c => r.Cells[c].Value))).ToArray();
        }

        [Fact]
        public void ImportBuildsVendorGroupAndDeviceNodes()
        {
            // Both files carry the same vendor, so one vendor node holds both devices.
            Assert.Single(tree.Nodes);
            Assert.Equal("Acme", tree.Nodes[0].Text);
            // Group nodes come from GroupType, and device node text from the device Name.
            Assert.Equal(new[] { "Drive", "IO" }, tree.Nodes[0].Nodes.Cast<TreeNode>().Select(g => g.Text).OrderBy(t => t));
            Assert.Equal("SENS-1", Device("Sensor 90°").deviceType);

            ECAT_ESI_Device drive = Device("Drive");
            Assert.Equal("#x00000A1B", drive.vendorId);
            // ProductCode "#x00000022" becomes 0x22, while vendorId keeps its text form.
            Assert.Equal(0x22u, drive.productCode);
            Assert.Equal(3, drive.fmmuList.Count);
            Assert.Equal(new[] { "MBoxOut", "MBoxIn", "Outputs", "Inputs" }, drive.smList.Select(s => s.name));
            // An SM without DefaultSize gets size 0.
            Assert.Equal(new ushort[] { 128, 128, 0, 0 }, drive.smList.Select(s => s.size));
            Assert.Equal(0x1100, drive.smList[2].Addr);
            Assert.Equal(0x64u, drive.smList[2].Flag);
            Assert.Equal(new[] { "DC-Synchron", "DC unused" }, drive.dcDescList);

            // PDOs keep file order, RxPdo before TxPdo, and the element name gives the RPDO or
            // TPDO type.
            Assert.Equal(new ushort[] { 0x1600, 0x1601, 0x1A00 }, drive.pdoList.Select(p => p.index));
            Assert.Equal(new[] { "RPDO", "RPDO", "TPDO" }, drive.pdoList.Select(p => p.type.ToString()));
            Assert.Equal(new ushort[] { 0x1601 }, drive.pdoList[0].excludeList);
            Assert.Equal(2, drive.pdoList[0].sm);
            Assert.Equal(new ushort[] { 16, 8 }, drive.pdoList[0].mapList.Select(e => e.bitLen));
            // An entry without DataType gets an empty string, not null.
            Assert.Equal(new[] { "UINT", "" }, drive.pdoList[0].mapList.Select(e => e.DType));
            // The sensor's Fixed="1" sets fix.
            Assert.True(Device("Sensor 90°").pdoList[0].fix);

            Assert.Equal(new[] { "UINT", "DT1C12ARR", "DT8000" }, drive.esiDTypeList.Select(t => t.name));
            ECAT_ESI_DataType array = drive.esiDTypeList[1];
            // The array type with LBound 1 and 2 UINT elements yields subindexes 1 and 2 at bit
            // offsets 0 and 16.
            Assert.Equal(new byte[] { 1, 2 }, array.subList.Select(s => s.subIndex));
            Assert.Equal(new uint[] { 0, 16 }, array.subList.Select(s => s.bitOffset));
            // The struct type's sub bit lengths come from its SubItems: 8, 16 and 16.
            Assert.Equal(new uint[] { 8, 16, 16 }, drive.esiDTypeList[2].subList.Select(s => s.bitLen));

            Assert.Equal(new ushort[] { 0x8000, 0x2000 }, drive.esiObjList.Select(o => o.index));
            // Object 0x8000 takes its subs from type DT8000. The plain UINT object 0x2000 gets one
            // 16-bit sub.
            Assert.Equal(new ushort[] { 8, 16, 16 }, drive.esiObjList[0].subList.Select(s => s.bitLen));
            Assert.Equal(new[] { "SubIndex 000", "Gain", "Offset" }, drive.esiObjList[0].subList.Select(s => s.name));
            Assert.Equal(16, drive.esiObjList[1].subList.Single().bitLen);

            ECAT_ESI_START_SDO init = drive.esiStartList.Single();
            // Data "0A00" is expected as 10. The 16 bits match both the two data bytes and Gain's
            // BitSize.
            Assert.Equal(new object[] { "PS", (ushort)0x8000, (byte)1, 10u, (byte)16, "Gain" }, new object[] { init.status, init.index, init.subIndex, init.data, init.bitLen, init.desc });
            // E8 03 00 00 read little-endian is 1000.
            Assert.Equal(1000u, Device("Sensor 90°").esiStartList.Single().data);
        }

        [Fact]
        public void DeviceBecomesTheSoemStruct()
        {
            ECAT_ESI_Device drive = Drive(0x1600, 0x1A00);
            // The start list is built first; the startNum checked below is 15, the same count of
            // rows this refresh produces in the start-list test.
            PN_ECAT_Form.dataGridViewStartListRefresh(Grid(6), drive);
            ECAT_SOEM_Device soem = ECAT_ESI_Tool.transEsiClassToSoemStruct(drive);
            // The vendor text "#x00000A1B" yields manufacturer 0xA1B.
            Assert.Equal(0xA1Bu, soem.man);
            Assert.Equal(0x22u, soem.id);
            Assert.Equal("DRV-2", Encoding.UTF8.GetString(soem.name).TrimEnd('\0'));
            // The name is a fixed 41-byte buffer padded with zero bytes.
            Assert.Equal(41, soem.name.Length);
            Assert.Equal(7, soem.Dtype);
            // Only selected PDOs count: inputs 16 + 32 = 48 from 0x1A00, and outputs 16 + 8 = 24
            // from 0x1600.
            Assert.Equal(48, soem.Ibits);
            Assert.Equal(24, soem.Obits);
            // Each SM flag is 0x10000 plus the control byte: 0x64 gives 0x10064, and 0x20 gives
            // 0x10020.
            Assert.Equal(new object[] { (ushort)0x1100, 0x10064u, (ushort)0x1400, 0x10020u }, new object[] { soem.SM2a, soem.SM2f, soem.SM3a, soem.SM3f });
            Assert.Equal(new byte[] { 1, 1, 1 }, new[] { soem.FM0ac, soem.FM1ac, soem.dc });
            // Start entries and input and output mapping counts, in that order.
            Assert.Equal(15, soem.startNum);
            Assert.Equal(new ushort[] { 2, 2 }, new[] { soem.inMapNum, soem.outMapNum });

            // Op mode index 1 is "DC unused", which turns dc off.
            drive.dcSelectIdx = 1;
            Assert.Equal(0, ECAT_ESI_Tool.transEsiClassToSoemStruct(drive).dc);

            ECAT_SOEM_Device sensor = ECAT_ESI_Tool.transEsiClassToSoemStruct(Device("Sensor 90°"));
            // The sensor is expected to give no bits, no SM2 address, no second FMMU (it lists
            // only Inputs) and no DC (it has no Dc element).
            Assert.Equal(1, sensor.Dtype);
            Assert.Equal(new object[] { 0, 0, (ushort)0, (byte)0, (byte)0 }, new object[] { (int)sensor.Ibits, (int)sensor.Obits, sensor.SM2a, sensor.FM1ac, sensor.dc });
        }

        [Fact]
        public void PdoExclusionAndMapViews()
        {
            // Only Out A is selected, and its Exclude names 0x1601.
            ECAT_ESI_Device drive = Drive(0x1600);
            Panel panel = new Panel();
            foreach (ECAT_ESI_PDO pdo in drive.pdoList)
                panel.Controls.Add(new CheckBox { Name = "checkBox_Pdo" + pdo.index });
            PN_ECAT_Form.panelPdoListExcludeRefresh(panel, drive);
            CheckBox[] boxes = panel.Controls.Cast<CheckBox>().ToArray();
            // The excluded 0x1601 is disabled, and the others stay enabled. Only the selected PDO
            // is checked.
            Assert.Equal(new[] { true, false, true }, boxes.Select(b => b.Enabled));
            Assert.Equal(new[] { true, false, false }, boxes.Select(b => b.Checked));

            DataGridView map = Grid(6);
            PN_ECAT_Form.dataGridViewPdoMapRefresh(map, drive.pdoList[2]);
            // Columns run: number, index, subindex, bit length, bit offset and name; the offset
            // accumulates, 0 then 0 + 16.
            Assert.Equal(new[] { "1 16#6000 16#01 16 0 Status", "2 16#6000 16#02 32 16 Position" }, Rows(map, 0, 1, 2, 3, 4, 5));
            // A null PDO empties the grid.
            PN_ECAT_Form.dataGridViewPdoMapRefresh(map, null);
            Assert.Equal(0, map.Rows.Count);
        }

        [Fact]
        public void StartListHoldsTheMappingsAssignmentsThenTheInitCmds()
        {
            DataGridView start = Grid(6);
            PN_ECAT_Form.dataGridViewStartListRefresh(start, Drive(0x1600, 0x1A00));
            // Expected order: both assignment counts zeroed; then, for each selected PDO, its
            // count zeroed, its entries written and its count set; then each PDO assigned and its
            // count set to 1; then the InitCmds. An entry value is index, subindex and bit length
            // packed: 7000, 01 and 0x10 give 0x70000110.
            Assert.Equal(new[] {
                "16#1C12:00 16#00000000 8", "16#1C13:00 16#00000000 8",
                "16#1600:00 16#00000000 8", "16#1600:01 16#70000110 32", "16#1600:02 16#70000208 32", "16#1600:00 16#00000002 8",
                "16#1A00:00 16#00000000 8", "16#1A00:01 16#60000110 32", "16#1A00:02 16#60000220 32", "16#1A00:00 16#00000002 8",
                "16#1C12:01 16#00001600 16", "16#1C12:00 16#00000001 8", "16#1C13:01 16#00001A00 16", "16#1C13:00 16#00000001 8",
                "16#8000:01 16#0000000A 16" }, Rows(start, 2, 3, 4));
            // Column 5 holds a description.
            Assert.Equal("Disable PDO assignment", start.Rows[0].Cells[5].Value);
            // Column 0 numbers the rows 1 to 15.
            Assert.Equal(Enumerable.Range(1, 15), start.Rows.Cast<DataGridViewRow>().Select(r => (int)r.Cells[0].Value));
            // Row 13 (1C13:00) is the last generated row and is read-only, while the InitCmd row
            // 14 can be edited.
            Assert.True(start.Rows[13].Cells[3].ReadOnly);
            Assert.False(start.Rows[14].Cells[3].ReadOnly);

            // The refresh replaces the drive's rows rather than adding to them. The sensor is
            // expected to give no rows at all.
            PN_ECAT_Form.dataGridViewStartListRefresh(start, Device("Sensor 90°"));
            Assert.Equal(0, start.Rows.Count);
            Assert.Empty(Device("Sensor 90°").mapStartList);
        }

        TreeView Slaves()
        {
            // Builds the slave tree that the map and config tests use; node texts carry the slave
            // number first.
            TreeView slaves = new TreeView();
            ECAT_ESI_Device drive = Drive(0x1600, 0x1A00);
            ECAT_ESI_Device sensor = Device("Sensor 90°");
            sensor.pdoList[0].selected = true;
            drive.treeViewNodeName = "01 Drive";
            sensor.treeViewNodeName = "02 Sensor 90°";
            // Each node's Tag holds the device object, and the map code reads it from there.
            slaves.Nodes.Add(drive.treeViewNodeName).Tag = drive;
            slaves.Nodes.Add(sensor.treeViewNodeName).Tag = sensor;
            return slaves;
        }

        [Fact]
        public void PnIoMapRunsItsOwnOffsetsForInputsAndOutputs()
        {
            DataGridView map = Grid(5);
            PN_ECAT_Form.calcuPnIoMap(Slaves(), map);
            // Inputs and outputs keep separate bit counters across slaves. The drive's outputs sit
            // at 0 and 16 and its inputs at 0 and 16, and the sensor's input follows at 16 + 32 =
            // 48.
            Assert.Equal(new[] {
                "01:1600:7000:01|16 bits|---|0 bit|Control", "01:1600:7000:02|8 bits|---|16 bit|Mode",
                "01:1A00:6000:01|16 bits|0 bit|---|Status", "01:1A00:6000:02|32 bits|16 bit|---|Position",
                "02:1A00:6000:01|8 bits|48 bit|---|Value" },
                map.Rows.Cast<DataGridViewRow>().Select(r => string.Join("|", r.Cells.Cast<DataGridViewCell>().Select(c => c.Value))));
        }

        [Fact]
        public void GatewayConfigFileIsSavedAndReadBack()
        {
            // The dialog answers are queued before the call, because SaveCfg opens a save dialog
            // and then a message box.
            string path = Path.Combine(dir, "gateway.cfg");
            string saved = null;
            TreeView slaves = Slaves();
            Ui.AnswerFileDialog(path, "Save");
            Ui.Answer("MessageBoxForm", box => { saved = box.Text + ": " + Ui.MessageBoxText(box); box.Close(); });
            // The three link-layer values passed here come back from ReadCfg as bytes.
            PN_ECAT_Form.SaveCfg(slaves, 0x01020304, 0x0506, 7);
            Assert.True(Ui.WaitFor(() => saved != null));
            Assert.Equal("保存配置成功!: " + path, saved);

            TreeView read = new TreeView();
            // A stale node that ReadCfg has to clear.
            read.Nodes.Add("old");
            Ui.AnswerFileDialog(path, "Open");
            byte[] linkLayer = PN_ECAT_Form.ReadCfg(read);

            // The bytes come back little-endian, in order: 0x01020304 as 4 3 2 1, 0x0506 as 6 5,
            // then 7.
            Assert.Equal(new byte[] { 4, 3, 2, 1, 6, 5, 7 }, linkLayer);
            Assert.Equal(new[] { "01 Drive", "02 Sensor 90°" }, read.Nodes.Cast<TreeNode>().Select(n => n.Text));
            ECAT_ESI_Device drive = (ECAT_ESI_Device)read.Nodes[0].Tag;
            // PDO selections and start-list bit lengths survive the save and read.
            Assert.Equal(new[] { true, false, true }, drive.pdoList.Select(p => p.selected));
            Assert.Equal(16, drive.esiStartList[0].bitLen);
            Assert.Equal("Sensor 90°", ((ECAT_ESI_Device)read.Nodes[1].Tag).deviceName);
            // The last node read is left selected.
            Assert.Same(read.Nodes[1], read.SelectedNode);
        }
    }
}
