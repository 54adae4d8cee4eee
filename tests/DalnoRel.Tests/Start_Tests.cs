/*
 * Checks that the inherited form's log starts with the plug line, mentions app mode, and shows
 * firmware version V1.2.
 */
using Xunit;

namespace DalnoRel.Tests
{
    public class Start_Tests : Form_Test
    {
        [Fact]
        public void Board_Plugs_In_And_Shows_Its_Version()
        {
            // The plug line must come first in the log; appearing anywhere later fails this
            // assertion.
            Assert.StartsWith("PLUG\n", form.rtb_log.Text);
            Assert.Contains("In APP Mode\n", form.rtb_log.Text);
            Assert.Equal("Current Firmware Version: V1.2", form.lb_fw_version.Text);
        }
    }
}
