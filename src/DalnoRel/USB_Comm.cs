/*
 * Talks over USB HID to a board that shows up in either a boot mode or an application mode, and
 * tells the two apart by the device's version number at plug time. Outgoing packets are 64 bytes:
 * frame control in byte 0, command in byte 1, payload in bytes 2 to 61, and a 16-bit checksum of
 * the first 62 bytes in bytes 62 and 63, low byte first. Incoming reports carry their command in
 * byte 1 and their checksum in the same two bytes. Plug, unplug and report events are moved onto
 * the form's UI thread before they touch the mode flags. Boot-mode reports go whole to the
 * Bootloader object, while application-mode reports are dispatched here by command byte to the
 * form or to the settings object.
 */
using System;
using System.Text;
using HidNet;
using System.Windows.Forms;

namespace DalnoRel
{
    /// <summary>
    /// Holds the one Hid watcher for the board, and the two plug flags decide where each incoming
    /// report goes.
    /// </summary>
    class Usb_Comm
    {
        /*/////////////////////////////////////////////
         * USB Out Cmd 
         */
        private const byte USB_OUT_BL_CMD_SYNCE_FC =                 0x01 ;
        private const byte USB_OUT_BL_CMD_GET_VERSION =              0x02 ;
        private const byte USB_OUT_BL_CMD_APP_FORMAT =               0x03 ;
        private const byte USB_OUT_BL_CMD_APP_WRITE =                0x04 ;
        private const byte USB_OUT_BL_CMD_APP_READ =                 0x05 ;
        private const byte USB_OUT_BL_CMD_END_UPDATE =               0x06 ;
        private const byte USB_OUT_BL_CMD_RESET_TO_APP =             0x07 ;
        private const byte USB_OUT_BL_CMD_RESET =                    0x08 ;
                                                                
        /// <summary>
        /// Application-mode command codes carry on from the bootloader codes, so no outgoing code
        /// is shared between the two sets.
        /// </summary>
        private const byte USB_OUT_AP_CMD_SYNCE_FC =                 0x09 ;
        private const byte USB_OUT_AP_CMD_GET_VERSION =              0x0A ;
        private const byte USB_OUT_AP_CMD_RESET_TO_LOADER =          0x0B ;
        private const byte USB_OUT_AP_CMD_RESET =                    0x0C ;
        private const byte USB_OUT_AP_CMD_ACTION =                   0x0D ;
        private const byte USB_OUT_AP_CMD_SEND_STRING =              0x0E ;
        private const byte USB_OUT_AP_CMD_WLAN_SSID =                0x0F ;
        private const byte USB_OUT_AP_CMD_WLAN_PASS =                0x10 ;
        private const byte USB_OUT_AP_CMD_WLAN_HOST =                0x11 ;
        private const byte USB_OUT_AP_CMD_WLAN_PORT =                0x12 ;
        private const byte USB_OUT_AP_CMD_WLAN_SET_MODE =            0x13 ;
        private const byte USB_OUT_AP_CMD_WLAN_SAVE =                0x14 ;
        private const byte USB_OUT_AP_CMD_WLAN_LOAD =                0x15 ;
        private const byte USB_OUT_AP_CMD_WLAN_USE_DEFAULTS =        0x16 ;
        private const byte USB_OUT_AP_CMD_WLAN_PRINT =               0x17 ;
        private const byte USB_OUT_AP_CMD_WERBOSE =                  0x18 ;
        /*/////////////////////////
         * USB In CMD 
        */
        private const byte USB_IN_BL_CMD_VERSION =                   0x01 ;
        private const byte USB_IN_BL_CMD_ACK =                       0x02 ;
        private const byte USB_IN_BL_CMD_NACK =                      0x03 ;
        private const byte USB_IN_BL_CMD_ERROR =                     0x04 ;
        private const byte USB_IN_BL_CMD_APP_DATA =                  0x05 ;
                                                    
