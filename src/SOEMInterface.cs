/*
 * Declares the shapes used to pass device and network settings to native code: a PDO direction
 * enum, a per-device record and an IP settings record with address, mask and gateway. Each
 * MarshalAs ByValArray makes the marshaller copy that array inline at a fixed length, so arrays
 * must be allocated at exactly those sizes before marshalling, or it throws.
 */
using System;
using System.Runtime.InteropServices;

namespace IxsaNor
{
    #region 枚举（Enum）
    /// <summary>
    /// The numbers are set explicitly, so the values crossing the native boundary stay fixed even
    /// if members are reordered.
    /// </summary>
    [Serializable]
    public enum ECAT_PDO_TYPE
    {
        RPDO = 0,
        TPDO = 1
    };
    #endregion

    #region 结构体（Struct）
    /// <summary>
    /// Field order and types make up the native layout, since structs default to sequential layout;
    /// inserting or reordering fields shifts every later offset.
    /// </summary>
    [Serializable]
    public struct ECAT_SOEM_Device
    {
        // 厂商ID
        public uint man;
        //产品ID
        public uint id;
        // 名称
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 41)]//长度41字节，字符类型
        public byte[] name;
        // 数据类型
        public byte Dtype;
        //输入开关个数
        public UInt16 Ibits;
        // 输出开关个数
        public UInt16 Obits;
        // SM2地址-----输出SM地址
        public UInt16 SM2a;
        // SM2寄存器-----输出SM寄存器
        public uint SM2f;
        //用户预留-----SM长度-----[0]是字节长度，[1]是沟道个数
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public byte[] nc1;
        //SM3地址-----输入SM地址
        public UInt16 SM3a;                  
        //SM3寄存器-----输入SM寄存器
        public uint SM3f;
        //FM0状态-----//映射状态
        public byte FM0ac;
        //FM1状态-----//映射状态
        public byte FM1ac;
        //0 DC失能-----//DC状态
        public byte dc;
        //用户预留
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 1)]
        public byte[] nc2;                        
        //下载参数的个数
        public UInt16 startNum;
        //输入映射长度-----以bit为单位-----[15:8]Entry索引，[7:0]bit长度
        public ushort inMapNum;
        //输出映射长度-----以bit为单位-----[15:8]Entry索引，[7:0]bit长度
        public ushort outMapNum;
        //用户预留-----用于4字对齐
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public byte[] nc3;   
    }

    /// <summary>
    /// TCP-IP参数，关联用于写和读
    /// </summary>
    public struct Tcp_t
    {
        //IP地址-----定义设备的IP地址
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public byte[] tcp_addr;

        //子网的掩码-----定义一个包含网络地址的一部分-----区分一部分用于网络寻址，一部分用于节点寻址的边界
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public byte[] tcp_mask;

        //默认使用网关
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public byte[] tcp_gate;
    }
    #endregion
}
