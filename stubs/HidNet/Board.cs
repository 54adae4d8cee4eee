// Stand-in for the board itself (vendor 0x0483, product 0xA197), the one device on the stand-in HID
// bus. It plugs in at start with release 0x0100 (its application) and answers the reports it gets in
// the layout Usb_Comm uses: frame control in byte 0, command in byte 1, payload from byte 2 and a
// CRC-16 over bytes 0..61, low byte first in bytes 62..63.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;

namespace HidNet
{
    public class Board
    {
        internal const int RELEASE_BOOTLOADER = 0x0001;
        internal const int RELEASE_APPLICATION = 0x0100;

        private const int VENDOR_ID = 0x0483;
        private const int PRODUCT_ID = 0xA197;
        private const byte HARDWARE_VERSION = 1;
        private const byte SOFTWARE_VERSION_MAJOR = 1;
        private const byte SOFTWARE_VERSION_MINOR = 2;

        public const uint FLASH_BASE_ADDRESS = 0x08000000;
        public const uint APPLICATION_START_ADDRESS = 0x08004000;
        public const uint APPLICATION_END_ADDRESS = 0x0801FFFF;
        public const uint APPLICATION_NONE = 0xFFFFFFFF;
        public const uint APPLICATION_READY = 0;

        /* Bootloader: commands it takes, reports it sends, error codes */
        private const byte BL_SYNCE_FC = 0x01, BL_GET_VERSION = 0x02, BL_APP_FORMAT = 0x03, BL_APP_WRITE = 0x04;
        private const byte BL_END_UPDATE = 0x06, BL_RESET_TO_APP = 0x07, BL_RESET = 0x08;
        private const byte BL_VERSION = 0x01, BL_ACK = 0x02, BL_ERROR = 0x04;
        private const byte BL_ERROR_DATA_ALIGNMENT = 0x02, BL_ERROR_ADDRESS_TOO_HIGH = 0x03, BL_ERROR_ADDRESS_TOO_LOW = 0x04, BL_ERROR_COMMAND = 0x08;

        /* Application: commands it takes; WLAN_SSID..WLAN_PORT come back under the same numbers */
        private const byte AP_GET_VERSION = 0x0A, AP_RESET_TO_LOADER = 0x0B, AP_RESET = 0x0C, AP_ACTION = 0x0D, AP_SEND_STRING = 0x0E;
        private const byte AP_WLAN_SSID = 0x0F, AP_WLAN_PASS = 0x10, AP_WLAN_HOST = 0x11, AP_WLAN_PORT = 0x12;
        private const byte AP_WLAN_SET_MODE = 0x13, AP_WLAN_SAVE = 0x14, AP_WLAN_LOAD = 0x15, AP_WLAN_USE_DEFAULTS = 0x16, AP_WLAN_PRINT = 0x17;
        private const byte AP_VERSION = 0x06, AP_ACK = 0x07, AP_ERROR = 0x09, AP_DEBUG = 0x0B, AP_WLAN_OK = 0x0D, AP_WLAN_PRINT_SCAN = 0x13;
        private const byte AP_ERROR_COMMAND = 0x0C;

        /// <summary>
        /// The networks its radio sees.
        /// </summary>
        private static readonly string[] Networks = { "Workshop-AP", "Guest-2G", "Lab-5G" };

        /// <summary>
        /// The board on the bus that was brought up last.
        /// </summary>
        public static Board Current { get; private set; }

        /// <summary>
        /// Its flash, from FLASH_BASE_ADDRESS up to APPLICATION_END_ADDRESS.
        /// </summary>
        public readonly byte[] Flash = Enumerable.Repeat((byte)0xFF, 128 * 1024).ToArray();
        public uint Application_Status = APPLICATION_READY;

        private readonly Hid bus;
        private Device device;
        private int plug_count;

        /// <summary>
        /// The Wi-Fi and server settings, each by its command, as the payload (bytes 2..61) that set it.
        /// </summary>
        private Dictionary<byte, byte[]> working_settings = Default_Settings();
        private Dictionary<byte, byte[]> stored_settings = Default_Settings();

        internal Board(Hid bus)
        {
            this.bus = bus;
            Current = this;
        }

        private static Dictionary<byte, byte[]> Default_Settings()
        {
            byte[] host = Encoding.ASCII.GetBytes("link.hubsvc.example");
            return new Dictionary<byte, byte[]>
            {
                { AP_WLAN_SSID, new byte[] { 0x01, 0 } },                                 /* smart config */
                { AP_WLAN_PASS, new byte[] { 0, 0 } },                                    /* no password */
                { AP_WLAN_HOST, new byte[] { 0x02, (byte)host.Length }.Concat(host).ToArray() }, /* domain */
                { AP_WLAN_PORT, new byte[] { 5000 >> 8, 5000 & 0xFF } },
            };
        }

        internal void Plug_In(int release)
        {
            device = new Device(bus, this, "board-" + (++plug_count), VENDOR_ID, PRODUCT_ID, release);
            bus.Arrive(device);
        }

        /// <summary>
        /// Leaves the bus and comes back with the other release, from a worker thread.
        /// </summary>
        private void Restart(int release)
        {
            new Thread(() =>
            {
                bus.Leave(device);
                Thread.Sleep(200);
                Plug_In(release);
            }) { IsBackground = true }.Start();
        }

        internal void Receive(Device from, byte[] report)
        {
            if (from.VersionNumber == RELEASE_BOOTLOADER)
                Bootloader_Command(from, report);
            else
                Application_Command(from, report);
        }