        /// <summary>
        /// Application-mode reply codes, matched against byte 1 in hid_Report; the range 0x06 to
        /// 0x13 sits above the bootloader reply codes 0x01 to 0x05.
        /// </summary>
        private const byte USB_IN_AP_CMD_VERSION =                   0x06 ;
        private const byte USB_IN_AP_CMD_ACK =                       0x07 ;
        private const byte USB_IN_AP_CMD_NACK =                      0x08 ;
        private const byte USB_IN_AP_CMD_ERROR =                     0x09 ;
        private const byte USB_IN_AP_CMD_APP_DATA =                  0x0A ;
        private const byte USB_IN_AP_CMD_DEBUG =                     0x0B ;
        private const byte USB_IN_AP_CMD_WLAN_SCAN_RESULT =          0x0C ;
        private const byte USB_IN_AP_CMD_WLAN_OK =                   0x0D ;
        private const byte USB_IN_AP_CMD_WLAN_ERROR =                0x0E ;
        private const byte USB_IN_AP_CMD_WLAN_SSID =                 0x0F ;
        private const byte USB_IN_AP_CMD_WLAN_PASS =                 0x10 ;
        private const byte USB_IN_AP_CMD_WLAN_HOST =                 0x11 ;
        private const byte USB_IN_AP_CMD_WLAN_PORT =                 0x12 ;
        private const byte USB_IN_AP_CMD_WLAN_PRINT_SCAN =           0x13 ;

        private const byte ERROR_BL_NONE =                           0x00 ;
        private const byte ERROR_BL_OUT_OF_SYNCE =                   0x01 ;
        private const byte ERROR_BL_DATA_ALIGNMENT =                 0x02 ;
        private const byte ERROR_BL_ADDRESS_TOO_HIGH =               0x03 ;
        private const byte ERROR_BL_ADDRESS_TOO_LOW =                0x04 ;
        private const byte ERROR_BL_DATA_WRITE =                     0x05 ;
        private const byte ERROR_BL_USB_PACKET =                     0x06 ;
        private const byte ERROR_BL_USB_OVERFLOW =                   0x07 ;
        private const byte ERROR_BL_COMMAND =                        0x08 ;

        /// <summary>
        /// Values found in byte 2 of an application ERROR report; apart from NONE, they do not
        /// overlap the ERROR_BL values.
        /// </summary>
        private const byte ERROR_AP_NONE =                           0x00 ;
        private const byte ERROR_AP_OUT_OF_SYNCE =                   0x09 ;
        private const byte ERROR_AP_USB_PACKET =                     0x0A ;
        private const byte ERROR_AP_USB_OVERFLOW =                   0x0B ;
        private const byte ERROR_AP_COMMAND =                        0x0C ;

        /// <summary>
        /// The form that receives messages and blocking calls; every event handler reposts itself
        /// to this form's UI thread.
        /// </summary>
        public Form1 Visual;
        /// <summary>
        /// Set by Usb_Comm_References; the plug, unplug and report handlers call into both, so they
        /// must be assigned before hid.Init is called.
        /// </summary>
        public Bootloader Boot_Class;
        public Device_Settings Settings_Class;

        /// <summary>
        /// Device watcher whose filters are filled in Usb_Comm_References; USB_Put_Command writes
        /// to every device in its Devices collection.
        /// </summary>
        private Hid hid = new Hid();
        /// <summary>
        /// Set together with Block_Interface when a command expects an ACK; the next application
        /// ACK clears it and unblocks the form.
        /// </summary>
        private bool wait_for_ack = false;
        /// <summary>
        /// At most one of these two flags is true; both start false and are cleared on unplug, and
        /// a report is acted on only when one of them is set.
        /// </summary>
        private bool hid_is_plugged_in_boot_mode = false;
        private bool hid_is_plugged_in_app_mode = false;

        public Usb_Comm(Form1 forma)

