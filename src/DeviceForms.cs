// Placeholders: the device forms named by MainForm's selector belong to other parts of the program; here each is an empty Form.
namespace IxsaNor
{
    /// <summary>
    /// Each class below adds no members to System.Windows.Forms.Form, so an instance behaves
    /// exactly like a new Form: an empty caption, the default size and no controls. Code that only
    /// constructs and shows one of these names therefore compiles and runs unchanged.
    /// </summary>
    public class Can_Can__Can_232__Lora : System.Windows.Forms.Form { }
    public class FwUpdateTool : System.Windows.Forms.Form { }
    public class TCP232_110 : System.Windows.Forms.Form { }
    public class CANET_210 : System.Windows.Forms.Form { }
    public class CANET_410 : System.Windows.Forms.Form { }
    public class ADIO_I_485 : System.Windows.Forms.Form { }
    public class ADIO_I_TCP : System.Windows.Forms.Form { }
    public class ADIO_I_EIP : System.Windows.Forms.Form { }
    public class CANFD_Circle : System.Windows.Forms.Form { }
    public class CANFD_Hub : System.Windows.Forms.Form { }
    public class CANFD_NET_210 : System.Windows.Forms.Form { }
    public class CAN_Bridge : System.Windows.Forms.Form { }
    public class PN_CAN_T : System.Windows.Forms.Form { }
    public class PN_CANOPEN : System.Windows.Forms.Form { }
    public class TCP_CANOPEN : System.Windows.Forms.Form { }
    public class PN_PROFIBUS_M_ : System.Windows.Forms.Form { }
    public class TCP_PROFIBUS_M_ : System.Windows.Forms.Form { }
    public class PN_ECAT_MODBUS_4 : System.Windows.Forms.Form { }
}
