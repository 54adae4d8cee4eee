/*
 * Drives a device's USB bootloader from the host: it reads the device's versions, erases and
 * rewrites the application flash, and resets the device. Boot_Set_References must be called before
 * any plug, unplug or report, because commands go out through the Usb_Comm object and firmware
 * data comes from the HexDecode object. Boot_Plug asks for the version, and every incoming report
 * then passes through Boot_Report. During an update, each ACK pulls the next packet from the
 * decoder and writes it, so programming runs as a chain of command and acknowledgement. The form
 * is updated along the way, and a failure ends the update through Boot_Reset_Process.
 */
using System;

namespace DalnoRel
{
    class Bootloader
    {
        /// <summary>
        /// Command codes sent to the device as the first argument of USB_Put_Command.
        /// </summary>
        const byte USB_OUT_BL_CMD_SYNCE_FC = 0x01;
        const byte USB_OUT_BL_CMD_GET_VERSION = 0x02;
        const byte USB_OUT_BL_CMD_APP_FORMAT = 0x03;
        const byte USB_OUT_BL_CMD_APP_WRITE = 0x04;
        const byte USB_OUT_BL_CMD_APP_READ = 0x05;
        const byte USB_OUT_BL_CMD_END_UPDATE = 0x06;
        const byte USB_OUT_BL_CMD_RESET_TO_APP = 0x07;
        const byte USB_OUT_BL_CMD_RESET = 0x08;

        /// <summary>
        /// Codes read from the second byte of each incoming report.
        /// </summary>
        const byte USB_IN_BL_CMD_VERSION = 0x01;
        const byte USB_IN_BL_CMD_ACK = 0x02;
        const byte USB_IN_BL_CMD_NACK = 0x03;
        const byte USB_IN_BL_CMD_ERROR = 0x04;
        const byte USB_IN_BL_CMD_APP_DATA = 0x05;

        /// <summary>
        /// Error codes carried in the third byte of ERROR and VERSION reports; a VERSION report is
        /// shown only when it carries ERROR_BL_NONE.
        /// </summary>
        const byte ERROR_BL_NONE = 0;
        const byte ERROR_BL_OUT_OF_SYNCE = 1;
        const byte ERROR_BL_DATA_ALIGNMENT = 2;
        const byte ERROR_BL_ADDRESS_TOO_HIGH = 3;
        const byte ERROR_BL_ADDRESS_TOO_LOW = 4;
        const byte ERROR_BL_DATA_WRITE = 5;
        const byte ERROR_BL_USB_PACKET = 6;
        const byte ERROR_BL_USB_OVERFLOW = 7;
        const byte ERROR_BL_COMMAND = 8;

        public Form1 Visual;

        public HexDecode Hex_Data;
        public Usb_Comm USB_Command_Class;

        /// <summary>
        /// One counter is shared by both directions: each sent command and each received report
        /// advances it by one, wrapping from 255 to 0, so host and device must number frames
        /// alternately. For example, after Boot_Plug the version request goes out as frame 1 and
        /// its reply must carry 2.
        /// </summary>
        byte current_frame_counter;

        /// <summary>
        /// Set from Boot_Start_Update_Process until the last packet is written or the process is
        /// reset; ACKs drive programming only while it is true.
        /// </summary>
        bool update_process_active;
        /// <summary>
        /// Set when a format command has been sent, so that the next ACK is taken as the end of the
        /// erase.
        /// </summary>
        bool erase_active;

        /// <summary>
        /// Boot_Report ignores every report while this is false.
        /// </summary>
        bool hid_is_plugged_in_boot_mode;

        /// <summary>
        /// Kept so the device label can be rebuilt after programming without asking the device
        /// again.
        /// </summary>
        string hw_version, bl_version, app_status;

        public Bootloader(Form1 forma) 
        {
            this.Visual = forma;
        } /* end constructor */

        /// <summary>
        /// Boot_Plug, Boot_Unplug and Boot_Report all use these references, so this call must come
        /// first.
        /// </summary>
        public void Boot_Set_References(Usb_Comm usb_hid ,HexDecode decoder) {
            this.Hex_Data = decoder;
            this.USB_Command_Class = usb_hid;
        } /* end method */

        /// <summary>
        /// Starting the counter at zero makes the version request frame 1 and its reply frame 2.
        /// </summary>
        public void Boot_Plug() {
            this.current_frame_counter = 0;
            this.hid_is_plugged_in_boot_mode = true;
            /* Once plugged send version command */
            this.Boot_Put_Command(USB_OUT_BL_CMD_GET_VERSION, null, 0);
        } /* end method */