        {
            Visual = forma;
        }

        /// <summary>
        /// Must be called once after the constructor: it stores the two collaborators first, then
        /// sets the single vendor and product filter and subscribes the handlers before calling
        /// hid.Init.
        /// </summary>
        public void  Usb_Comm_References(Device_Settings dev_settings, Bootloader loader)
        
	    {
            Boot_Class = loader;
            Settings_Class = dev_settings;

            hid.VendorFilter = new int[] { 0x483 };
            hid.ProductFilter = new int[] { 0xA197 };
            hid.Unplug +=new EventHandler(hid_Unplug);
            hid.Report += new ReportEventHandler(hid_Report);
            hid.Plug += new EventHandler(hid_Plug);
            hid.Init();
	    }

        private void hid_Unplug(Object sender, EventArgs e)
        {
            // HID events can arrive on another thread, so the handler reposts itself to the form's
            // thread with the same arguments and returns; the body below then runs only on the UI
            // thread.
            if (Visual.InvokeRequired)
            {
                Visual.BeginInvoke(new EventHandler(hid_Unplug), sender, e);

                return;
            }

            try
            {
                // Both modes are cleared first, so any report handled after this point is dropped
                // by hid_Report.
                hid_is_plugged_in_app_mode = false;
                hid_is_plugged_in_boot_mode = false;

                Visual.Print_Message("UNPLUG\n", System.Drawing.Color.Red);
                Visual.USB_Unplug();
                Boot_Class.Boot_Unplug();
            }
            catch
            {
                Visual.Print_Message("Catched Unplug Exeption!\n", System.Drawing.Color.Red);
            }
        }

        private void hid_Plug(Object sender, EventArgs e)
        {
            if (Visual.InvokeRequired)
            {
                Visual.BeginInvoke(new EventHandler(hid_Plug), sender, e);

                return;
            }
            try
            {
                // A sender that is not a Device makes dev null, and the resulting exception is
                // caught below and printed.
                Device dev = sender as Device;
                if (dev.CanRead && dev.CanWrite)
                {
                    // Only the first entry of each filter is compared, which matches the single
                    // values set in Usb_Comm_References.
                    if (dev.VendorID == hid.VendorFilter[0] && dev.ProductID == hid.ProductFilter[0])
                    {
                        // The device version number selects the mode: 0x0001 is treated as boot
                        // mode and 0x0100 as application mode, and any other value leaves both
                        // flags as they were.
                        if (dev.VersionNumber == 0x0001)
                        {
                            Boot_Class.Boot_Plug();
                            Visual.Print_Message("PLUG BOOT\n", System.Drawing.Color.Red);
                            hid_is_plugged_in_boot_mode = true;
                            hid_is_plugged_in_app_mode = false;
                        }
                        else if (dev.VersionNumber == 0x0100)
                        {
                            Visual.Print_Message("PLUG\n", System.Drawing.Color.Red);
                            // In application mode a version request is sent at once; its reply is
                            // what calls USB_Plug on the form and switches WLAN mode on.
                            USB_Put_Command(USB_OUT_AP_CMD_GET_VERSION, null, 0, 0);
                            hid_is_plugged_in_boot_mode = false;
                            hid_is_plugged_in_app_mode = true;
                        }
                    }

                    // Reading starts for every readable and writable device that reaches here,
                    // whether or not one of the mode branches above matched.
                    dev.AsyncReadReports();
                }


            }
            catch
            {
                Visual.Print_Message("Catched Plug Exeption!\n", System.Drawing.Color.Red);
            }
        }

