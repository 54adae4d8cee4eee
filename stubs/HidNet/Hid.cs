// Stand-in for the HidNet library. There is no USB device here, so the bus this Hid watches holds
// one stand-in board (Board.cs). It has only the members that Usb_Comm calls.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Threading;

namespace HidNet
{
    public delegate void ReportEventHandler(object sender, ReportEventArgs e);

    public class ReportEventArgs : EventArgs
    {
        /// <summary>
        /// The 64-byte report, frame control first.
        /// </summary>
        public byte[] Data;

        public ReportEventArgs(byte[] data)
        {
            Data = data;
        }
    }

    public class Hid
    {
        public int[] VendorFilter;
        public int[] ProductFilter;

        public event EventHandler Plug;
        public event EventHandler Unplug;
        public event ReportEventHandler Report;

        /// <summary>
        /// The open devices that pass the filters, by their path on the bus.
        /// </summary>
        public ConcurrentDictionary<string, Device> Devices = new ConcurrentDictionary<string, Device>();

        /// <summary>
        /// Brings the bus up. The board on it plugs in from a worker thread.
        /// </summary>
        public void Init()
        {
            Board board = new Board(this);
            new Thread(() => board.Plug_In(Board.RELEASE_APPLICATION)) { IsBackground = true }.Start();
        }

        internal void Arrive(Device dev)
        {
            if ((VendorFilter != null && !VendorFilter.Contains(dev.VendorID)) || (ProductFilter != null && !ProductFilter.Contains(dev.ProductID)))
                return;

            Devices[dev.Path] = dev;
            Plug?.Invoke(dev, EventArgs.Empty);
        }

        internal void Leave(Device dev)
        {
            dev.Close();

            Device gone;
            if (Devices.TryRemove(dev.Path, out gone))
                Unplug?.Invoke(dev, EventArgs.Empty);
        }

        internal void Deliver(Device dev, byte[] report)
        {
            Report?.Invoke(dev, new ReportEventArgs(report));
        }
    }

    public class Device
    {
        private readonly Hid bus;
        private readonly Board board;
        private readonly BlockingCollection<byte[]> input_reports = new BlockingCollection<byte[]>();

        internal readonly string Path;

        public bool CanRead { get { return true; } }
        public bool CanWrite { get { return true; } }
        public int VendorID { get; private set; }
        public int ProductID { get; private set; }
        public int VersionNumber { get; private set; }

        internal Device(Hid bus, Board board, string path, int vendor_id, int product_id, int version_number)
        {
            this.bus = bus;
            this.board = board;
            Path = path;
            VendorID = vendor_id;
            ProductID = product_id;
            VersionNumber = version_number;
        }

        /// <summary>
        /// Starts handing this device's reports to Hid.Report, from a worker thread, until the device
        /// leaves the bus.
        /// </summary>
        public void AsyncReadReports()
        {
            new Thread(() =>
            {
                foreach (byte[] report in input_reports.GetConsumingEnumerable())
                    bus.Deliver(this, report);
            }) { IsBackground = true }.Start();
        }

        /// <summary>
        /// Gives one 64-byte report to the device.
        /// </summary>
        public void WriteReport(byte[] report, int timeout)
        {
            if (input_reports.IsAddingCompleted)
                throw new IOException("The device has left the bus.");
            if (report.Length != 64)
                throw new ArgumentException("A report is 64 bytes long.");

            board.Receive(this, (byte[])report.Clone());
        }

        internal void Queue_Input(byte[] report)
        {
            lock (input_reports)
            {
                if (!input_reports.IsAddingCompleted)
                    input_reports.Add(report);
            }
        }

        internal void Close()
        {
            lock (input_reports)
                input_reports.CompleteAdding();
        }
    }
}