        private void Bootloader_Command(Device from, byte[] report)
        {
            /* Every answer carries the frame number of the command plus one. */
            byte fc = (byte)(report[0] + 1);

            switch (report[1])
            {
                case BL_SYNCE_FC:
                    Send(from, fc, BL_ACK);
                    break;
                case BL_GET_VERSION:
                    Send(from, fc, BL_VERSION, 0, HARDWARE_VERSION, 1, (byte)Application_Status, (byte)(Application_Status >> 8), (byte)(Application_Status >> 16), (byte)(Application_Status >> 24));
                    break;
                case BL_APP_FORMAT:
                    for (uint i = APPLICATION_START_ADDRESS - FLASH_BASE_ADDRESS; i < Flash.Length; i++)
                        Flash[i] = 0xFF;
                    Application_Status = APPLICATION_NONE;
                    Send(from, fc, BL_ACK);
                    break;
                case BL_APP_WRITE:
                    {
                        int words = report[2];
                        uint address = BitConverter.ToUInt32(report, 3);

                        if (address < APPLICATION_START_ADDRESS)
                            Send(from, fc, BL_ERROR, BL_ERROR_ADDRESS_TOO_LOW);
                        else if (address + words * 4 - 1 > APPLICATION_END_ADDRESS)
                            Send(from, fc, BL_ERROR, BL_ERROR_ADDRESS_TOO_HIGH);
                        else if (address % 4 != 0)
                            Send(from, fc, BL_ERROR, BL_ERROR_DATA_ALIGNMENT);
                        else
                        {
                            Array.Copy(report, 7, Flash, address - FLASH_BASE_ADDRESS, words * 4);
                            Send(from, fc, BL_ACK);
                        }
                        break;
                    }
                case BL_END_UPDATE:
                    Application_Status = APPLICATION_READY;
                    Send(from, fc, BL_ACK);
                    break;
                case BL_RESET_TO_APP:
                    Restart(RELEASE_APPLICATION);
                    break;
                case BL_RESET:
                    Restart(RELEASE_BOOTLOADER);
                    break;
                default:
                    Send(from, fc, BL_ERROR, BL_ERROR_COMMAND);
                    break;
            }
        }

        private void Application_Command(Device from, byte[] report)
        {
            byte cmd = report[1];
            byte[] payload = report.Skip(2).Take(60).ToArray();

            switch (cmd)
            {
                case AP_GET_VERSION:
                    Send(from, 0, AP_VERSION, 0xFF, HARDWARE_VERSION, SOFTWARE_VERSION_MAJOR, SOFTWARE_VERSION_MINOR);
                    break;
                case AP_RESET_TO_LOADER:
                    Restart(RELEASE_BOOTLOADER);
                    break;
                case AP_RESET:
                    Restart(RELEASE_APPLICATION);
                    break;
                case AP_ACTION:
                    Send(from, 0, AP_ACK);
                    break;
                case AP_SEND_STRING:
                    {
                        /* The text ends at the first NUL; a DEBUG report holds 59 bytes of it. */
                        byte[] text = payload.TakeWhile(b => b != 0).Take(59).ToArray();
                        Send(from, 0, AP_DEBUG, new byte[] { (byte)text.Length }.Concat(text).ToArray());
                        Send(from, 0, AP_ACK);
                        break;
                    }
                case AP_WLAN_SSID:
                case AP_WLAN_PASS:
                case AP_WLAN_HOST:
                case AP_WLAN_PORT:
                    working_settings[cmd] = payload;
                    Send(from, 0, AP_WLAN_OK);
                    break;
                case AP_WLAN_SET_MODE:
                    Send(from, 0, AP_WLAN_OK);
                    if (payload[0] != 0)
                    {
                        foreach (string network in Networks)
                            Send(from, 0, AP_WLAN_PRINT_SCAN, new byte[] { (byte)network.Length }.Concat(Encoding.ASCII.GetBytes(network)).ToArray());
                    }
                    break;
                case AP_WLAN_SAVE:
                    stored_settings = new Dictionary<byte, byte[]>(working_settings);
                    Send(from, 0, AP_WLAN_OK);
                    break;
                case AP_WLAN_LOAD:
                    working_settings = new Dictionary<byte, byte[]>(stored_settings);
                    Send(from, 0, AP_WLAN_OK);
                    break;
                case AP_WLAN_USE_DEFAULTS:
                    working_settings = Default_Settings();
                    Send(from, 0, AP_WLAN_OK);
                    break;
                case AP_WLAN_PRINT:
                    foreach (byte setting in new[] { AP_WLAN_SSID, AP_WLAN_PASS, AP_WLAN_HOST, AP_WLAN_PORT })
                        Send(from, 0, setting, working_settings[setting]);
                    break;
                default:
                    Send(from, 0, AP_ERROR, AP_ERROR_COMMAND);
                    break;
            }
        }

        private static void Send(Device to, byte fc, byte cmd, params byte[] payload)
        {
            byte[] report = new byte[64];
            report[0] = fc;
            report[1] = cmd;
            Array.Copy(payload, 0, report, 2, payload.Length);

            ushort crc = Crc16(report, 62);
            report[62] = (byte)crc;
            report[63] = (byte)(crc >> 8);

            to.Queue_Input(report);
        }

        /// <summary>
        /// CRC-16 with polynomial 0x3D65 and initial value 0: the bits go in MSB first, followed by 16
        /// zero bits, and the result is inverted.
        /// </summary>
        private static ushort Crc16(byte[] data, int length)
        {
            int crc = 0;
            for (int bit = 0; bit < (length + 2) * 8; bit++)
            {
                int data_bit = bit < length * 8 ? (data[bit / 8] >> (7 - bit % 8)) & 1 : 0;
                bool carry = (crc & 0x8000) != 0;
                crc = ((crc << 1) | data_bit) & 0xFFFF;
                if (carry)
                    crc ^= 0x3D65;
            }
            return (ushort)(crc ^ 0xFFFF);
        }
    }
}