        private void hid_Report(Object sender, ReportEventArgs e)
        {
            if (Visual.InvokeRequired)
            {
                Visual.BeginInvoke(new ReportEventHandler(hid_Report), sender, e);

                return;
            }

            // The checksum is recomputed over bytes 0 to 61 and compared with bytes 62 and 63,
            // high byte in 63, which is the same layout USB_Put_Command writes.
            ushort calculated_crc = crc_calculator(e.Data, 62);
            ushort rx_data_crc = (ushort)((e.Data[63] << 8) | (e.Data[62]));

            if ( calculated_crc != rx_data_crc)
            {
                Visual.Print_Message("ERROR: CRC Fail\n", System.Drawing.Color.Red);
            }

            // In boot mode the whole report is passed to Bootloader and nothing below runs; an
            // exception there is caught and printed.
            if (hid_is_plugged_in_boot_mode)
            {
                try
                {
                    Boot_Class.Boot_Report(e.Data);
                }
                catch
                {
                    Visual.Print_Message("Hid Report Exception\n", System.Drawing.Color.Red);
                }

                return;
            }

            // Reports that arrive while neither mode is set are dropped here.
            if (!hid_is_plugged_in_app_mode)
                return;

            try
            {
                // Byte 1 holds the command, and the payload fields start at byte 2.
                byte cmd_id = e.Data[1];

                switch (cmd_id)
                {
                    case USB_IN_AP_CMD_VERSION:
                        // Byte 2 names the mode, byte 3 the hardware version, and bytes 4 and 5
                        // the software major and minor, so bytes 4=2 and 5=1 display as V2.1.
                        if (e.Data[2] == 0x00)
                        {
                            Visual.Print_Message("Device: SYNORO In BOOT Mode\n", System.Drawing.Color.Red);
                        }
                        else if (e.Data[2] == 0xff)
                        {
                            Visual.Print_Message("Device: SYNORO In APP Mode\n", System.Drawing.Color.Blue);
                            Visual.USB_Plug();
                            Visual.Print_Message("Hardware Version: V"+string.Format("{0}", e.Data[3])+"\n", System.Drawing.Color.Blue);
                            Visual.Print_Message("Software Version: V" + string.Format("{0}", e.Data[4]) + "." + string.Format("{0}", e.Data[5]) + "\n", System.Drawing.Color.Blue);
                            Visual.lb_fw_version.Text = "Current Firmware Version: V" + string.Format("{0}", e.Data[4]) + "." + string.Format("{0}", e.Data[5]);
                        }
                        else
                        {
                            Visual.Print_Message("Device: SYNORO In UNKNOWN Mode\n", System.Drawing.Color.Red);
                        }

                        // WLAN mode is switched on after every version reply, whatever mode byte
                        // it carried.
                        Send_Wlan_Set_Mode(true);

                        break;
                    case USB_IN_AP_CMD_ACK:
                        // An ACK that arrives while nothing is waiting is ignored, so it cannot
                        // unblock the interface a second time.
                        if (wait_for_ack == true)
                        {
                            Visual.Unblock_Interface();
                            wait_for_ack = false;
                        }
                        break;
                    case USB_IN_AP_CMD_NACK:
                        Visual.Print_Message("USB In Cmd Nack\n", System.Drawing.Color.Red);
                        break;
                    case USB_IN_AP_CMD_ERROR:
                        Visual.Print_Message("USB In Cmd Error\n", System.Drawing.Color.Red);
                        if (e.Data[2] == ERROR_AP_NONE)
                        {
                            Visual.Print_Message("ERROR CODE: None\n", System.Drawing.Color.Red);
                        }
                        else if (e.Data[2] == ERROR_AP_OUT_OF_SYNCE)
                        {
                            Visual.Print_Message("ERROR CODE: Out Of Synce\n", System.Drawing.Color.Red);
                        }
                        else if (e.Data[2] == ERROR_AP_USB_PACKET)
                        {
                            Visual.Print_Message("ERROR CODE: Usb Packet\n", System.Drawing.Color.Red);
                        }
                        else if (e.Data[2] == ERROR_AP_USB_OVERFLOW)
                        {
                            Visual.Print_Message("ERROR CODE: Usb Overflow\n", System.Drawing.Color.Red);
                        }
                        else if (e.Data[2] == ERROR_AP_COMMAND)
                        {
                            Visual.Print_Message("ERROR CODE: Command\n", System.Drawing.Color.Red);
                        }
                        else
                        {
                            Visual.Print_Message("ERROR CODE: UNKNOWN\n", System.Drawing.Color.Red);
                        }
                        break;
                    case USB_IN_AP_CMD_APP_DATA:
                        Visual.Print_Message("USB In Cmd App Data\n", System.Drawing.Color.Black);
                        break;
                    case USB_IN_AP_CMD_DEBUG:
                        {
                            // Byte 2 gives the text length and the text starts at byte 3. The
                            // 64-byte scratch buffer is zero-filled, so decoding all of it leaves
                            // trailing NULs, which TrimEnd removes together with any trailing
                            // 0x01, CR or LF; a length of 4 holding O, K, CR, LF prints OK.
                            byte data_lenght = e.Data[2];
                            Byte[] temp_buffer = new Byte[64];
                            Array.Copy(e.Data, 3, temp_buffer, 0, data_lenght);
                            ASCIIEncoding encoding = new ASCIIEncoding();
                            string debug_str = encoding.GetString(temp_buffer);
                            debug_str = debug_str.TrimEnd(new char[] { '\x01', '\0', (char)0x0D, (char)0x0A, } );
                            Visual.Print_Message(debug_str, System.Drawing.Color.Black);
                            break;
                        }
                    case USB_IN_AP_CMD_WLAN_OK:
                        // WLAN OK and WLAN ERROR both end a settings transfer, passing true or
                        // false to Settings_Xfer_Callback.
                        Settings_Class.Settings_Xfer_Callback(true); 
                        break;
                    case USB_IN_AP_CMD_WLAN_ERROR:
                        Settings_Class.Settings_Xfer_Callback(false); 
                        break;
                    case USB_IN_AP_CMD_WLAN_SSID:
                        // Each WLAN field reply hands the whole 64-byte report, command byte
                        // included, to the matching Device_Settings callback.
                        Settings_Class.Wlan_Settings_Get_SSID_Callback( e.Data);
                        break;
                    case USB_IN_AP_CMD_WLAN_PASS:
                        Settings_Class.Wlan_Settings_Get_PASS_Callback(e.Data);
                        break;
                    case USB_IN_AP_CMD_WLAN_HOST:
                        Settings_Class.Wlan_Settings_Get_Hostname_Callback(e.Data);
                        break;
                    case USB_IN_AP_CMD_WLAN_PORT:
                        Settings_Class.Wlan_Settings_Get_Port_Callback(e.Data);
                        break;
                    case USB_IN_AP_CMD_WLAN_PRINT_SCAN:
                        Visual.Wlan_Print_Scan_Result(e.Data);
                        break;
                    default:
                        Visual.Print_Message("USB In Cmd UNKNOWN\n", System.Drawing.Color.Red);
                        break;
                }
            }
            catch
            {
                Visual.Print_Message("Hid Report Exception\n", System.Drawing.Color.Red);
            }
        }