        /// <summary>
        /// Clears every flag so a later plug starts a fresh exchange, and drops any partly read
        /// firmware held by the decoder.
        /// </summary>
        public void Boot_Unplug() {
            this.current_frame_counter = 0;
            this.hid_is_plugged_in_boot_mode = false;
            this.Visual.USB_Bootloader_Unplug();
            this.update_process_active = false;
            this.erase_active = false;
            this.Hex_Data.Hex_Reset();
        } /* end method */

        /// <summary>
        /// Report layout as read here: byte 0 is the frame counter, byte 1 the command, and
        /// command-specific bytes start at index 2.
        /// </summary>
        public void Boot_Report(byte[] data) {
            if (!this.hid_is_plugged_in_boot_mode) {
                return;
            }

            this.current_frame_counter++;

            // On a mismatch the counter restarts at zero, so the SYNCE command goes out as frame 1
            // with the received counter byte as its one-byte payload; the report is still handled
            // by the switch below.
            if (data[0] != this.current_frame_counter) {
                this.current_frame_counter = 0;
                /* Try to send SYNCE command */
                /* Send the unsynceed counter */
                this.Boot_Put_Command(USB_OUT_BL_CMD_SYNCE_FC, data, 1);
                Console.WriteLine("ERROR: Out Of Synce");
                this.Boot_Reset_Process();
            }

            /* read the rest of report */
            switch (data[1]) {
                case USB_IN_BL_CMD_VERSION:
                    if (data[2] == ERROR_BL_NONE) {
                        Visual.USB_Bootloader_Plug();

                        if (data[3] == 1) {
                            hw_version = "Hardware Version: V1.0" + "\n";
                        }
                        else if (data[3] == 2) {
                            hw_version = "Hardware Version: V2.0" + "\n";
                        }
                        else {
                            hw_version = "Hardware Version: Unknown" + "\n";
                        }

                        if (data[4] == 1) {
                            bl_version = "Booltloader Version: V1.0" + "\n";
                        }
                        else {
                            bl_version = "Booltloader Version: Unknown" + "\n";
                        }

                        // Bytes 5 to 8 form a little-endian 32-bit status: bytes FF FF 00 00 give
                        // 65535 and the ERROR text, all FF gives NONE, and all zero gives READY.
                        uint status = (uint)(data[8] << 24) + (uint)(data[7] << 16) + (uint)(data[6] << 8) + data[5];

                        if (status == UInt32.MaxValue) {
                            app_status = "Application Status: NONE" + "\n";
                        }
                        else if (status == 65535) {
                            app_status = "Application Status: ERROR" + "\n";
                        }
                        else if (status == 0) {
                            app_status = "Application Status: READY" + "\n";
                        }
                        else {
                            app_status = "Application Status: Unknown" + "\n";
                        }
                        Visual.lb_device.Text = "Device: Connected" + "\n" + hw_version + bl_version + app_status;
                    }

                    break;
                /* Comand ACK */
                case USB_IN_BL_CMD_ACK:
                    // The first ACK after a format marks the erase as finished.
                    if (erase_active) {
                        Visual.lb_firmware.Text = "Firmware Load Status: Programming...";
                        erase_active = false;
                    }

                    /* Update In Progress */
                    if (update_process_active) {
                        /* Get 60 bytes of frame information and put as a 52 bytes length */
                        byte length = 52;
                        byte[] data_packet;
                        // The decoder's return value decides the next step: 0 aborts, 0xFF means
                        // every packet has been read, and any other value is the byte count of
                        // data_packet to write.
                        byte return_length = Hex_Data.Get_Data_Pack(out data_packet, length);

                        if (return_length == 0) {
                            Visual.Print_Message("Virtual Read Error", System.Drawing.Color.Black);
                            this.Boot_Reset_Process();
                        }
                        /* Virtual read is complete, activate the end update process */
                        else if (return_length == 0xFF) {
                            update_process_active = false;
                            // Ends the update on the device and re-enables the form controls; the
                            // status line is rebuilt from the stored versions, with the
                            // application marked READY.
                            Boot_Put_Command(USB_OUT_BL_CMD_END_UPDATE, null, 0);
                            Visual.bt_open.Enabled = true;
                            Visual.bt_program.Enabled = true;
                            Visual.bt_reset.Enabled = true;
                            Visual.pb_loadprogress.Value = 0;
                            Visual.lb_firmware.Text = "Firmware Load Status: Programmed successfuly";
                            app_status = "Application Status: READY" + "\n";
                            Visual.lb_device.Text = "Device: Connected" + "\n" + hw_version + bl_version + app_status;
                        }
                        /* Normal programing process send data to device */
                        else {
                            // The device answers each write with an ACK that comes back to this
                            // case and fetches the next packet.
                            Boot_Put_Command(USB_OUT_BL_CMD_APP_WRITE, data_packet, return_length);
                        }
                    }
                    break;
                /* Command NACK */
                case USB_IN_BL_CMD_NACK:
                    // A NACK, an error report or an unknown command each abort a running update
                    // through Boot_Reset_Process.
                    Visual.Print_Message("USB In Cmd Nack" + "\n", System.Drawing.Color.Black);
                    this.Boot_Reset_Process();
                    break;
                /* Command Error */
                case USB_IN_BL_CMD_ERROR:
                    // Byte 2 holds the error code, and each known code prints its own message.
                    Console.WriteLine("USB In Cmd Error");
                    if (data[2] == ERROR_BL_NONE) {
                        Visual.Print_Message("ERROR CODE: None", System.Drawing.Color.Black);
                    }
                    else if (data[2] == ERROR_BL_OUT_OF_SYNCE) {
                        Visual.Print_Message("ERROR CODE: Out Of Synce", System.Drawing.Color.Black);
                    }
                    else if (data[2] == ERROR_BL_DATA_ALIGNMENT) {
                        Visual.Print_Message("ERROR CODE: Data Alignment", System.Drawing.Color.Black);
                    }
                    else if (data[2] == ERROR_BL_ADDRESS_TOO_HIGH) {
                        Visual.Print_Message("ERROR CODE: Address Overflow", System.Drawing.Color.Black);
                    }
                    else if (data[2] == ERROR_BL_ADDRESS_TOO_LOW) {
                        Visual.Print_Message("ERROR CODE: Address Underflow", System.Drawing.Color.Black);
                    }
                    else if (data[2] == ERROR_BL_DATA_WRITE) {
                        Visual.Print_Message("ERROR CODE: Data Write", System.Drawing.Color.Black);
                    }
                    else if (data[2] == ERROR_BL_USB_PACKET) {
                        Visual.Print_Message("ERROR CODE: Usb Packet", System.Drawing.Color.Black);
                    }
                    else if (data[2] == ERROR_BL_USB_OVERFLOW) {
                        Visual.Print_Message("ERROR CODE: Usb Overflow", System.Drawing.Color.Black);
                    }
                    else if (data[2] == ERROR_BL_COMMAND) {
                        Visual.Print_Message("ERROR CODE: Command", System.Drawing.Color.Black);
                    }
                    else {
                        Visual.Print_Message("ERROR CODE: UNKNOWN", System.Drawing.Color.Black);
                    }
                    this.Boot_Reset_Process();
                    break;
                // Application data reports are accepted and take no action.
                case USB_IN_BL_CMD_APP_DATA:
                    break;
                /* Couldnt recognize command */
                default:
                    Visual.Print_Message("USB In Cmd UNKNOWN", System.Drawing.Color.Black);
                    this.Boot_Reset_Process();
                    break;
            } /* end switch */

        } /* end method */

