/*
 * Builds the USB, bootloader, settings and hex-file helpers, handing each this form, and links
 * them to one another once the window is shown. Button handlers pass user actions to those
 * helpers. The public methods enable or disable control groups, fill the settings fields and add
 * networks to the list. Print_Message and Print_Settings write colored lines into the two
 * read-only text boxes.
 */
using System;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

namespace DalnoRel
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Each helper is created in the constructor, but their references to one another are set
        /// only in Form1_Shown.
        /// </summary>
        internal Usb_Comm USB_Command_Class;
        internal Bootloader Boot_Class;
        internal Device_Settings Settings_Class;
        internal HexDecode Hex_Data;

        public Form1()
        {
            InitializeComponent();
            // Index 0 selects "NONE". Without it SelectedIndex stays -1, and the byte cast in
            // bt_write_wifi_Click would turn that into 255.
            cb_pass_type.SelectedIndex = 0;

            USB_Command_Class = new Usb_Comm(this);
            Boot_Class = new Bootloader(this);
            Settings_Class = new Device_Settings(this);
            Hex_Data = new HexDecode(this);
        }

        /// <summary>
        /// The window is shown here, so its handle exists and InvokeRequired knows its thread (under
        /// Mono not yet in Load): the HID events that come back through BeginInvoke reach the UI
        /// thread. Usb_Comm is joined last, since it brings the bus up.
        /// </summary>
        private void Form1_Shown(object sender, EventArgs e)
        {
            Boot_Class.Boot_Set_References(USB_Command_Class, Hex_Data);
            Settings_Class.Device_Settigs_Set_References(USB_Command_Class);
            USB_Command_Class.Usb_Comm_References(Settings_Class, Boot_Class);
        }

        private void Append_Text(RichTextBox box, string text, Color color)
        {
            // Collapsing the selection at the end makes SelectionColor apply only to the appended
            // text, not to text already present. A missing newline is added, so "OK" becomes
            // "OK\n" while "OK\n" stays unchanged.
            box.SelectionStart = box.TextLength;
            box.SelectionLength = 0;
            box.SelectionColor = color;
            box.AppendText(text.EndsWith("\n") ? text : text + "\n");
            box.ScrollToCaret();
        }

        public void Print_Message(string text, Color color)
        {
            Append_Text(rtb_log, text, color);
        }

        public void Print_Settings(string text, Color color)
        {
            Append_Text(rtb_settings, text, color);
        }

        /// <summary>
        /// Each version reply from the application calls this, so controls that a refused text
        /// command or a failed settings write left disabled come back with it.
        /// </summary>
        public void USB_Plug()
        {
            gb_application.Enabled = true;
            gb_settings.Enabled = true;
            Unblock_Interface();
            bt_write_wifi.Enabled = true;
            bt_write_host.Enabled = true;
        }

        public void USB_Unplug()
        {
            // The version label and network list are cleared so a later connection starts without
            // stale entries. The bootloader group is handled separately by USB_Bootloader_Unplug.
            gb_application.Enabled = false;
            gb_settings.Enabled = false;
            lb_fw_version.Text = "";
            lst_networks.Items.Clear();
        }

        public void USB_Bootloader_Plug()
        {
            gb_bootloader.Enabled = true;
        }

        public void USB_Bootloader_Unplug()
        {
            gb_bootloader.Enabled = false;
            lb_device.Text = "Device: Not Connected";
        }

        public void Block_Interface()
        {
            // Only the action and text-command controls are disabled. The group stays enabled, so
            // both reset buttons remain usable.
            bt_action.Enabled = false;
            tb_command.Enabled = false;
            bt_send.Enabled = false;
        }

        public void Unblock_Interface()
        {
            bt_action.Enabled = true;
            tb_command.Enabled = true;
            bt_send.Enabled = true;
        }

        public void Terminate_Load()
        {
            // Undoes bt_program_Click by re-enabling Open and Program, and returns the progress
            // bar to 0.
            bt_open.Enabled = true;
            bt_program.Enabled = true;
            bt_reset.Enabled = true;
            pb_loadprogress.Value = 0;
        }

        public void Settings_Read_Done()
        {
            // Checking one radio button unchecks its partner in the same group box, so one
            // assignment per branch is enough.
            if (Settings_Class.Settings_Get_Smart_Config_On())
                rb_smart_config.Checked = true;
            else
                rb_manual_config.Checked = true;

            tb_ssid.Text = Settings_Class.Settings_Get_WiFi_Network_SSID();
            tb_host.Text = Settings_Class.Settings_Get_Hostname();
            tb_port.Text = Settings_Class.Settings_Get_Port();

            if (Settings_Class.Settings_Get_Host_Ip_On())
                rb_host_ip.Checked = true;
            else
                rb_host_domain.Checked = true;
        }

        public void Settings_Xfer_Done()
        {
            Print_Message("SETTINGS WRITTEN\n", Color.Blue);
            bt_write_wifi.Enabled = true;
            bt_write_host.Enabled = true;
        }

        /// <summary>
        /// One report names one network: byte 2 the length, the text from byte 3.
        /// </summary>
        public void Wlan_Print_Scan_Result(byte[] data)
        {
            // For example, if data[2] is 4, bytes 3 to 6 become one list entry. If the length runs
            // past the array, GetString throws.
            lst_networks.Items.Add(Encoding.ASCII.GetString(data, 3, data[2]));
        }

        private void bt_open_Click(object sender, EventArgs e)
        {
            // Program is enabled only when Load_Hex_File returns true, so a failed load also
            // disables it again.
            Hex_Data.Hex_Reset();
            bool loaded = Hex_Data.Load_Hex_File();
            lb_firmware.Text = loaded ? "Firmware Load Status: File Loaded" : "Firmware Load Status: File Not Loaded";
            bt_program.Enabled = loaded;
        }

        private void bt_program_Click(object sender, EventArgs e)
        {
            // These stay disabled until Terminate_Load re-enables them.
            bt_open.Enabled = false;
            bt_program.Enabled = false;
            Boot_Class.Boot_Start_Update_Process();
        }

        private void bt_erase_Click(object sender, EventArgs e)
        {
            Boot_Class.Boot_Erase_MCU();
        }

        private void bt_reset_Click(object sender, EventArgs e)
        {
            // false is wired to "Start Application" and true to "Restart Bootloader". The
            // application group's buttons make the same split through Usb_Comm.Reset_MCU.
            Boot_Class.Boot_Reset_MCU(false);
        }

        private void bt_restart_loader_Click(object sender, EventArgs e)
        {
            Boot_Class.Boot_Reset_MCU(true);
        }

        private void bt_reset_to_loader_Click(object sender, EventArgs e)
        {
            USB_Command_Class.Reset_MCU(true);
        }

        private void bt_reset_app_Click(object sender, EventArgs e)
        {
            USB_Command_Class.Reset_MCU(false);
        }

        private void bt_action_Click(object sender, EventArgs e)
        {
            USB_Command_Class.Trigger_Action();
        }

        private void bt_send_Click(object sender, EventArgs e)
        {
            USB_Command_Class.Send_String_Command(tb_command.Text);
        }

        private void bt_write_wifi_Click(object sender, EventArgs e)
        {
            // Smart Config ignores the SSID and password boxes. In manual mode the pass type is
            // sent as its list index: 0 NONE, 1 WEP, 2 WPA, 3 WPA2.
            if (rb_smart_config.Checked)
                Settings_Class.Settings_Set_Smart_Config_On();
            else
                Settings_Class.Settings_Set_WiFi_Network(tb_ssid.Text, (byte)cb_pass_type.SelectedIndex, tb_pass.Text);

            Settings_Write_Start();
        }

        private void bt_write_host_Click(object sender, EventArgs e)
        {
            // Host and port go to the settings class as raw text, and nothing is checked here.
            if (rb_host_ip.Checked)
                Settings_Class.Settings_Set_Host_Ip(tb_host.Text, tb_port.Text);
            else
                Settings_Class.Settings_Set_Host_Domain(tb_host.Text, tb_port.Text);

            Settings_Write_Start();
        }

        private void Settings_Write_Start()
        {
            // Both write buttons stay disabled until Settings_Xfer_Done or USB_Plug enables them.
            // This keeps a second write from starting during a transfer.
            bt_write_wifi.Enabled = false;
            bt_write_host.Enabled = false;
            Settings_Class.Settings_Xfer_Start();
        }

        private void bt_load_Click(object sender, EventArgs e)
        {
            USB_Command_Class.Send_Wlan_Load();
        }

        private void bt_defaults_Click(object sender, EventArgs e)
        {
            USB_Command_Class.Send_Wlan_Use_Defaults();
        }
    }
}
