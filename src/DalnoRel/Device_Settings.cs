/*
 * Holds a device's Wi-Fi and server connection settings in two copies: the values last read from
 * the device and the values to send to it. The setter methods validate input and change only the
 * outgoing copy, the Get callbacks fill both copies from incoming reports, and the getters return
 * the read copy. Writing runs as a chain: Settings_Xfer_Start sends the SSID, and each later
 * Settings_Xfer_Callback sends the next item and advances settings_xfer_stage through password,
 * host, port, save and exit. While the stage is idle, the same callback starts a read of the
 * current settings instead.
 */
using System;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;

namespace DalnoRel
{
    class Device_Settings
    {
        /// <summary>
        /// Connection types sent with the SSID and compared with the type read back from the
        /// device.
        /// </summary>
        const int WIFI_CONN_TYPE_SMART_CONFIG = 0x01;
        const int WIFI_CONN_TYPE_MANUAL_CONFIG = 0x02;

        /// <summary>
        /// Host types: an IP host is sent as four bytes and a domain host as UTF-8 text.
        /// </summary>
        const int HOSTNAME_TYPE_IP = 0x01;
        const int HOSTNAME_TYPE_DOMAIN = 0x02;

        /* Xfer settings */
        const byte SETTINGS_XFER_IDLE = 0;
        /// <summary>
        /// Stage of the settings write; each value names the item whose transfer is waiting for its
        /// callback.
        /// </summary>
        const byte SETTINGS_XFER_SSID = 1;
        const byte SETTINGS_XFER_PASS = 2;
        const byte SETTINGS_XFER_HOST = 3;
        const byte SETTINGS_XFER_PORT = 4;
        const byte SETTINGS_XFER_SAVE = 5;
        const byte SETTINGS_XFER_EXIT = 6;

        public Form1 Visual;

        public Usb_Comm USB_Command_Class;

        /* Current and new, static to default value */
        byte new_wifi_conn_type = WIFI_CONN_TYPE_SMART_CONFIG;
        /// <summary>
        /// Values to be written; each starts at a default and is replaced by the setters or by
        /// values read from the device.
        /// </summary>
        string new_wifi_ssid = null;
        byte new_wifi_ssid_len = 0;
        byte new_wifi_pass_type = 0;
        string new_wifi_pass = null;
        byte new_wifi_pass_len = 0;
        byte new_wifi_host_type = HOSTNAME_TYPE_DOMAIN;
        String new_wifi_domain_host = "link.hubsvc.example";
        /// <summary>
        /// IP bytes are kept in the reverse order of the dotted text, as Settings_Set_Host_Ip
        /// stores them and Settings_Get_Hostname reads them.
        /// </summary>
        byte[] new_wifi_ip_host = { 10, 113, 0, 203 };
        /// <summary>
        /// 19 is the UTF-8 byte count of the default domain name above.
        /// </summary>
        byte new_wifi_host_len = 19;

        UInt16 new_wifi_port = 5000;

        /// <summary>
        /// Values last read from the device; only the Get callbacks change them, and the public
        /// getters return them.
        /// </summary>
        byte current_wifi_conn_type = 0;
        string current_wifi_ssid = null;
        byte current_wifi_ssid_len = 0;
        byte current_wifi_pass_type = 0;
        string current_wifi_pass = null;
        byte current_wifi_pass_len = 0;
        byte current_wifi_host_type = HOSTNAME_TYPE_DOMAIN;
        String current_wifi_domain_host = "link.hubsvc.example";
        byte[] current_wifi_ip_host = { 10, 113, 0, 203 };
        byte current_wifi_host_len = 19;

        UInt16 current_wifi_port = 5000;

        /// <summary>
        /// Starting idle means the first transfer callback reads the settings instead of writing
        /// them.
        /// </summary>
        byte settings_xfer_stage = SETTINGS_XFER_IDLE;

        public Device_Settings(Form1 forma) {
            this.Visual = forma;
        } /* end constructor */