        /// <summary>
        /// Bit-serial 16-bit checksum: each of the first length bytes is shifted in most
        /// significant bit first, and whenever a set bit falls out of bit 15 the register is XORed
        /// with 0x3D65. Sixteen zero bits are then shifted through so the last data bits pass the
        /// full register, and the result is inverted. An all-zero input keeps the register at 0
        /// throughout and yields 0xFFFF.
        /// </summary>
        private ushort crc_calculator(Byte[] pck_data, ushort length)
        {
            ushort crc = 0;

            byte mask;
            ushort crcCarry;
            for (ushort i = 0; i < length; i++)
            {
                mask = 0x80;
                do
                {
                    /* find next MSB of crcGen */
                    crcCarry = (ushort)(crc & 0x8000);

                    /* shift CRC one bit */
                    crc <<= 1;

                    /* check if data MSB is set */
                    if ((pck_data[i] & mask) != 0)
                    {
                        crc |= 1;
                    }

                    /* if shifted crc_gen MSB is set then
                    feedback mask into CRC */
                    if (crcCarry != 0)
                    {
                        crc ^= 0x3D65;
                    }

                    /* next bit */
                    mask >>= 1;
                }
                while (mask > 0);
            }

            for (ushort i = 0; i < 16; i++)
            {
                crcCarry = (ushort)(crc & 0x8000);

                /* shift CRC one bit */
                crc <<= 1;

                /* if shifted crc_gen MSB is set then
                feedback mask into CRC */
                if (crcCarry != 0)
                {
                    crc ^= 0x3D65;
                }
            }

            crc ^= 0xFFFF;

	        return crc;
        }

