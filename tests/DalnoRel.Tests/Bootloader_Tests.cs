/*
 * Tests the firmware update through the bootloader. Enter_Bootloader restarts the board in its
 * bootloader release, Open_Hex loads a generated HEX file through the Open dialog, and bt_program
 * sends it; results are read from the board's Flash array and from the form's labels. Other tests
 * feed bad records or a forged error report and expect the load to be refused, or the update to
 * end with the buttons restored.
 */
using System.Linq;
using HidNet;
using Xunit;

namespace DalnoRel.Tests
{
    public class Bootloader_Tests : Form_Test
    {
        private const string PROGRAMMED = "Firmware Load Status: Programmed successfuly";

        /// <summary>
        /// Restarts the bootloader and waits for the status that the board reports after it.
        /// </summary>
        private void Restart_Bootloader(string app_status)
        {
            form.bt_restart_loader.PerformClick();
            // The board is off the bus while the group is disabled, so waiting for that first
            // keeps the next wait from matching the status left over from before the restart.
            Wait_For(() => !form.gb_bootloader.Enabled);
            Wait_For(() => form.lb_device.Text.Contains("Application Status: " + app_status));
        }

        [Fact]
        public void Update_Programs_The_Image_Into_Flash()
        {
            Enter_Bootloader();
            // 168 bytes make ten full 16-byte records and one of 8.
            byte[] image = Image(168);
            Open_Hex(0x08004000, image);
            Assert.Equal("Firmware Load Status: File Loaded", form.lb_firmware.Text);

            form.bt_program.PerformClick();
            Assert.False(form.bt_open.Enabled || form.bt_program.Enabled || form.bt_reset.Enabled);
            Wait_For(() => form.lb_firmware.Text == PROGRAMMED);

            // Flash offset 0x4000 is address 0x08004000, and a byte past the image must still hold
            // the erased value 0xFF.
            Assert.Equal(image, board.Flash.Skip(0x4000).Take(image.Length));
            Assert.Equal(0xFF, board.Flash[0x4000 + image.Length + 2]);
            Assert.True(form.bt_open.Enabled && form.bt_program.Enabled && form.bt_reset.Enabled);
            Restart_Bootloader("READY");
        }

        [Fact]
        public void Erase_Then_Start_The_Application()
        {
            Enter_Bootloader();
            form.bt_erase.PerformClick();
            Wait_For(() => form.lb_firmware.Text == "Firmware Load Status: Programming...");
            Restart_Bootloader("NONE");

            form.bt_reset.PerformClick();
            // V1.2 is SOFTWARE_VERSION_MAJOR and SOFTWARE_VERSION_MINOR of the board's application
            // release.
            Wait_For(() => form.lb_fw_version.Text == "Current Firmware Version: V1.2");
            Assert.False(form.gb_bootloader.Enabled);
        }

        [Theory]
        [InlineData(0x08004100, 1)]     /* a wrong checksum */
        [InlineData(0x08003FF0, 0)]     /* data below 0x08004000 */
        [InlineData(0x0801FFF4, 0)]     /* data past 0x0801FFFF */
        public void Bad_Line_Fails_The_Load(int address, int checksum_error)
        {
            Enter_Bootloader();
            Open_Hex(0x08004000, Image(16));
            Assert.True(form.bt_program.Enabled);

            // Worked case 0x0801FFF4: the extended record gives 0x0801 and the data record 0xFFF4,
            // so its 16 bytes end at 0x08020003, past the application area. The checksum is the
            // record's own plus checksum_error, kept to one byte.
            string line = Record(0, address & 0xFFFF, Image(32).Take(16).ToArray());
            int checksum = System.Convert.ToInt32(line.Substring(line.Length - 2), 16) + checksum_error;
            Open_Hex((uint)address & 0xFFFF0000, new byte[0], line.Substring(0, line.Length - 2) + (checksum & 0xFF).ToString("X2"));

            Assert.Equal("Firmware Load Status: File Not Loaded", form.lb_firmware.Text);
            Assert.False(form.bt_program.Enabled);
        }

        [Theory]
        [InlineData(0x04)]          /* ERROR */
        [InlineData(0x03)]          /* NACK */
        public void Error_Report_Ends_The_Update(byte command)
        {
            Enter_Bootloader();
            Open_Hex(0x08004000, Image(160));
            form.bt_program.PerformClick();

            /* GET_VERSION went out as frame 1 and came back as 2, APP_FORMAT went out as 3. */
            byte[] report = new byte[64];
            report[0] = 4;
            report[1] = command;
            report[2] = 0x05;
            // Handed to Boot_Class as if it came from the board while the update is running.
            form.Boot_Class.Boot_Report(report);

            Assert.Equal("Firmware Load Status: Programming Error", form.lb_firmware.Text);
            Assert.True(form.bt_open.Enabled && form.bt_program.Enabled && form.bt_reset.Enabled);
            Assert.Equal(0, form.pb_loadprogress.Value);
        }

        [Fact]
        public void Image_Up_To_The_Top_Of_The_Application_Area_Is_Programmed_Whole()
        {
            Enter_Bootloader();
            byte[] image = Image(256);
            /* The last 16 bytes as two short records, the upper one first. */
            Open_Hex(0x0801FF00, image.Take(240).ToArray(), Record(0, 0xFFF8, image.Skip(248).ToArray()), Record(0, 0xFFF0, image.Skip(240).Take(8).ToArray()));
            form.bt_program.PerformClick();

            Wait_For(() => form.lb_firmware.Text == PROGRAMMED);
            Assert.Equal(image, board.Flash.Skip(0x1FF00).Take(image.Length));
        }
    }
}
