/*
 * Reads EtherCAT slave description XML files from an "XML" folder under the working directory.
 * Each Device element becomes one ECAT_ESI_Device holding its sync managers, DC modes, RxPdo/TxPdo
 * mappings, data types, object dictionary and CoE init commands. Each device is placed in a vendor
 * → group → device TreeView hierarchy, and the device object is stored in the node's Tag. The
 * string helpers turn ESI number text, either decimal or "#x"-prefixed hex, into integers and
 * flags during that parse. transEsiClassToSoemStruct later flattens one parsed device, with the
 * PDO selection made on it, into an ECAT_SOEM_Device, and it expects the lists the parser
 * allocates to be non-null. Within a device, data types are parsed before objects and objects
 * before init commands, because each step looks up results of the step before it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Xml;
using System.Windows.Forms;

namespace IxsaNor
{
    /// <summary>
    /// ECAT xml中的类型对象子类
    /// </summary>
    [Serializable]
    public class ECAT_ESI_DataType_SubItem
    {
        /// <summary>
        /// In a struct type this comes from SubIdx; in an array type it is (LBound + element
        /// position) &amp; 0xFF; in a plain type it is 0.
        /// </summary>
        public byte   subIndex;    //子项序号
        public string name;        //子项名称（变量名）
        public string DType;       //子像数据类型
        /// <summary>
        /// For array elements the parser sets this to the type's BitSize divided by the element
        /// count.
        /// </summary>
        public uint   bitLen;      //子项BITSIZE = EtherCatInfo->Profile->Dictionary->DataTypes->DataType->SubItem->BitSize
        /// <summary>
        /// Bit position inside the parent type: read from BitOffs for struct members, element
        /// position × bitLen for array elements, and 0 for a plain type.
        /// </summary>
        public uint   bitOffset;   //子项偏移量
    }
    /// <summary>
    /// ECAT xml中的类型对象
    /// </summary>
    [Serializable]
    public class ECAT_ESI_DataType
    {
        public string name;    //类型名称
        public uint   bitLen;  //BITSIZE = EtherCatInfo->Profile->Dictionary->DataTypes->DataType->BitSize
        /// <summary>
        /// Struct types get their listed or borrowed members, array types get one entry per
        /// element, and plain types get a single entry naming the type itself.
        /// </summary>
        public List<ECAT_ESI_DataType_SubItem> subList = null;
    }
    /// <summary>
    /// ECAT xml中的对象字典子类
    /// </summary>
    [Serializable]
    public class ECAT_ESI_OBJ_SubItem
    {
        public ushort index;      //地址
        public byte   subIndex;   //子项序号
        public string DType;      //子项数据类型
        /// <summary>
        /// For PDO entries this is parsed from a one-byte BitLen; for object sub-items it is copied
        /// from the matching data type member.
        /// </summary>
        public ushort bitLen;     //子项BITSIZE = EtherCatInfo->Profile->Dictionary->Objects->Object->Info->SubItem->BitSize
        public string name;       //字项名称
    }
    /// <summary>
    /// ECAT xml中的对象字典
    /// </summary>
    [Serializable]
    public class ECAT_ESI_OBJ
    {
        public ushort index;    //地址
        public string name;     //名称
        public string DType;    //数据类型
        public ushort bitLen;   //BITSIZE = EtherCatInfo->Profile->Dictionary->Objects->Object->BitSize
        /// <summary>
        /// Built by pairing the object's Info/SubItem nodes with its data type's members. An object
        /// with no Info/SubItem gets a single entry mirroring the object. The list stays empty when
        /// the type lookup finds no members.
        /// </summary>
        public List<ECAT_ESI_OBJ_SubItem> subList = null;
    }
    /// <summary>
    /// ECAT xml中的PDO地址
    /// </summary>
    [Serializable]
    public class ECAT_ESI_PDO
    {
        public ECAT_PDO_TYPE type;      //类型
        /// <summary>
        /// The parser leaves this and selected at false; transEsiClassToSoemStruct counts a PDO
        /// only when selected is true.
        /// </summary>
        public bool          enable;    //Xml中的Exclude
        public bool          selected;  //界面上是否选中
        /// <summary>
        /// Parsed from the Fixed attribute with getBoolFromStr; false when the attribute is absent.
        /// </summary>
        public bool          fix;       //界面上是否可配置
        public byte          sm;        //SmMailboxIn = 1 /SmMailboxOut = 0 /SmInputs = 3 /SmOutputs = 2
        public ushort        index;     //地址
        public string        name;      //名称
        public List<ushort>  excludeList = null;  //EtherCatInfo->Descriptions->Devices->Device->RxPdo/TxPdo->Exclude->value
        /// <summary>
        /// One entry per Entry element, in XML order; when the PDO is selected,
        /// transEsiClassToSoemStruct sums their bitLen and counts them.
        /// </summary>
        public List<ECAT_ESI_OBJ_SubItem> mapList = null;
    }
    /// <summary>
    /// ECAT xml中的SDO地址
    /// </summary>
    [Serializable]
    public class ECAT_ESI_START_SDO
    {
        public string status;      //传输状态
        public ushort index;       //地址
        public byte   subIndex;    //子项序号
        /// <summary>
        /// For CoE init commands this holds up to the first four bytes of Data, with the first hex
        /// pair as the lowest byte.
        /// </summary>
        public uint   data;        //数据
        /// <summary>
        /// Defaults to 8 and is replaced by the bit length of the object sub-item with the same
        /// index and subIndex, truncated to 8 bits.
        /// </summary>
        public byte   bitLen;      //BITLEN
        public string desc;        //描述 comment
    }
    /// <summary>
    /// ECAT xml中的SM
    /// </summary>
    [Serializable]
    public class ECAT_ESI_SM
    {
        /// <summary>
        /// Text content of the Sm element; transEsiClassToSoemStruct looks for "MBoxOut" and
        /// "MBoxIn" here.
        /// </summary>
        public string name;
        /// <summary>
        /// size, Addr and Flag come from the DefaultSize, StartAddress and ControlByte attributes;
        /// each stays 0 when its attribute is absent.
        /// </summary>
        public ushort size;
        public ushort Addr;
        public uint Flag;
    }
    /// <summary>
    /// ECAT xml中Device
    /// </summary>
    [Serializable]
    public class ECAT_ESI_Device
    {
        public string treeViewNodeName;   //TreeView界面上的文字
        public string vendorId;
        public string vendorName;
        public string groupType;          //GroupType = EtherCatInfo->Descriptions->Groups->Group->Type
        /// <summary>
        /// Copied as UTF-8 bytes, at most 40 of them, into the SOEM name buffer.
        /// </summary>
        public string deviceType;         //DevType = EtherCatInfo->Descriptions->Devices->Device->Type
        /// <summary>
        /// Stays 0 when Type has no ProductCode attribute.
        /// </summary>
        public uint   productCode;
        public string deviceName;
        public List<string> fmmuList = null;          //EtherCatInfo->Descriptions->Devices->Device->Fmmu*.Value
        /// <summary>
        /// Kept in XML order; when there are at least four entries, transEsiClassToSoemStruct
        /// copies entries 2 and 3 by position into its SM2 and SM3 fields.
        /// </summary>
        public List<ECAT_ESI_SM> smList = null;       //EtherCatInfo->Descriptions->Devices->Device->Sm*.Name
        /// <summary>
        /// One Desc text per Dc/OpMode, in XML order.
        /// </summary>
        public List<string>  dcDescList = null;
        /// <summary>
        /// The parser does not set this, so it is 0 unless changed. It must be in range whenever
        /// dcDescList is non-empty, since transEsiClassToSoemStruct indexes with it directly.
        /// </summary>
        public int dcSelectIdx;

        /// <summary>
        /// Holds all RxPdo entries first, then all TxPdo entries, each group in XML order.
        /// </summary>
        public List<ECAT_ESI_PDO>  pdoList = null;
        public ushort pdoClickIdx;

        //数据类型
        public List<ECAT_ESI_DataType> esiDTypeList = null;
        //对象字典
        public List<ECAT_ESI_OBJ> esiObjList = null;
        //开机参数
        public List<ECAT_ESI_START_SDO> mapStartList = null;
        /// <summary>
        /// The parser does not fill mapStartList; esiStartList gets one entry per
        /// Mailbox/CoE/InitCmd. transEsiClassToSoemStruct reports the sum of both counts as
        /// startNum.
        /// </summary>
        public List<ECAT_ESI_START_SDO> esiStartList = null;
    }
    /// <summary>
    /// Static helpers that parse ESI number text, load ESI files into a TreeView and convert a
    /// parsed device to the SOEM structure; the class holds no state.
    /// </summary>
    public class ECAT_ESI_Tool
    {
        //将字符串转换为Hex数据
        public static uint getUintFromStr(string str)
        {
            // Any string containing "#x" is read as hex from its third character on, e.g. "#x1A2B"
            // → 6699; other text is read as decimal, e.g. "4096" → 4096. Bad or too-large text
            // makes Convert throw FormatException or OverflowException, which is not caught here
            // or in parseXML_ToTreeView.
            uint data = 0;
            if(str.Contains("#x"))
            {
                data = Convert.ToUInt32(str.Substring(2, str.Length - 2), 16);
            }
            else
            {
                data = Convert.ToUInt32(str);
            }
            return data;
        }
        public static ushort getUshortFromStr(string str)
        {
            // Same rule as getUintFromStr but limited to 0–65535, e.g. "#x1600" → 5632; a larger
            // value throws OverflowException.
            ushort data = 0;
            if (str.Contains("#x"))
            {
                data = Convert.ToUInt16(str.Substring(2, str.Length - 2), 16);
            }
            else
            {
                data = Convert.ToUInt16(str);
            }
            return data;
        }
        public static byte getByteFromStr(string str)
        {
            // Same rule limited to 0–255, e.g. "#x20" → 32; used for sub-indexes, Sm numbers and
            // PDO entry bit lengths.
            byte data = 0;
            if (str.Contains("#x"))
            {
                data = Convert.ToByte(str.Substring(2, str.Length - 2), 16);
            }
            else
            {
                data = Convert.ToByte(str);
            }
            return data;
        }
        public static bool getBoolFromStr(string str)
        {
            // Only the exact lowercase words are matched here. Any other text is parsed as a byte
            // (hex after "#x", otherwise decimal) and is true when nonzero, e.g. "1" → true and
            // "#x00" → false. "True" reaches Convert.ToByte and throws FormatException.
            if(str == "true")
            {
                return true;
            }
            else if(str == "false")
            {
                return false;
            }
            else if (str.Contains("#x"))
            {
                byte data = Convert.ToByte(str.Substring(2, str.Length - 2), 16);
                if(data == 0)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
            else 
            {
                byte data = Convert.ToByte(str);
                if (data == 0)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
        }
        //把Class转换为SOEM结构体
        public static ECAT_SOEM_Device transEsiClassToSoemStruct(ECAT_ESI_Device esiDev)
        {
            // Builds the SOEM record field by field from the parsed device; only PDOs marked
            // selected contribute bit counts, mapping counts and the related flags. smList,
            // dcDescList, mapStartList, esiStartList and pdoList must all be non-null, as
            // parseXML_ToTreeView leaves them.
            ECAT_SOEM_Device soemDev = new ECAT_SOEM_Device();
            soemDev.man = getUintFromStr(esiDev.vendorId);
            soemDev.id = esiDev.productCode;
            // The Type text is encoded as UTF-8; e.g. 12 bytes fill name[0..11] and the rest stays
            // zero, while 50 bytes are cut to the first 40.
            byte[] bArry = System.Text.Encoding.UTF8.GetBytes(esiDev.deviceType);
            soemDev.name = new byte[41];
            //name共41字节，最多存40字节，留下结尾的0
            Array.Copy(bArry, soemDev.name, Math.Min(bArry.Length, soemDev.name.Length - 1));
            // Dtype stays 7 only when both an "MBoxOut" and an "MBoxIn" sync manager name are
            // present; otherwise it drops to 1 below. Names are compared exactly, so a different
            // letter case counts as absent.
            soemDev.Dtype = 7;
            bool isMbOut = false;
            bool isMbIn = false;
            foreach (ECAT_ESI_SM t in esiDev.smList)
            {
                if (t.name == "MBoxOut") isMbOut = true;
                else if (t.name == "MBoxIn") isMbIn = true;
            }
            if ((isMbOut == false) || (isMbIn == false))
            {
                soemDev.Dtype = 1;
            }
            soemDev.Ibits = 0;
            soemDev.Obits = 0;
            // Both sync-manager copies need at least four entries and take entries 2 and 3 purely
            // by list position, whatever their names. With fewer entries, the SM2 and SM3 fields
            // keep whatever new ECAT_SOEM_Device() gave them.
            if (esiDev.smList.Count >= 4)
            {
                soemDev.SM2a = esiDev.smList[2].Addr;
                soemDev.SM2f = esiDev.smList[2].Flag;
            }
            soemDev.nc1 = new byte[2];
            if (esiDev.smList.Count >= 4)
            {
                soemDev.SM3a = esiDev.smList[3].Addr;
                soemDev.SM3f = esiDev.smList[3].Flag;
            }
            soemDev.FM0ac = 0;
            soemDev.FM1ac = 0;
            soemDev.dc = 0;
            // dc becomes 1 only when there is at least one DC mode, the selected Desc contains
            // "DC", and it contains none of the listed spellings of unused, disable or off. E.g.
            // "DC-Synchron" → 1, "DC unused" → 0, and "SM-Synchron" → 0 because it lacks "DC";
            // lowercase "dc" does not match either.
            if (esiDev.dcDescList.Count > 0)
            {
                if (esiDev.dcDescList[esiDev.dcSelectIdx].Contains("DC"))
                {
                    if ((esiDev.dcDescList[esiDev.dcSelectIdx].Contains("unused")) ||
                        (esiDev.dcDescList[esiDev.dcSelectIdx].Contains("UNUSED")) ||
                        (esiDev.dcDescList[esiDev.dcSelectIdx].Contains("Unused")) ||
                        (esiDev.dcDescList[esiDev.dcSelectIdx].Contains("UnUsed")) ||
                        (esiDev.dcDescList[esiDev.dcSelectIdx].Contains("disable")) ||
                        (esiDev.dcDescList[esiDev.dcSelectIdx].Contains("DISABLE")) ||
                        (esiDev.dcDescList[esiDev.dcSelectIdx].Contains("Disable")) ||
                        (esiDev.dcDescList[esiDev.dcSelectIdx].Contains("off")) ||
                        (esiDev.dcDescList[esiDev.dcSelectIdx].Contains("OFF")) ||
                        (esiDev.dcDescList[esiDev.dcSelectIdx].Contains("Off")))
                    {
                        soemDev.dc = 0;
                    }
                    else
                    {
                        soemDev.dc = 1;//使能
                    }
                }
            }
            soemDev.nc2 = new byte[1];
            // Convert.ToUInt16 throws OverflowException if the two lists together exceed 65535
            // entries.
            soemDev.startNum = Convert.ToUInt16(esiDev.mapStartList.Count + esiDev.esiStartList.Count);//下载参数的个数
            soemDev.inMapNum = 0;
            soemDev.outMapNum = 0;
            // A selected TxPdo adds its entry bit lengths to Ibits, sets bit 0x10000 in SM3f and
            // sets FM1ac to 1; a selected RxPdo does the same with Obits, SM2f and FM0ac. E.g. two
            // selected TxPdos with entries of 16+16 and 32 bits give Ibits 64 and inMapNum 3.
            // Unselected PDOs contribute nothing, and that includes every PDO straight from the
            // parser.
            foreach (ECAT_ESI_PDO pdoObj in esiDev.pdoList)
            {
                if (pdoObj.selected == true)
                {
                    if (pdoObj.type == ECAT_PDO_TYPE.TPDO)
                    {
                        foreach (ECAT_ESI_OBJ_SubItem subObj in pdoObj.mapList)
                        {
                            soemDev.Ibits += subObj.bitLen;
                        }
                        // The bit is ORed into the SM3f value copied above, so the ControlByte
                        // from the XML keeps its other bits; with fewer than four sync managers it
                        // goes into whatever SM3f already held.
                        soemDev.SM3f |= 0x10000;
                        soemDev.FM1ac = 1;
                        soemDev.inMapNum += Convert.ToUInt16(pdoObj.mapList.Count);
                    }
                    else if (pdoObj.type == ECAT_PDO_TYPE.RPDO)
                    {
                        foreach (ECAT_ESI_OBJ_SubItem subObj in pdoObj.mapList)
                        {
                            soemDev.Obits += subObj.bitLen;
                        }
                        soemDev.SM2f |= 0x10000;
                        soemDev.FM0ac = 1;
                        soemDev.outMapNum += Convert.ToUInt16(pdoObj.mapList.Count);
                    }
                }
            }
            soemDev.nc3 = new byte[2];
            return soemDev;
        }
        //从XML文件中获取文件编码格式
        public static string parseXML_FileEncoding(string path)
        {
            // Only the first node is read. When the file begins with an XML declaration, its
            // encoding attribute is returned as written; a missing attribute or any other first
            // node gives "UTF-8". The reader is closed in finally even when Read throws on
            // malformed input, and that exception still reaches the caller.
            XmlTextReader xmlReader = new XmlTextReader(path);
            string encodingString = "UTF-8";
            try
            {
                if (xmlReader.Read())
                {
                    switch (xmlReader.NodeType)
                    {
                        case XmlNodeType.XmlDeclaration:
                            string encoding = xmlReader.GetAttribute("encoding");
                            encodingString = encoding != null ? encoding : "UTF-8";
                            break;
                    }
                }
            }
            finally
            {
                xmlReader.Close();
            }
            return encodingString;
        }
        //将XML文件的信息以树形节点保存
        public static void parseXML_ToTreeView(TreeView treeView)
        {
            // The folder is relative to the process's current directory and is created when
            // absent, so a first run finds no files. Only the extensions ".xml" and ".XML" are
            // read. treeView is not cleared first, so a second call adds every device again.
            if (!Directory.Exists("XML"))
            {
                Directory.CreateDirectory("XML");
            }
            DirectoryInfo dInfo = new DirectoryInfo("XML");
            foreach (FileInfo fInfo in dInfo.GetFiles())
            {
                if ((fInfo.Extension == ".xml") || (fInfo.Extension == ".XML"))
                {
                    XmlDocument xmlDoc = new XmlDocument();
                    // With no resolver, external DTDs or entities that the file references are not
                    // fetched.
                    xmlDoc.XmlResolver = null;
                    string encodingStr = parseXML_FileEncoding("XML/" + fInfo.Name);
                    // An encoding other than the exact spellings "UTF-8" and "utf-8" is decoded
                    // through Encoding.GetEncoding and the text is loaded as a string; an encoding
                    // name it does not know throws ArgumentException.
                    if ((encodingStr != "UTF-8") && (encodingStr != "utf-8"))
                    {
                        System.Diagnostics.Debug.WriteLine(fInfo.Name + " Encoding = " + encodingStr);
                        string strFile = System.IO.File.ReadAllText("XML/" + fInfo.Name, System.Text.Encoding.GetEncoding(encodingStr));
                        xmlDoc.LoadXml(strFile);
                    }
                    else
                    {
                        xmlDoc.Load("XML/" + fInfo.Name);
                    }
                    //Load in the vendor information
                    //EtherCatInfo->Vendor->Id
                    //EtherCatInfo->Vendor->Name
                    string vndIdStr = xmlDoc.SelectSingleNode("EtherCATInfo/Vendor/Id").InnerText;
                    // The vendor Id and Name are read once per file and copied into every device
                    // of that file; a file without these elements gets null from SelectSingleNode,
                    // and the InnerText access throws NullReferenceException.
                    string vndNameStr = xmlDoc.SelectSingleNode("EtherCATInfo/Vendor/Name").InnerText;
                    XmlNodeList xmlNodeList = xmlDoc.SelectNodes("EtherCATInfo/Descriptions/Devices/Device");
                    foreach (XmlNode node in xmlNodeList)
                    {
                        //Get a handle on the Device
                        ECAT_ESI_Device currDevice = new ECAT_ESI_Device();
                        // Every list is allocated up front, even when the XML has no matching
                        // elements, so later loops and transEsiClassToSoemStruct can iterate
                        // without null checks.
                        currDevice.fmmuList = new List<string>();
                        currDevice.smList = new List<ECAT_ESI_SM>();
                        currDevice.dcDescList = new List<string>();
                        currDevice.pdoList = new List<ECAT_ESI_PDO>();
                        currDevice.esiDTypeList = new List<ECAT_ESI_DataType>();
                        currDevice.esiObjList = new List<ECAT_ESI_OBJ>();
                        currDevice.mapStartList = new List<ECAT_ESI_START_SDO>();
                        currDevice.esiStartList = new List<ECAT_ESI_START_SDO>();

                        //EtherCatInfo->Vendor->Id
                        //EtherCatInfo->Vendor->Name
                        currDevice.vendorId = vndIdStr;
                        currDevice.vendorName = vndNameStr;
                        //Device->Type
                        currDevice.groupType = node.SelectSingleNode("GroupType").InnerXml;
                        // GroupType, Type and Name must exist, since their nodes are dereferenced
                        // directly; the device type is the InnerXml of Type.
                        currDevice.deviceType = node.SelectSingleNode("Type").InnerXml;
                        if (node.SelectSingleNode("Type").Attributes["ProductCode"] != null)
                        {
                            currDevice.productCode = getUintFromStr(node.SelectSingleNode("Type").Attributes["ProductCode"].Value);
                        }
                        //Device->Name
                        currDevice.deviceName = node.SelectSingleNode("Name").InnerXml;
                        //Device->Fmmu*
                        //Get a list of all of the FMMUs supported
                        XmlNodeList fmmuNodeList = node.SelectNodes("Fmmu");
                        foreach (XmlNode fmmuNode in fmmuNodeList)
                        {
                            string str = fmmuNode.InnerText;
                            currDevice.fmmuList.Add(str);
                        }
                        //Device->Sm*
                        XmlNodeList smNodeList = node.SelectNodes("Sm");
                        // Sync managers are kept in document order, which
                        // transEsiClassToSoemStruct relies on when it takes entries 2 and 3.
                        foreach (XmlNode smNode in smNodeList)
                        {
                            ECAT_ESI_SM obj = new ECAT_ESI_SM();
                            obj.name = smNode.InnerXml;
                            if (smNode.Attributes["DefaultSize"] != null)
                            {
                                obj.size = getUshortFromStr(smNode.Attributes["DefaultSize"].Value);
                            }
                            if (smNode.Attributes["StartAddress"] != null)
                            {
                                obj.Addr = getUshortFromStr(smNode.Attributes["StartAddress"].Value);
                            }
                            if (smNode.Attributes["ControlByte"] != null)
                            {
                                obj.Flag = getUintFromStr(smNode.Attributes["ControlByte"].Value);
                            }
                            currDevice.smList.Add(obj);
                        }
                        //Device->Dc->OpMode->Desc;
                        XmlNodeList dcNodeList = node.SelectNodes("Dc/OpMode");
                        // Each OpMode must have a Desc child; that text later decides the dc flag.
                        foreach (XmlNode dcNode in dcNodeList)
                        {
                            string str = dcNode.SelectSingleNode("Desc").InnerText;
                            currDevice.dcDescList.Add(str);
                        }
                        //Device->RxPdo->Index
                        //Get a list of the RxPDO addresses
                        XmlNodeList rxPDOnodeList = node.SelectNodes("RxPdo");
                        // RxPdo elements become RPDO entries; enable and selected stay false, so
                        // no PDO counts in transEsiClassToSoemStruct until selected is set to
                        // true.
                        foreach (XmlNode pdoNode in rxPDOnodeList)
                        {
                            ECAT_ESI_PDO pdo = new ECAT_ESI_PDO();
                            pdo.excludeList = new List<ushort>();
                            pdo.mapList = new List<ECAT_ESI_OBJ_SubItem>();
                            pdo.type = ECAT_PDO_TYPE.RPDO;
                            if (pdoNode.Attributes["Fixed"] != null)
                            {
                                pdo.fix = getBoolFromStr(pdoNode.Attributes["Fixed"].Value);
                            }
                            if (pdoNode.Attributes["Sm"] != null)
                            {
                                pdo.sm = getByteFromStr(pdoNode.Attributes["Sm"].Value);
                            }
                            // Index and Name are required; Exclude values are collected as PDO
                            // indexes in hex or decimal.
                            pdo.index = getUshortFromStr(pdoNode.SelectSingleNode("Index").InnerXml);
                            pdo.name = pdoNode.SelectSingleNode("Name").InnerXml;
                            XmlNodeList excludeNodeList = pdoNode.SelectNodes("Exclude");
                            foreach (XmlNode excludeNode in excludeNodeList)
                            {
                                ushort exclude = getUshortFromStr(excludeNode.InnerText);
                                pdo.excludeList.Add(exclude);
                            }
                            XmlNodeList entryNodeList = pdoNode.SelectNodes("Entry");
                            foreach (XmlNode entryNode in entryNodeList)
                            {
                                ECAT_ESI_OBJ_SubItem subItem = new ECAT_ESI_OBJ_SubItem();
                                subItem.index = getUshortFromStr(entryNode.SelectSingleNode("Index").InnerXml);
                                subItem.subIndex = getByteFromStr(entryNode.SelectSingleNode("SubIndex").InnerXml);
                                // BitLen is parsed as a byte, so an entry wider than 255 bits
                                // throws OverflowException; the byte widens into the ushort field.
                                subItem.bitLen = getByteFromStr(entryNode.SelectSingleNode("BitLen").InnerXml);
                                // Name and DataType are optional and become empty strings when
                                // absent.
                                if (entryNode.SelectSingleNode("Name") != null)
                                {
                                    subItem.name = entryNode.SelectSingleNode("Name").InnerXml;
                                }
                                else
                                {
                                    subItem.name = "";
                                }
                                if (entryNode.SelectSingleNode("DataType") != null)
                                {
                                    subItem.DType = entryNode.SelectSingleNode("DataType").InnerXml;
                                }
                                else
                                {
                                    subItem.DType = "";
                                }
                                pdo.mapList.Add(subItem);
                            }
                            currDevice.pdoList.Add(pdo);
                        }
                        // TxPdo elements go through the same steps as the RxPdo loop above, typed
                        // TPDO, and are appended after all RxPdos.
                        XmlNodeList txPDOnodeList = node.SelectNodes("TxPdo");
                        foreach (XmlNode pdoNode in txPDOnodeList)
                        {
                            ECAT_ESI_PDO pdo = new ECAT_ESI_PDO();
                            pdo.excludeList = new List<ushort>();
                            pdo.mapList = new List<ECAT_ESI_OBJ_SubItem>();
                            pdo.type = ECAT_PDO_TYPE.TPDO;
                            if (pdoNode.Attributes["Fixed"] != null)
                            {
                                pdo.fix = getBoolFromStr(pdoNode.Attributes["Fixed"].Value);
                            }
                            if (pdoNode.Attributes["Sm"] != null)
                            {
                                pdo.sm = getByteFromStr(pdoNode.Attributes["Sm"].Value);
                            }
                            pdo.index = getUshortFromStr(pdoNode.SelectSingleNode("Index").InnerXml);
                            pdo.name = pdoNode.SelectSingleNode("Name").InnerXml;
                            XmlNodeList excludeNodeList = pdoNode.SelectNodes("Exclude");
                            foreach (XmlNode excludeNode in excludeNodeList)
                            {
                                ushort exclude = getUshortFromStr(excludeNode.InnerText);
                                pdo.excludeList.Add(exclude);
                            }
                            XmlNodeList entryNodeList = pdoNode.SelectNodes("Entry");
                            foreach (XmlNode entryNode in entryNodeList)
                            {
                                ECAT_ESI_OBJ_SubItem subItem = new ECAT_ESI_OBJ_SubItem();
                                subItem.index = getUshortFromStr(entryNode.SelectSingleNode("Index").InnerXml);
                                subItem.subIndex = getByteFromStr(entryNode.SelectSingleNode("SubIndex").InnerXml);
                                subItem.bitLen = getByteFromStr(entryNode.SelectSingleNode("BitLen").InnerXml);
                                if (entryNode.SelectSingleNode("Name") != null)
                                {
                                    subItem.name = entryNode.SelectSingleNode("Name").InnerXml;
                                }
                                else
                                {
                                    subItem.name = "";
                                }
                                if (entryNode.SelectSingleNode("DataType") != null)
                                {
                                    subItem.DType = entryNode.SelectSingleNode("DataType").InnerXml;
                                }
                                else
                                {
                                    subItem.DType = "";
                                }
                                pdo.mapList.Add(subItem);
                            }
                            currDevice.pdoList.Add(pdo);
                        }

                        //Get handles on all of the predefined data types
                        XmlNodeList dataTypeNodeList = node.SelectNodes("Profile/Dictionary/DataTypes/DataType");
                        // Data types are handled in document order and added to esiDTypeList as
                        // they go, which lets later types and objects find earlier ones by name.
                        foreach (XmlNode dataTypeNode in dataTypeNodeList)
                        {
                            ECAT_ESI_DataType dataType = new ECAT_ESI_DataType();
                            dataType.subList = new List<ECAT_ESI_DataType_SubItem>();
                            dataType.name = dataTypeNode.SelectSingleNode("Name").InnerText;
                            dataType.bitLen = getUintFromStr(dataTypeNode.SelectSingleNode("BitSize").InnerText);

                            // Three shapes are handled: a type with SubItem children (a
                            // structure), one with BaseType plus ArrayInfo (an array), and
                            // anything else, which is treated as a single-member type.
                            if(dataTypeNode.SelectNodes("SubItem").Count != 0)
                            {
                                foreach (XmlNode subItemNode in dataTypeNode.SelectNodes("SubItem"))
                                {
                                    // A SubItem with SubIdx is a direct member, and then Name,
                                    // Type, BitSize and BitOffs must all be present.
                                    if (subItemNode.SelectSingleNode("SubIdx") != null)
                                    {
                                        ECAT_ESI_DataType_SubItem subItem = new ECAT_ESI_DataType_SubItem();
                                        subItem.subIndex = getByteFromStr(subItemNode.SelectSingleNode("SubIdx").InnerText);
                                        subItem.name = subItemNode.SelectSingleNode("Name").InnerText;
                                        subItem.DType = subItemNode.SelectSingleNode("Type").InnerText;
                                        subItem.bitLen = getUintFromStr(subItemNode.SelectSingleNode("BitSize").InnerText);
                                        subItem.bitOffset = getUintFromStr(subItemNode.SelectSingleNode("BitOffs").InnerText);
                                        dataType.subList.Add(subItem);
                                    }
                                    else //引用了其它的数据类型
                                    {
                                        // A SubItem without SubIdx pulls in all members of the
                                        // first already-parsed type whose name equals its Type.
                                        // The same member objects are shared, not copied, and a
                                        // type defined later in the file is not found, so nothing
                                        // is added.
                                        foreach (ECAT_ESI_DataType d in currDevice.esiDTypeList)
                                        {
                                            if (d.name == subItemNode.SelectSingleNode("Type").InnerText)
                                            {
                                                foreach (ECAT_ESI_DataType_SubItem s in d.subList)
                                                {
                                                    dataType.subList.Add(s);
                                                }
                                                break;//已找到
                                            }
                                        }
                                    }
                                }
                                // The type is added even when every SubItem named an unknown type
                                // and subList stayed empty.
                                currDevice.esiDTypeList.Add(dataType);
                            }
                            else //搜索到数组类型
                            {
                                if ((dataTypeNode.SelectSingleNode("BaseType") != null) &&
                                    (dataTypeNode.SelectSingleNode("ArrayInfo/LBound") != null) &&
                                    (dataTypeNode.SelectSingleNode("ArrayInfo/Elements") != null))
                                {
                                    // E.g. BitSize 48, LBound 1 and Elements 3 on a type named T
                                    // give members T1, T2 and T3 of 16 bits at offsets 0, 16 and
                                    // 32. Elements 0 adds the type with no members. The & 0xFF
                                    // keeps subIndex in byte range, so with LBound 255 the second
                                    // element gets 0.
                                    string baseType = dataTypeNode.SelectSingleNode("BaseType").InnerText;
                                    uint LBound = getUintFromStr(dataTypeNode.SelectSingleNode("ArrayInfo/LBound").InnerText);
                                    uint arryLen = getUintFromStr(dataTypeNode.SelectSingleNode("ArrayInfo/Elements").InnerText);
                                    for (int i = 0;i < arryLen;i++)
                                    {
                                        ECAT_ESI_DataType_SubItem subItem = new ECAT_ESI_DataType_SubItem();
                                        subItem.subIndex = Convert.ToByte((LBound + i) & 0xFF);
                                        subItem.name = dataType.name + subItem.subIndex.ToString();
                                        subItem.DType = baseType;
                                        // This is integer division, so remainder bits are dropped;
                                        // e.g. BitSize 50 over 3 elements gives 16-bit members.
                                        subItem.bitLen = dataType.bitLen / arryLen;
                                        subItem.bitOffset = Convert.ToUInt32(subItem.bitLen * i);
                                        dataType.subList.Add(subItem);
                                    }
                                    currDevice.esiDTypeList.Add(dataType);
                                }
                                else //只有一个成员
                                {
                                    // E.g. a type BOOL with BitSize 1 gets one member named BOOL,
                                    // of type BOOL, 1 bit wide at offset 0, so a lookup by that
                                    // name still finds a member to copy.
                                    ECAT_ESI_DataType_SubItem subItem = new ECAT_ESI_DataType_SubItem();
                                    subItem.subIndex = 0;
                                    subItem.name = dataType.name;
                                    subItem.DType = dataType.name;
                                    subItem.bitLen = dataType.bitLen;
                                    subItem.bitOffset = 0;
                                    dataType.subList.Add(subItem);
                                    currDevice.esiDTypeList.Add(dataType);
                                }
                                
                            }
                        }
                        //Get handles on all of the predefined objects
                        XmlNodeList objectNodeList = node.SelectNodes("Profile/Dictionary/Objects/Object");
                        // Each object needs Index, Name, Type and BitSize, and becomes an
                        // ECAT_ESI_OBJ whose sub-items describe its entries.
                        foreach (XmlNode objectNode in objectNodeList)
                        {
                            ECAT_ESI_OBJ obj = new ECAT_ESI_OBJ();
                            obj.subList = new List<ECAT_ESI_OBJ_SubItem>();
                            obj.index = getUshortFromStr(objectNode.SelectSingleNode("Index").InnerXml);
                            obj.name = objectNode.SelectSingleNode("Name").InnerXml;
                            obj.DType = objectNode.SelectSingleNode("Type").InnerXml;
                            obj.bitLen = getUshortFromStr(objectNode.SelectSingleNode("BitSize").InnerXml);
                            if (objectNode.SelectNodes("Info/SubItem").Count != 0)
                            {
                                // Starting from an empty placeholder means an unknown type name
                                // reaches the error branch instead of a null reference.
                                ECAT_ESI_DataType dataType = new ECAT_ESI_DataType();
                                dataType.subList = new List<ECAT_ESI_DataType_SubItem>();
                                foreach (ECAT_ESI_DataType d in currDevice.esiDTypeList)
                                {
                                    if (d.name == obj.DType)
                                    {
                                        dataType = d;
                                        break;
                                    }
                                }

                                // Info/SubItem nodes are paired with the type's members by
                                // position, not by SubIdx; when the object lists more nodes than
                                // the type has members, the last member is reused. E.g. a type
                                // with members 0, 1 and 2 and five Info/SubItem nodes gives
                                // sub-indexes 0, 1, 2, 2, 2. Only the Name comes from the Info
                                // node.
                                if (dataType.subList.Count > 0)
                                {
                                    int indexTick = 0;
                                    foreach (XmlNode subItemNode in objectNode.SelectNodes("Info/SubItem"))
                                    {
                                        if (indexTick >= dataType.subList.Count)
                                        {
                                            indexTick = dataType.subList.Count - 1;
                                        }
                                        ECAT_ESI_OBJ_SubItem objSubItem = new ECAT_ESI_OBJ_SubItem();
                                        objSubItem.name = subItemNode.SelectSingleNode("Name").InnerText;
                                        objSubItem.DType = dataType.subList[indexTick].DType;
                                        objSubItem.bitLen = Convert.ToUInt16(dataType.subList[indexTick].bitLen);
                                        objSubItem.subIndex = dataType.subList[indexTick].subIndex;
                                        indexTick += 1;
                                        obj.subList.Add(objSubItem);
                                    }
                                }
                                else
                                {
                                    // The object is still added, with an empty subList, so init
                                    // commands aimed at it keep the default bit length.
                                    System.Diagnostics.Debug.WriteLine("Error: dataType.subList.Count " + dataType.name);
                                }
                            }
                            else
                            {
                                // An object without Info/SubItem gets one sub-item at sub-index 0
                                // that mirrors the object's own name, type, size and index.
                                ECAT_ESI_OBJ_SubItem objSubItem = new ECAT_ESI_OBJ_SubItem();
                                objSubItem.name = obj.name;
                                objSubItem.DType = obj.DType;
                                objSubItem.bitLen = obj.bitLen;
                                objSubItem.subIndex = 0;
                                objSubItem.index = obj.index;
                                obj.subList.Add(objSubItem);
                            }
                            currDevice.esiObjList.Add(obj);
                        }

                        //Get handles on all of the Initial commands
                        //EtherCatInfo->Mailbox->CoE->InitCmd
                        XmlNodeList initNodeList = node.SelectNodes("Mailbox/CoE/InitCmd");
                        // Init commands are read after the object dictionary is complete, because
                        // their bit length is looked up in it.
                        foreach (XmlNode initNode in initNodeList)
                        {
                            ECAT_ESI_START_SDO sdo = new ECAT_ESI_START_SDO();
                            sdo.status = initNode.SelectSingleNode("Transition").InnerText;
                            sdo.index = getUshortFromStr(initNode.SelectSingleNode("Index").InnerText);
                            sdo.subIndex = getByteFromStr(initNode.SelectSingleNode("SubIndex").InnerText);
                            //Data是按字节顺序的hex，低字节在前；data只存前4个字节
                            string dataStr = initNode.SelectSingleNode("Data").InnerText;
                            // At most four byte pairs are read, last pair first, so the first pair
                            // ends up lowest; e.g. "0A0B0C0D0E" uses 0A, 0B, 0C and 0D and gives
                            // 0x0D0C0B0A. An odd trailing digit is ignored, and an empty Data
                            // leaves 0.
                            for (int b = Math.Min(dataStr.Length / 2, 4) - 1; b >= 0; b--)
                            {
                                sdo.data = (sdo.data << 8) | Convert.ToByte(dataStr.Substring(b * 2, 2), 16);
                            }
                            // Only the first object with a matching index is checked, and if it
                            // has no sub-item with that subIndex the value stays 8. The & 0xFF
                            // keeps the low 8 bits, so a 32-bit entry gives 32 but a 256-bit one
                            // gives 0.
                            sdo.bitLen = 8;
                            //查询Index对应的对象，subIndex对应子项，设置bitLen
                            foreach (ECAT_ESI_OBJ o in currDevice.esiObjList)
                            {
                                if (o.index == sdo.index)
                                {
                                    foreach (ECAT_ESI_OBJ_SubItem subItem in o.subList)
                                    {
                                        if (subItem.subIndex == sdo.subIndex)
                                        {
                                            sdo.bitLen = Convert.ToByte(subItem.bitLen & 0xFF);
                                            break;
                                        }
                                    }
                                    break;
                                }
                            }
                            // Comment is optional, and desc stays null without it.
                            if (initNode.SelectSingleNode("Comment") != null)
                            {
                                sdo.desc = initNode.SelectSingleNode("Comment").InnerText;
                            }
                            currDevice.esiStartList.Add(sdo);
                        }
                        // The device is placed under vendor name → group type → device name,
                        // matching existing nodes by Text; the first vendor node with the same
                        // name is used, and a new group is created under it when no group matches.
                        bool existed = false;

                        foreach (TreeNode t in treeView.Nodes)
                        {
                            if (t.Text == currDevice.vendorName)
                            {
                                existed = true;
                                bool groupExisted = false;
                                foreach (TreeNode g in t.Nodes)
                                {
                                    if (g.Text == currDevice.groupType)
                                    {
                                        groupExisted = true;
                                        TreeNode devNode = new TreeNode(currDevice.deviceName);
                                        // The node's Tag holds the whole parsed device, which is
                                        // the only link the tree keeps back to the data.
                                        devNode.Tag = currDevice;
                                        g.Nodes.Add(devNode);
                                        break;
                                    }

                                }
                                if (!groupExisted)
                                {
                                    TreeNode groupType = new TreeNode(currDevice.groupType);
                                    t.Nodes.Add(groupType);
                                    TreeNode devNode = new TreeNode(currDevice.deviceName);
                                    devNode.Tag = currDevice;
                                    groupType.Nodes.Add(devNode);
                                    // These breaks only leave the vendor loop once the device is
                                    // placed; existed is already true, so no second vendor node is
                                    // made.
                                    break;
                                }
                                break;
                            }
                        }
                        //Add the device name to the list of devices
                        if (!existed)
                        {
                            // A vendor name not yet in the tree gets a new vendor node with one
                            // group holding this device.
                            TreeNode venNode = new TreeNode(currDevice.vendorName);
                            treeView.Nodes.Add(venNode);
                            TreeNode groupType = new TreeNode(currDevice.groupType);
                            venNode.Nodes.Add(groupType);
                            TreeNode devNode = new TreeNode(currDevice.deviceName);
                            devNode.Tag = currDevice;
                            groupType.Nodes.Add(devNode);
                        }
                    }
                }
            }
        }
    }
}