        public void Device_Settigs_Set_References(Usb_Comm usb_class) {
            USB_Command_Class = usb_class;
        } /* end method */

        private bool IsIPv4(string value) {
            if (string.IsNullOrEmpty(value))
                return false;

            Regex IPv4_Regex = new Regex(@"^([1-9]|[1-9][0-9]|1[0-9][0-9]|2[0-4][0-9]|25[0-5])(\.([0-9]|[1-9][0-9]|1[0-9][0-9]|2[0-4][0-9]|25[0-5])){3}$", RegexOptions.IgnoreCase | RegexOptions.Compiled);
            return IPv4_Regex.IsMatch(value);
        } /* end module */

        /// <summary>
        /// Switches the outgoing settings to smart config and clears the SSID and password, so
        /// empty values are sent for both.
        /// </summary>
        public void Settings_Set_Smart_Config_On() {
            new_wifi_conn_type = WIFI_CONN_TYPE_SMART_CONFIG;
            new_wifi_ssid = null;
            new_wifi_ssid_len = 0;
            new_wifi_pass_type = 0;
            new_wifi_pass = null;
            new_wifi_pass_len = 0;
        } /* end method */

        /// <summary>
        /// The SSID must be 1 to 32 characters, and a password is required unless pass_type is 0;
        /// invalid input returns with every value unchanged.
        /// </summary>
        public void Settings_Set_WiFi_Network(string ssid, byte pass_type, string pass) {
            if (ssid.Length == 0 || ssid.Length > 32) {
                return;
            }

            if (pass_type != 0 && pass.Length == 0) {
                return;
            }

            new_wifi_conn_type = WIFI_CONN_TYPE_MANUAL_CONFIG;
            new_wifi_ssid = ssid;
            // Lengths are UTF-8 byte counts because the texts are sent as UTF-8; the limit of 32
            // above counts characters, not bytes.
            new_wifi_ssid_len = (byte)(Encoding.UTF8.GetByteCount(ssid));
            new_wifi_pass_type = pass_type;
            // A pass_type of 0 means no password, so the stored password and its length are
            // cleared.
            if (new_wifi_pass_type != 0) {
                new_wifi_pass = pass;
                new_wifi_pass_len = (byte)(Encoding.UTF8.GetByteCount(pass));
            }
            else {
                new_wifi_pass = null;
                new_wifi_pass_len = 0;
            }
        } /* end method */

        public void Settings_Set_Host_Ip(string host_ip, string new_port) {
            // A port that is not a number from 0 to 65535 is dropped like the other invalid input,
            // before any value is changed.
            int port_test;
            if (!Int32.TryParse(new_port, out port_test) || port_test < 0 || port_test > 0xFFFF) {
                return;
            }

            if (!IsIPv4(host_ip)) {
                return;
            }

            new_wifi_host_type = HOSTNAME_TYPE_IP;

            // The text has already passed IsIPv4, so Parse receives only four dotted decimal
            // parts.
            IPAddress temp_ip = IPAddress.Parse(host_ip);

            new_wifi_ip_host[0] = temp_ip.GetAddressBytes()[3];
            new_wifi_ip_host[1] = temp_ip.GetAddressBytes()[2];
            new_wifi_ip_host[2] = temp_ip.GetAddressBytes()[1];
            new_wifi_ip_host[3] = temp_ip.GetAddressBytes()[0];

            // An IP host always takes four bytes.
            new_wifi_host_len = 4;

            // The same text passed the 0 to 65535 range check above, so this parse fits UInt16.
            new_wifi_port = UInt16.Parse(new_port);
        } /* end method */

        /// <summary>
        /// The port gets the same check as in Settings_Set_Host_Ip, and any non-empty name is
        /// accepted; invalid input changes nothing.
        /// </summary>
        public void Settings_Set_Host_Domain(string host_name, string new_port) {
            int port_test;
            if (!Int32.TryParse(new_port, out port_test) || port_test < 0 || port_test > 0xFFFF) {
                return;
            }

            if (host_name.Length == 0) {
                return;
            }

            new_wifi_host_type = HOSTNAME_TYPE_DOMAIN;

            new_wifi_domain_host = host_name;

            // The UTF-8 byte count, since the name is sent as UTF-8 bytes.
            new_wifi_host_len = (byte)(Encoding.UTF8.GetByteCount(host_name));

            new_wifi_port = UInt16.Parse(new_port);
        } /* end method */

