/*
 * Tests the Wi-Fi and host settings pages: Write clicks a write button and waits for the transfer
 * to reach its last stage, and Read_Back clears the settings text and waits for the board's print
 * to come back. The board changes a working set on each setting command, copies it to a stored set
 * on save and back on load, and resets it on defaults, so a load after defaults shows what was
 * written.
 */
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace DalnoRel.Tests
{
    public class Settings_Tests : Form_Test
    {
        /// <summary>
        /// These are Default_Settings as printed: SSID type 0x01 shows as SMART with no SSID line,
        /// and port bytes 0x13 0x88 show as 5000.
        /// </summary>
        private const string DEFAULTS = "WLAN_TYPE: SMART\nWLAN_HOST: DOMAIN-link.hubsvc.example\nWLAN_PORT: 5000\n";

        private void Write(Button button)
        {
            button.PerformClick();
            Assert.Equal("Settings Xfer Stage: 1/7 - SSID", form.lb_status.Text);
            Assert.False(form.bt_write_wifi.Enabled || form.bt_write_host.Enabled);

            Wait_For(() => form.bt_write_wifi.Enabled && form.bt_write_host.Enabled);
            Assert.Equal("Settings Xfer Stage: 7/7 - DONE", form.lb_status_host.Text);
        }

        private void Read_Back(Button button)
        {
            // Clearing first keeps the wait from matching an older print; WLAN_PORT is the last
            // setting the board prints.
            form.rtb_settings.Clear();
            button.PerformClick();
            Wait_For(() => form.rtb_settings.Text.Contains("WLAN_PORT"));
        }

        [Fact]
        public void Settings_Are_Read_At_Plug_In()
        {
            Assert.Contains(DEFAULTS, form.rtb_settings.Text);
            Assert.True(form.rb_smart_config.Checked);
            Assert.Equal("link.hubsvc.example", form.tb_host.Text);
            Assert.Equal("5000", form.tb_port.Text);
        }

        [Fact]
        public void Scan_Shows_The_Networks_The_Board_Sees()
        {
            Assert.Equal(new[] { "Workshop-AP", "Guest-2G", "Lab-5G" }, form.lst_networks.Items.Cast<string>());
        }

        [Fact]
        public void Written_Settings_Are_Stored_And_Defaults_Are_Not()
        {
            form.rb_manual_config.Checked = true;
            form.tb_ssid.Text = "HomeNet";
            form.cb_pass_type.SelectedIndex = 3;
            form.tb_pass.Text = "secret123";
            Write(form.bt_write_wifi);
            form.tb_host.Text = "hub.example.org";
            form.tb_port.Text = "6000";
            Write(form.bt_write_host);

            // Defaults replace only the board's working set. The load below must then bring back
            // the written values, which reach the stored set only through AP_WLAN_SAVE.
            Read_Back(form.bt_defaults);
            Assert.EndsWith(DEFAULTS, form.rtb_settings.Text);
            Assert.True(form.rb_smart_config.Checked);

            Read_Back(form.bt_load);
            Assert.EndsWith("WLAN_TYPE: MANUAL\nWLAN_SSID: HomeNet\nWLAN_PASS: WPA2-secret123\nWLAN_HOST: DOMAIN-hub.example.org\nWLAN_PORT: 6000\n", form.rtb_settings.Text);
            Assert.True(form.rb_manual_config.Checked);
            Assert.Equal("HomeNet", form.tb_ssid.Text);
            Assert.Equal("hub.example.org", form.tb_host.Text);
            Assert.Equal("6000", form.tb_port.Text);
        }

        [Fact]
        public void Ip_Host_Is_Read_Back_In_Its_Own_Order()
        {
            form.rb_host_ip.Checked = true;
            form.tb_host.Text = "127.10.20.30";
            form.tb_port.Text = "8080";
            Write(form.bt_write_host);

            // The host type is switched to domain so that only the loaded host type can set the IP
            // button again; the second write then reuses the values the form filled in from the
            // board.
            form.rb_host_domain.Checked = true;
            Read_Back(form.bt_load);
            Assert.EndsWith("WLAN_HOST: IP-127.10.20.30\nWLAN_PORT: 8080\n", form.rtb_settings.Text);
            Assert.True(form.rb_host_ip.Checked);
            Assert.Equal("127.10.20.30", form.tb_host.Text);
            Assert.Equal("8080", form.tb_port.Text);

            Write(form.bt_write_host);
            Read_Back(form.bt_load);
            Assert.EndsWith("WLAN_HOST: IP-127.10.20.30\nWLAN_PORT: 8080\n", form.rtb_settings.Text);
        }

        [Fact]
        public void Ignored_Input_Leaves_The_Values_To_Write()
        {
            // Each of the four writes holds an empty or out-of-range field (empty SSID, port
            // 70000, octet 300, empty port), and after all four a load is expected to give the
            // defaults.
            form.rb_manual_config.Checked = true;
            form.tb_ssid.Text = "";
            Write(form.bt_write_wifi);
            form.tb_host.Text = "other.example";
            form.tb_port.Text = "70000";
            Write(form.bt_write_host);
            form.rb_host_ip.Checked = true;
            form.tb_host.Text = "300.1.2.3";
            form.tb_port.Text = "8080";
            Write(form.bt_write_host);
            form.tb_host.Text = "127.0.0.9";
            form.tb_port.Text = "";
            Write(form.bt_write_host);

            Read_Back(form.bt_load);
            Assert.EndsWith(DEFAULTS, form.rtb_settings.Text);
        }
    }
}