        /// <summary>
        /// Advances the shared counter before sending, so every command carries the next frame
        /// number.
        /// </summary>
        private void Boot_Put_Command(byte cmd,byte [] data,byte data_len) {
            this.current_frame_counter++;

            this.USB_Command_Class.USB_Put_Command(cmd, data, data_len, current_frame_counter);
        } /* end method */

        /// <summary>
        /// Does nothing unless an update is running; otherwise it marks the load as failed, resets
        /// the decoder and both flags, and tells the form to end the load.
        /// </summary>
        public void Boot_Reset_Process() {
            if (update_process_active) {
                Visual.lb_firmware.Text = "Firmware Load Status: Programming Error";
                Hex_Data.Hex_Reset();
                update_process_active = false;
                erase_active = false;
                Visual.Terminate_Load();
            }
        } /* end method */

        /// <summary>
        /// The format goes out first. The ACK that answers it clears erase_active, and because
        /// update_process_active is then set, the same ACK asks the decoder for the first data
        /// packet.
        /// </summary>
        public void Boot_Start_Update_Process() {
            /* Disable reset button */
            Visual.bt_reset.Enabled = false;

            /* First start local flash write */
            Boot_Put_Command(USB_OUT_BL_CMD_APP_FORMAT, null, 0);
            update_process_active = true;
            erase_active = true;
        } /* end method */

        /// <summary>
        /// Formats without starting an update, so the ACK that follows only changes the firmware
        /// label.
        /// </summary>
        public void Boot_Erase_MCU() {
            Boot_Put_Command(USB_OUT_BL_CMD_APP_FORMAT, null, 0);
            erase_active = true;
        } /* end method */

        /// <summary>
        /// True sends the plain reset command; false sends the reset to the application.
        /// </summary>
        public void Boot_Reset_MCU(bool boot_mode) {
            if (boot_mode) {
                /* reset to boot mode */
                Boot_Put_Command(USB_OUT_BL_CMD_RESET, null, 0);
            }
            else {
                /* reset to application */
                Boot_Put_Command(USB_OUT_BL_CMD_RESET_TO_APP, null, 0);
            }
        } /* end method */
    } /* end object */
}