        /* Settings xfer start */
        public void Settings_Xfer_Start() {

            // The stage is set before sending, so the callback that answers the SSID sends the
            // password next.
            settings_xfer_stage = SETTINGS_XFER_SSID;

            /* Start with sending SSID and Connection Type */
            USB_Command_Class.Send_Wlan_SSID(new_wifi_conn_type, new_wifi_ssid, new_wifi_ssid_len);
            Visual.lb_status.Text = "Settings Xfer Stage: 1/7 - SSID";
            Visual.lb_status_host.Text = "Settings Xfer Stage: 1/7 - SSID";
        } /* end method */

        /* Called from In transfer callback, continue for settings xfer */
        public void Settings_Xfer_Callback(bool succsesful) {
            /* Check for read settings */
            if (settings_xfer_stage == SETTINGS_XFER_IDLE) {
                /* Start with reading the SSID */
                Visual.Print_Message("SETTINGS MODE IS ON", System.Drawing.Color.Black);
                Visual.Print_Message("READING CURRENT SETTINGS", System.Drawing.Color.Black);
                // With no write running, a callback starts a read instead: the device's settings
                // then arrive through the four Get callbacks below.
                USB_Command_Class.Send_Wlan_Print();
                /* Finish to read settings */
                return;
            }


            /* Check for failure and stop xfer process */
            if (!succsesful) {
                // A failed step ends the write at once and returns to idle, so the next callback
                // starts a read.
                Visual.lb_status.Text = "Settings Xfer FAILED";
                Visual.lb_status_host.Text = "Settings Xfer FAILED";
                settings_xfer_stage = SETTINGS_XFER_IDLE;
                return;
            }

            // Each branch sends the item after the one just confirmed, shows its step, and moves
            // to the matching stage.
            if (settings_xfer_stage == SETTINGS_XFER_SSID) {
                /* Send the network pass normally one packet is enough */
                USB_Command_Class.Send_Wlan_Pass(new_wifi_pass_type, new_wifi_pass, new_wifi_pass_len);
                Visual.lb_status.Text = "Settings Xfer Stage: 2/7 - PASS";
                Visual.lb_status_host.Text = "Settings Xfer Stage: 2/7 - PASS";
                settings_xfer_stage = SETTINGS_XFER_PASS;
            }
            else if (settings_xfer_stage == SETTINGS_XFER_PASS) {
                // The host goes out either as the four stored IP bytes or as the UTF-8 bytes of
                // the domain name, each with the stored length.
                if (new_wifi_host_type == HOSTNAME_TYPE_IP) {
                    /* Host type is IP so select ip host field as [4] bytes */
                    USB_Command_Class.Send_Wlan_Host(new_wifi_host_type, new_wifi_ip_host, new_wifi_host_len);
                }
                else {
                    /* Host type is domain so select domain host field as string */
                    USB_Command_Class.Send_Wlan_Host(new_wifi_host_type, Encoding.UTF8.GetBytes(new_wifi_domain_host), new_wifi_host_len);
                }
                Visual.lb_status.Text = "Settings Xfer Stage: 3/7 - HOST";
                Visual.lb_status_host.Text = "Settings Xfer Stage: 3/7 - HOST";
                settings_xfer_stage = SETTINGS_XFER_HOST;
            }
            /* Send port */
            else if (settings_xfer_stage == SETTINGS_XFER_HOST) {
                USB_Command_Class.Send_Wlan_Port(new_wifi_port);
                Visual.lb_status.Text = "Settings Xfer Stage: 4/7 - PORT";
                Visual.lb_status_host.Text = "Settings Xfer Stage: 4/7 - PORT";
                settings_xfer_stage = SETTINGS_XFER_PORT;
            }
            /* Send Save command */
            else if (settings_xfer_stage == SETTINGS_XFER_PORT) {
                USB_Command_Class.Send_Wlan_Save();
                Visual.lb_status.Text = "Settings Xfer Stage: 5/7 - SAVE";
                Visual.lb_status_host.Text = "Settings Xfer Stage: 5/7 - SAVE";
                settings_xfer_stage = SETTINGS_XFER_SAVE;
            }
            /* Send HUB exit Command */
            else if (settings_xfer_stage == SETTINGS_XFER_SAVE) {
                USB_Command_Class.Send_Wlan_Set_Mode(false);
                Visual.lb_status.Text = "Settings Xfer Stage: 6/7 - EXIT";
                Visual.lb_status_host.Text = "Settings Xfer Stage: 6/7 - EXIT";
                settings_xfer_stage = SETTINGS_XFER_EXIT;
            }
            /* Update finished */
            else if (settings_xfer_stage == SETTINGS_XFER_EXIT) {
                // The callback for the exit step ends the chain and hands control back to the
                // form.
                Visual.lb_status.Text = "Settings Xfer Stage: 7/7 - DONE";
                Visual.lb_status_host.Text = "Settings Xfer Stage: 7/7 - DONE";
                settings_xfer_stage = SETTINGS_XFER_IDLE;
                Visual.Settings_Xfer_Done();
            }
        } /* end method */

