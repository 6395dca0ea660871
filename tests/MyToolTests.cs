/*
 * Exercises MyTool's conversions: hex text to numbers, MAC and IP text to and from bytes at an
 * offset, Modbus CRC, struct to raw bytes and back, and object serialization with deep cloning.
 * The struct cases use CAN_Record.config_params_t, whose marshalled image is 3764 bytes long. The
 * error case answers a message box through Ui.Answer.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;
using Xunit;

namespace IxsaNor.Tests
{
    public class MyToolTests
    {
        [Fact]
        public void HexIpAndMacConversions()
        {
            // Case-insensitive, with no prefix.
            Assert.Equal(0x1AFu, MyTool.HexStringToUint("1aF"));
            Assert.Equal(0xFFFFFFFFFFul, MyTool.HexStringToUlong("FFFFFFFFFF"));

            byte[] buf = new byte[12];
            // Six MAC bytes go in from offset 1, and reading them back gives upper-case hex.
            MyTool.getMacFromString(buf, 1, "00:1A:2b:3C:4D:FE");
            Assert.Equal("00:1A:2B:3C:4D:FE", MyTool.transMacToString(buf, 1));
            // Four IP bytes at offset 7 fill bytes 7 to 10 of the 12-byte buffer.
            MyTool.getIpFromString(buf, 7, "10.0.0.254");
            Assert.Equal("10.0.0.254", MyTool.transIpToString(buf, 7));

            byte[] before = (byte[])buf.Clone();
            // A MAC with five parts and an IP with three must leave the buffer unchanged.
            MyTool.getMacFromString(buf, 1, "00:1A:2B:3C:4D");
            MyTool.getIpFromString(buf, 7, "10.0.0");
            Assert.Equal(before, buf);

            // Returns the number of bytes written from offset 2, here three.
            Assert.Equal(3, MyTool.hexStringToBytes("0A0bFF", buf, 2));
            Assert.Equal(new byte[] { 0x0A, 0x0B, 0xFF }, new[] { buf[2], buf[3], buf[4] });
        }

        [Fact]
        public void ModbusCrcPutsTheFirstSentByteHigh()
        {
            byte[] frame = { 0x01, 0x03, 0x00, 0x00, 0x00, 0x0A, 0x99 };
            // Only the first 6 bytes are covered, so the trailing 0x99 is ignored. The CRC bytes
            // go on the wire as C5 then CD, and the returned value puts C5, the first byte sent,
            // in its high byte.
            Assert.Equal(0xC5CD, MyTool.modbusCrc(6, frame));
        }

        [Fact]
        public void ConfigStructToBytesAndBack()
        {
            // Starting from 3764 zero bytes gives a struct whose fixed arrays are allocated at
            // their marshalled sizes, so the indexing below works.
            CAN_Record.config_params_t cfg = (CAN_Record.config_params_t)MyTool.byteArrayToStruct(new byte[3764], 0, typeof(CAN_Record.config_params_t));
            Encoding.ASCII.GetBytes("REC-1").CopyTo(cfg.dev.name, 0);
            cfg.record.frameCnt = 0x1234;
            cfg.tim.item[31].id = 0x18FF50E5;
            cfg.check[1].rule[31].data_mask[7] = 0xEE;

            byte[] image = MyTool.structToByteArray(cfg);
            // The last image byte holds check[1].rule[31].data_mask[7], so that field ends the
            // layout.
            Assert.Equal(3764, image.Length);
            Assert.Equal(Marshal.SizeOf(typeof(CAN_Record.config_params_t)), image.Length);
            Assert.Equal(0xEE, image[3763]);

            byte[] framed = new byte[6 + image.Length];
            image.CopyTo(framed, 6);
            // Reads the struct from offset 6 of a larger buffer.
            CAN_Record.config_params_t back = (CAN_Record.config_params_t)MyTool.byteArrayToStruct(framed, 6, typeof(CAN_Record.config_params_t));
            Assert.Equal(cfg.dev.name, back.dev.name);
            Assert.Equal(0x1234, back.record.frameCnt);
            Assert.Equal(0x18FF50E5u, back.tim.item[31].id);
            Assert.Equal(0xEE, back.check[1].rule[31].data_mask[7]);
        }

        [Fact]
        public void ByteArrayTooShortForTheStructSaysSo()
        {
            string shown = null;
            Ui.Answer("MessageBoxForm", box => { shown = box.Text + ": " + Ui.MessageBoxText(box); box.Close(); });
            // From offset 1 only 3763 bytes remain, one short, so the call returns null and shows
            // a box titled "ERROR" with the text "byteArrayToStruct()".
            Assert.Null(MyTool.byteArrayToStruct(new byte[3764], 1, typeof(CAN_Record.config_params_t)));
            Assert.Equal("ERROR: byteArrayToStruct()", shown);
        }

        [Fact]
        public void ObjectBytesAndDeepClone()
        {
            ECAT_ESI_Device device = new ECAT_ESI_Device { deviceName = "Drive", smList = new List<ECAT_ESI_SM> { new ECAT_ESI_SM { name = "MBoxOut", Addr = 0x1000 } } };
            // The serialized bytes are also copied at offset 5 into a padded buffer, so the
            // offset-and-length overload can be read back.
            byte[] bytes = MyTool.ObjectToByteArray(device);
            byte[] padded = new byte[bytes.Length + 10];
            bytes.CopyTo(padded, 5);
            Assert.Equal("Drive", ((ECAT_ESI_Device)MyTool.ByteArrayToObject(bytes)).deviceName);
            Assert.Equal(0x1000, ((ECAT_ESI_Device)MyTool.ByteArrayToObject(padded, 5, bytes.Length)).smList[0].Addr);

            // Editing the clone's list item must leave the source untouched, so the nested objects
            // are copied too.
            ECAT_ESI_Device clone = MyTool.DeepClone(device);
            clone.smList[0].name = "MBoxIn";
            Assert.Equal("MBoxOut", device.smList[0].name);
            Assert.Equal(0x1000, clone.smList[0].Addr);
        }
    }
}