        public void USB_Put_Command(byte cmd, Byte[] data ,byte data_len, byte fc)
        {
            // A fresh 64-byte buffer is used each time, so unused payload bytes are sent as 0 and
            // count as 0 in the checksum.
            Byte[] tx_packet = new Byte [64];

            /* Checking for data buffer overflow.*/
            if (data_len > (62 - 2))
            {
                // Payloads over 60 bytes, the room between the command byte and the checksum, are
                // refused with a message and nothing is sent.
                Visual.Print_Message("Exeption Too Long USB Packet!\n", System.Drawing.Color.Red);
                return;
            }

            tx_packet[0] = fc;										/* Frame Control Wait For ACK/NAK  */
            tx_packet[1] = cmd;										/* Command Identifier 	(see constants in declaration section) */

            // data may be null when data_len is 0, because the copy is then skipped.
            if(data_len > 0)
                Array.Copy(data, 0, tx_packet, 2, data_len);


            // The checksum covers frame control, command and the whole payload area, including the
            // unused zero bytes.
            ushort crc = crc_calculator(tx_packet, 62);

            // Low byte first: a checksum of 0x1234 is sent as 0x34 in byte 62 and 0x12 in byte 63.
            tx_packet[62] = (Byte)(crc >> 0);  // 64 byte in usb packet nad last 2 is crc
            tx_packet[63] = (Byte)(crc >> 8);

            try
            {
                // The same packet is written to each device the watcher holds; a failure on any
                // device ends the loop and is reported by the catch.
                foreach (Device dev in hid.Devices.Values)
                    dev.WriteReport(tx_packet, 5000);
            }

            catch
            {
                Visual.Print_Message("Catched Exeption!\n", System.Drawing.Color.Red);
            }
        }

        public void Reset_MCU(Boolean boot_mode)
        {
            // true asks the application to restart into the bootloader and false asks for a plain
            // reset; neither one waits for an ACK.
            if (boot_mode == true)
            {
                USB_Put_Command(USB_OUT_AP_CMD_RESET_TO_LOADER, null, 0, 0);
            }
            else
            {
                USB_Put_Command(USB_OUT_AP_CMD_RESET, null, 0, 0);
            }
        }

        public void Trigger_Action()
        {
            // Blocks the form and marks an ACK as awaited before sending, so the ACK handling in
            // hid_Report can undo both.
            Visual.Block_Interface();
            wait_for_ack = true;
            USB_Put_Command(USB_OUT_AP_CMD_ACTION, null, 0, 0);
        }

        public void Send_String_Command(string str)
        {
            Visual.Block_Interface();
            wait_for_ack = true;

            ASCIIEncoding encoding = new ASCIIEncoding();

            // The length sent is the number of characters. With ASCIIEncoding each character
            // becomes one byte, and a non-ASCII character becomes '?'. More than 60 characters is
            // refused, and the interface then stays blocked until the board's next version reply
            // unblocks it through USB_Plug.
            USB_Put_Command(USB_OUT_AP_CMD_SEND_STRING, encoding.GetBytes(str), (byte)str.Length, 0);
        }