        /* In transfer command, get SSID callback */
        public void Wlan_Settings_Get_SSID_Callback(byte [] data) {
            // Report layout: byte 2 is the type, byte 3 the length, and the text starts at byte 4.
            current_wifi_conn_type = data[2];
            current_wifi_ssid_len =  data[3];

            // A zero length stands for no SSID, and the SSID is stored as null.
            if (current_wifi_ssid_len != 0 ) {
                current_wifi_ssid = Encoding.UTF8.GetString(data, 4, current_wifi_ssid_len);
            }
            else {
                current_wifi_ssid = null;
            }

            /* Update as read */
            new_wifi_conn_type = current_wifi_conn_type;
            // Copying into the outgoing values means a later write resends what was read unless a
            // setter changes it.
            new_wifi_ssid_len = current_wifi_ssid_len;
            new_wifi_ssid = current_wifi_ssid;
        } /* end method */

        /* In transfer command, get PASS callback */
        public void Wlan_Settings_Get_PASS_Callback(byte[] data) {
            // Same layout as the SSID report; a zero length leaves the password null.
            current_wifi_pass_type = data[2];
            current_wifi_pass_len =  data[3];

            if (current_wifi_pass_len != 0) {
                current_wifi_pass = Encoding.UTF8.GetString(data, 4, current_wifi_pass_len);
            }
            else {
                current_wifi_pass = null;
            }

            /* Update as read */
            new_wifi_pass_type = current_wifi_pass_type;
            new_wifi_pass_len = current_wifi_pass_len;
            new_wifi_pass = current_wifi_pass;
        } /* end method */

        /* In transfer command, get HOST callback */
        public void Wlan_Settings_Get_Hostname_Callback(byte[] data) {
            // The length is taken for both host types: a domain is read as that many UTF-8 bytes
            // from index 4, and an IP as four bytes from index 4.
            current_wifi_host_type = data[2];
            current_wifi_host_len =  data[3];

            /* Update as read */
            new_wifi_host_type = current_wifi_host_type;
            new_wifi_host_len  = current_wifi_host_len;

            if (current_wifi_host_type == HOSTNAME_TYPE_DOMAIN) {
                current_wifi_domain_host = Encoding.UTF8.GetString(data, 4, current_wifi_host_len);
                /* Update as read */
                new_wifi_domain_host = current_wifi_domain_host;
            }
            else {
                // The clone gives the outgoing copy its own array, so later edits by
                // Settings_Set_Host_Ip do not change the read address.
                Array.Copy(data, 4, current_wifi_ip_host, 0, 4);
                /* Update as read */
                new_wifi_ip_host = (byte[])current_wifi_ip_host.Clone();
            }
        } /* end method */

