using Xunit;

namespace DalnoRel.Tests
{
    public class Application_Tests : Form_Test
    {
        [Fact]
        public void Action_Blocks_The_Controls_Until_The_Ack()
        {
            form.bt_action.PerformClick();
            // Checked right after the click: all three controls are expected to stay disabled
            // until the board's ACK to AP_ACTION is handled.
            Assert.False(form.bt_action.Enabled || form.tb_command.Enabled || form.bt_send.Enabled);

            Wait_For(() => form.bt_action.Enabled && form.tb_command.Enabled && form.bt_send.Enabled);
        }

        [Fact]
        public void Text_Command_Comes_Back_In_The_Log()
        {
            form.tb_command.Text = "led on 3";
            form.bt_send.PerformClick();
            Assert.False(form.bt_send.Enabled);

            Wait_For(() => form.bt_send.Enabled);
            Assert.Contains("\nled on 3\n", form.rtb_log.Text);
        }

        [Fact]
        public void Controls_Left_Blocked_By_A_Refused_Text_Or_A_Failed_Write_Come_Back_After_Reset()
        {
            // Sixty-one characters are more than a report's 60 payload bytes, so the refusal is
            // expected in the log at once.
            form.tb_command.Text = new string('x', 61);
            form.bt_send.PerformClick();
            Assert.Contains("Exeption Too Long USB Packet!\n", form.rtb_log.Text);

            form.bt_write_host.PerformClick();
            form.Settings_Class.Settings_Xfer_Callback(false);
            Assert.Equal("Settings Xfer FAILED", form.lb_status_host.Text);

            // AP_RESET makes the board leave the bus and plug in again after 200 ms; the version
            // label is expected to empty and then refill, and the new plug-in should re-enable
            // what the refused text and the failed write left disabled.
            form.bt_reset_app.PerformClick();
            Wait_For(() => form.lb_fw_version.Text == "");
            Wait_For(() => form.lb_fw_version.Text != "");
            Assert.True(form.bt_write_wifi.Enabled && form.bt_write_host.Enabled);

            form.tb_command.Text = "led off";
            form.bt_send.PerformClick();
            Wait_For(() => form.rtb_log.Text.Contains("\nled off\n"));
        }

        [Fact]
        public void Unknown_Command_Gets_The_Board_Error()
        {
            // 0x18 is no application command the board handles, so it answers AP_ERROR with code
            // AP_ERROR_COMMAND.
            form.USB_Command_Class.USB_Put_Command(0x18, null, 0, 0);

            Wait_For(() => form.rtb_log.Text.Contains("USB In Cmd Error\nERROR CODE: Command\n"));
        }
    }
}