        /// <summary>
        /// The payload is a type byte, a length byte, then ssid_len bytes of the UTF-8 encoding of
        /// ssid; an empty value still sends the two header bytes. ssid_len counts bytes, not
        /// characters, so the name café takes 5.
        /// </summary>
        public void Send_Wlan_SSID(byte conn_type, string ssid, byte ssid_len)
        {
            Byte[] data = new Byte[60];
            data[0] = conn_type;

            data[1] = ssid_len;

            if (ssid_len != 0)
            {
                Array.Copy(System.Text.Encoding.UTF8.GetBytes(ssid), 0, data, 2, ssid_len);
                USB_Put_Command(USB_OUT_AP_CMD_WLAN_SSID, data, (byte)(2 + ssid_len), 0);
            }
            else
            {
                USB_Put_Command(USB_OUT_AP_CMD_WLAN_SSID, data, 2, 0);
            }
        }

        /// <summary>
        /// Same layout as Send_Wlan_SSID: the type, the length, then the first pass_len UTF-8 bytes
        /// of pass.
        /// </summary>
        public void Send_Wlan_Pass(byte pass_type, string pass, byte pass_len)
        {
            Byte[] data = new Byte[60];
            data[0] = pass_type;

            data[1] = pass_len;

            if (pass_len != 0)
            {
                Array.Copy(System.Text.Encoding.UTF8.GetBytes(pass), 0, data, 2, pass_len);

                USB_Put_Command(USB_OUT_AP_CMD_WLAN_PASS, data, (byte)(2 + pass_len), 0);
            }
            else
            {
                USB_Put_Command(USB_OUT_AP_CMD_WLAN_PASS, data, 2, 0);
            }
        }

        /// <summary>
        /// The host is passed as raw bytes rather than as a string, behind the same type and length
        /// header.
        /// </summary>
        public void Send_Wlan_Host(byte host_type, Byte[] host, byte host_len)
        {
            Byte[] data = new Byte[60];
            data[0] = host_type;

            data[1] = host_len;

            Array.Copy(host, 0, data, 2, host_len);

            USB_Put_Command(USB_OUT_AP_CMD_WLAN_HOST, data, (byte)(2 + host_len), 0);
        }

        /// <summary>
        /// The port goes most significant byte first: 8080 (0x1F90) is sent as 0x1F, 0x90.
        /// </summary>
        public void Send_Wlan_Port(ushort port)
        {
            Byte[] data = new Byte[2];

            data[0] = (byte)(port >> 8);
            data[1] = (byte)(port);

            USB_Put_Command(USB_OUT_AP_CMD_WLAN_PORT, data, 2, 0);
        }

        /// <summary>
        /// BitConverter turns a bool into one byte, 1 for true and 0 for false, and that single
        /// byte is the payload.
        /// </summary>
        public void Send_Wlan_Set_Mode(Boolean turn_on)
        {
            Byte[] data = BitConverter.GetBytes(turn_on);
            USB_Put_Command(USB_OUT_AP_CMD_WLAN_SET_MODE, data, 1, 0);
        }

        /// <summary>
        /// The save, load, defaults and print requests carry no payload, only the command byte.
        /// </summary>
        public void Send_Wlan_Save()
        {
            USB_Put_Command(USB_OUT_AP_CMD_WLAN_SAVE, null, 0, 0);
        }

        public void Send_Wlan_Load()
        {
            USB_Put_Command(USB_OUT_AP_CMD_WLAN_LOAD, null, 0, 0);
        }

        public void Send_Wlan_Use_Defaults()
        {
            USB_Put_Command(USB_OUT_AP_CMD_WLAN_USE_DEFAULTS, null, 0, 0);
        }

        public void Send_Wlan_Print()
        {
            USB_Put_Command(USB_OUT_AP_CMD_WLAN_PRINT, null, 0, 0);
        }
    }
}