        /* In transfer command, get PORT callback */
        public void Wlan_Settings_Get_Port_Callback(byte[] data) {
            /* print the data */
            current_wifi_port = (UInt16)((data[2] << 8) + data[3]);

            /* Update as read */
            new_wifi_port = current_wifi_port;

            /* Print out on screen */
            WiFi_Print_Settings();

            /* Read done relocate UI */
            Visual.Settings_Read_Done();
        } /* end method */

        /* Print WiFi Settings on debug text */
        private void WiFi_Print_Settings() {
            /* prepare time */
            string time_stamp = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff ");

            // Prints the values read from the device, not the pending ones; the SSID and password
            // appear only for a manual connection.
            Visual.Print_Settings("Settings: " + time_stamp, System.Drawing.Color.Black);

            /* Print Read Settings */
            if (current_wifi_conn_type == WIFI_CONN_TYPE_SMART_CONFIG) {
                Visual.Print_Settings("WLAN_TYPE: SMART", System.Drawing.Color.Black);
            }
            else {
                Visual.Print_Settings("WLAN_TYPE: MANUAL", System.Drawing.Color.Black);
                Visual.Print_Settings("WLAN_SSID: " + current_wifi_ssid, System.Drawing.Color.Black);
                // Pass types 0 to 3 are shown as none, WEP, WPA and WPA2; any other type prints no
                // password line.
                if (current_wifi_pass_type == 0) {
                    Visual.Print_Settings("WLAN_PASS: NONE", System.Drawing.Color.Black);
                }
                else if (current_wifi_pass_type == 1) {
                    Visual.Print_Settings("WLAN_PASS: WEP-" + current_wifi_pass, System.Drawing.Color.Black);
                }
                else if (current_wifi_pass_type == 2) {
                    Visual.Print_Settings("WLAN_PASS: WPA-" + current_wifi_pass, System.Drawing.Color.Black);
                }
                else if (current_wifi_pass_type == 3) {
                    Visual.Print_Settings("WLAN_PASS: WPA2-" + current_wifi_pass, System.Drawing.Color.Black);
                }
            }

            if (current_wifi_host_type == HOSTNAME_TYPE_IP) {
                // The IP text comes from Settings_Get_Hostname, which restores the dotted order.
                Visual.Print_Settings("WLAN_HOST: IP-" + Settings_Get_Hostname(), System.Drawing.Color.Black);
            }
            else {
                Visual.Print_Settings("WLAN_HOST: DOMAIN-" + current_wifi_domain_host, System.Drawing.Color.Black);
            }

            Visual.Print_Settings("WLAN_PORT: " + current_wifi_port, System.Drawing.Color.Black);

        } /* end method */

        /// <summary>
        /// The getters return values read from the device, so they show a write only after the
        /// settings are read again.
        /// </summary>
        public bool Settings_Get_Smart_Config_On() {
            if (current_wifi_conn_type == WIFI_CONN_TYPE_SMART_CONFIG) {
                return true;
            }
            else {
                return false;
            }
        } /* end method */

        public string Settings_Get_WiFi_Network_SSID() {
            return current_wifi_ssid;
        } /* end method */

        public string Settings_Get_Hostname() {
            if (current_wifi_host_type == HOSTNAME_TYPE_DOMAIN) {
                return current_wifi_domain_host;
            }

            // Undoes the reversed storage: stored bytes 10, 1, 168, 192 return 192.168.1.10.
            return current_wifi_ip_host[3] + "." + current_wifi_ip_host[2] + "." + current_wifi_ip_host[1] + "." + current_wifi_ip_host[0];

        } /* end method */

        public bool Settings_Get_Host_Ip_On() {
            return current_wifi_host_type == HOSTNAME_TYPE_IP;
        } /* end method */

        public string Settings_Get_Port() {
            return current_wifi_port.ToString();
        } /* end method */
    } /* end object */
}
