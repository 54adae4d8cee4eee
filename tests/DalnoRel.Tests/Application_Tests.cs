using Xunit;

namespace DalnoRel.Tests
{
    public class Application_Tests : Form_Test
    {
        [Fact]
        public void Action_Blocks_The_Controls_Until_The_Ack()
        {
            form.bt_action.PerformClick();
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
        public void Text_Over_60_Characters_Is_Refused()
        {
            form.tb_command.Text = new string('x', 61);
            form.bt_send.PerformClick();

            Assert.Contains("Exeption Too Long USB Packet!\n", form.rtb_log.Text);
        }

        [Fact]
        public void Unknown_Command_Gets_The_Board_Error()
        {
            form.USB_Command_Class.USB_Put_Command(0x18, null, 0, 0);

            Wait_For(() => form.rtb_log.Text.Contains("USB In Cmd Error\nERROR CODE: Command\n"));
        }
    }
}
