/*
 * Gives each UI test a fresh Form1, shown as Program.Main does, and waits for the board's startup
 * answers so that only the test's own traffic follows. Wait_For polls a condition while pumping
 * window messages, so the form can process them between test steps. Open_Hex writes an Intel HEX
 * file to a temporary path and works the Open dialog from a timer. Dispose pumps a little longer,
 * closes the form and deletes those files.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using DalnoRel;
using HidNet;
using Xunit;

namespace DalnoRel.Tests
{
    /// <summary>
    /// Shows Form1 as Program.Main does and waits until the stand-in board has plugged in and its
    /// settings and networks have been read, so nothing more comes from the board unasked.
    /// </summary>
    public abstract class Form_Test : IDisposable
    {
        internal readonly Form1 form = new Form1();
        internal readonly Board board;
        private readonly List<string> files = new List<string>();

        protected Form_Test()
        {
            form.Show();
            Wait_For(() => form.lst_networks.Items.Count == 3 && form.rtb_settings.Text.Contains("WLAN_PORT"));
            // Board.Current holds the last board built, read here once the startup traffic is
            // done.
            board = Board.Current;
        }

        internal void Wait_For(Func<bool> condition)
        {
            DateTime deadline = DateTime.Now.AddSeconds(15);
            // Polls for up to 15 seconds. DoEvents lets the form handle queued messages meanwhile,
            // and a timeout fails the test with the form's log.
            while (!condition())
            {
                Assert.True(DateTime.Now < deadline, "timed out; log:\n" + form.rtb_log.Text);
                Application.DoEvents();
                Thread.Sleep(5);
            }
        }

        internal void Enter_Bootloader()
        {
            form.bt_reset_to_loader.PerformClick();
            Wait_For(() => form.gb_bootloader.Enabled);
        }

        /// <summary>
        /// Writes a HEX file (an extended linear address record, 16-byte data records, EOF) and opens
        /// it with bt_open, filling the Open dialog as a user does.
        /// </summary>
        internal void Open_Hex(uint address, byte[] image, params string[] extra_lines)
        {
            // The type 4 record holds the top 16 address bits, so 0x08004000 gives bytes 08 00.
            // Each data record holds only the low 16 bits, so an image must stay inside one 64 KiB
            // segment.
            var lines = new List<string> { Record(4, 0, new byte[] { (byte)(address >> 24), (byte)(address >> 16) }) };
            for (int i = 0; i < image.Length; i += 16)
                lines.Add(Record(0, (int)(address + i) & 0xFFFF, image.Skip(i).Take(16).ToArray()));
            lines.AddRange(extra_lines);
            lines.Add(Record(1, 0, new byte[0]));

            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".hex");
            File.WriteAllText(path, string.Join("\n", lines) + "\n");
            files.Add(path);

            // The timer polls every 100 ms because the click below does not return while the modal
            // dialog is open; the first empty combo box is taken as the file name box.
            var timer = new System.Windows.Forms.Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Text == "Open");
                if (dialog == null)
                    return;
                timer.Stop();
                All_Controls(dialog).OfType<ComboBox>().First(c => c.Text == "").Text = path;
                All_Controls(dialog).OfType<Button>().First(b => b.Text == "Open").PerformClick();
            };
            timer.Start();
            form.bt_open.PerformClick();
        }

        internal static string Record(int type, int address, byte[] data)
        {
            var bytes = new List<byte> { (byte)data.Length, (byte)(address >> 8), (byte)address, (byte)type };
            bytes.AddRange(data);
            // The checksum is the two's complement of the byte sum: the EOF record 00 00 00 01
            // sums to 1 and gets FF.
            byte checksum = (byte)(0x100 - bytes.Sum(b => b));
            return ":" + string.Concat(bytes.Select(b => b.ToString("X2"))) + checksum.ToString("X2");
        }

        internal static byte[] Image(int length)
        {
            var image = new byte[length];
            // Seeded by length, so equal lengths give equal bytes.
            new Random(length).NextBytes(image);
            return image;
        }

        private static IEnumerable<Control> All_Controls(Control parent)
        {
            foreach (Control child in parent.Controls)
            {
                yield return child;
                foreach (Control grandchild in All_Controls(child))
                    yield return grandchild;
            }
        }

        public void Dispose()
        {
            // Pumps messages for at least 300 ms before closing, so replies still queued reach the
            // form first.
            for (int i = 0; i < 60; i++)
            {
                Application.DoEvents();
                Thread.Sleep(5);
            }
            form.Close();
            form.Dispose();
            foreach (string path in files)
                File.Delete(path);
        }
    }
}
