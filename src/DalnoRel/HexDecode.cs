using System;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace DalnoRel
{
    /// <summary>
    /// Reads an Intel HEX file into a RAM mirror of the whole 128 KB flash and then hands the
    /// application region out in chunks for the update. Bytes the file never touches stay 0xFF,
    /// like erased flash.
    /// </summary>
    class HexDecode
    {
        private const uint MCU_FLASH_SIZE = (128 * 1024);
        private const uint MCU_FLASH_BASE_ADDRESS = (0x08000000);
        /// <summary>
        /// With a 0x08000000 base and 128 KB of flash, the last valid address is 0x0801FFFF.
        /// </summary>
        private const uint MCU_FLASH_MAX_ADDRESS = (MCU_FLASH_BASE_ADDRESS + MCU_FLASH_SIZE - 1);

	    private const uint MCU_FLASH_PAGE_SIZE = (1 * 1024);

	    private const uint MCU_FLASH_BOOTLOADER_START_ADDRESS = (0x08000000);
	    /// <summary>
	    /// The first 15 KB belong to the bootloader, then 1 KB of flags, so the application starts
	    /// at 0x08004000.
	    /// </summary>
	    private const uint MCU_FLASH_BOOTLOADER_END_ADDRESS = (MCU_FLASH_BOOTLOADER_START_ADDRESS + (15 * 1024) - 1);
	    private const uint MCU_FLASH_SYSETEM_FLAGS_START_ADDRESS = (MCU_FLASH_BOOTLOADER_END_ADDRESS + 1);
	    private const uint MCU_FLASH_SYSETEM_FLAGS_END_ADDRESS = (MCU_FLASH_SYSETEM_FLAGS_START_ADDRESS + (1 * 1024) - 1);
	    private const uint MCU_FLASH_APPLICATION_START_ADDRESS = (MCU_FLASH_SYSETEM_FLAGS_END_ADDRESS + 1);
	    private const uint MCU_FLASH_APPLICATION_END_ADDRESS = MCU_FLASH_MAX_ADDRESS;
	    /// <summary>
	    /// The boot region plus the flags page is 16 KB, which is the mirror offset where the
	    /// application begins.
	    /// </summary>
	    private const uint MCU_BOOT_REGION_SIZE = (16*1024);
	    public Form1 Visual;
        /// <summary>
        /// This holds the upper 16 address bits from the last type 04 record, and it stays in force
        /// for every data record that follows.
        /// </summary>
        private uint Extended_Address = 0;
	    /// <summary>
	    /// This is an offset into memory_mirror, not a flash address. The flash address is this
	    /// value plus MCU_FLASH_BASE_ADDRESS.
	    /// </summary>
	    uint current_read_address = MCU_BOOT_REGION_SIZE;
	    byte[] memory_mirror = new byte[MCU_FLASH_SIZE];

	    public HexDecode(Form1 forma)
	    {
            Visual = forma;
	    }
	
	    /// <summary>
	    /// Call this before a new update so the chunking restarts at the application start and an
	    /// old extended address cannot shift the next file.
	    /// </summary>
	    public void Hex_Reset()
	    {
            current_read_address = MCU_BOOT_REGION_SIZE;
            Extended_Address = 0;
	    }
	
	
	    /// <summary>
	    /// This builds one packet: a word count in [0], the flash address little endian in [1..4],
	    /// then the data. It returns the packet length, or 0xFF when no non-erased word is left,
	    /// and in that case it also rewinds for the next run.
	    /// </summary>
	    public byte Get_Data_Pack(out byte[] program_data, byte length)
	    {
		    program_data = new byte[length + 5];
		
		
		    bool data_available = false;
		    uint i;
            // Runs of all-0xFF words are skipped so blank flash is never sent. The read position
            // only moves in steps of 4, so it stays word aligned.
            for (i = current_read_address; i < (MCU_FLASH_SIZE - 1); i += 4)
            {
			    if(memory_mirror[i] == 0xFF && memory_mirror[i + 1] == 0xFF && memory_mirror[i + 2] == 0xFF && memory_mirror[i + 3] == 0xFF)
				    current_read_address += 4;
			    else
			    {
				    data_available = true;
				    break;
			    }
		    }

            if (!data_available)
		    {
			    current_read_address = MCU_BOOT_REGION_SIZE;
                Visual.pb_loadprogress.Value = 100;
			    return 0xFF;
		    }

		    uint flash_address;
		
		    // This branch handles the tail, where a full chunk would run past the end of the
		    // mirror. It sends what is left and moves current_read_address to the end.
		    if((current_read_address + length) > (MCU_FLASH_SIZE -1))
		    {
			    Console.WriteLine("Warning: Flash End Reched");
			    flash_address = (current_read_address + MCU_FLASH_BASE_ADDRESS);
		
			    program_data[0] = (byte)((MCU_FLASH_SIZE - current_read_address) / 4);
		
			    program_data[1] =  (byte)(flash_address);
			    program_data[2] =  (byte)(flash_address >> 8);
			    program_data[3] =  (byte)(flash_address >> 16);
			    program_data[4] =  (byte)(flash_address >> 24);

                Array.Copy(memory_mirror, current_read_address, program_data, 5, (int) (MCU_FLASH_SIZE - current_read_address));
			    current_read_address = MCU_FLASH_SIZE;
			    // 114688 is 128 KB minus the 16 KB boot region, which is the size of the
			    // application area. For example, an offset of 0x4000 + 57344 gives 50 %.
			    Visual.pb_loadprogress.Value = (int)((current_read_address - MCU_BOOT_REGION_SIZE) * 100 / 114688);
			    return (byte)(program_data[0] * 4 + 5);
		    }
		
		    flash_address = (current_read_address + MCU_FLASH_BASE_ADDRESS);
		
		    // The length is meant to be a multiple of 4, because the count sent is in 32-bit
		    // words. A length of 16 gives 4.
		    program_data[0] = (byte)(length / 4);

		    program_data[1] = (byte)(flash_address);
		    program_data[2] = (byte)(flash_address >> 8);
		    program_data[3] = (byte)(flash_address >> 16);
            program_data[4] = (byte)(flash_address >> 24);

            Array.Copy(memory_mirror, current_read_address, program_data, 5, length);

		    // This moves past the data just sent. The next call starts here and then skips any
		    // blank words that follow.
		    current_read_address += length;
            Visual.pb_loadprogress.Value = (int)((current_read_address - MCU_BOOT_REGION_SIZE) * 100 / 114688);
		    return (byte)(length + 5);
	    }
	
	    /// <summary>
	    /// Asks the user for a .hex file and fills the mirror from it. It returns true only when an
	    /// EOF record is reached. Reading stops at the first line whose code is above 3, and then
	    /// returns false.
	    /// </summary>
	    public Boolean Load_Hex_File()
	    {
		    Stream Input_Stream = null;
		    OpenFileDialog open_file_dialog = new OpenFileDialog();

		    open_file_dialog.Filter = "HEX Files (*.hex)|*.hex";
		    open_file_dialog.FilterIndex = 1;
		    open_file_dialog.RestoreDirectory = true;

		    if (open_file_dialog.ShowDialog() == DialogResult.OK)
		    {
                try
                {
                    if ((Input_Stream = open_file_dialog.OpenFile()) != null)
                    {
                        using (Input_Stream)
                        {
                            Byte[] read_buffer = new Byte[Input_Stream.Length];
                            int remaining_bytes = (int) Input_Stream.Length;
                            int buffer_index = 0;
                            string HexLineString = null;

                            // The mirror is set to 0xFF before parsing so data from an earlier
                            // file cannot leak into this image.
                            for (int i = 0; i < memory_mirror.Length; i++)
                                memory_mirror[i] = 0xFF;

                            while (remaining_bytes > 0)
                            {
                                // The file is read one byte at a time. Each byte is added to the
                                // current line text, and the line is parsed when LF (0x0A)
                                // arrives.
                                int bytes_read = Input_Stream.Read(read_buffer, buffer_index, 1);

                                HexLineString = HexLineString + (char)read_buffer[buffer_index];

                                if (read_buffer[buffer_index] == 0x0A)
                                {
                                    uint Total_Address = 0;
                                    Byte[] Program_Data = null;
                                    byte HexLineType;

                                    HexLineType = ProcessHexLine(HexLineString, out Total_Address, out Program_Data);

                                    if (HexLineType == 0)
                                    {
                                        // A data line copies only the record's own bytes, so a
                                        // short record cannot blank bytes that another record
                                        // loaded. The offset is relative to the flash base, so
                                        // Total_Address must already lie within flash, and
                                        // ProcessHexLine checks this.
                                        Array.Copy(Program_Data, 0, memory_mirror, (int) (Total_Address - MCU_FLASH_BASE_ADDRESS), Program_Data.Length);
                                    }
                                    else if (HexLineType == 1)
                                    {
                                        /* Extended Record */
                                        Console.WriteLine("Extended Record");
                                    }
                                    else if (HexLineType == 2)
                                    {
                                        /*End of File record*/
                                        Console.WriteLine("EOF Record");
                                        Input_Stream.Close();
                                        return true;
                                    }
                                    else if (HexLineType == 3)
                                        Console.WriteLine("Not a HEX line");
                                    else if (HexLineType == 4)
                                        Console.WriteLine("Too much data in HEX line");
                                    else if (HexLineType == 5)
                                        Console.WriteLine("CRC did not mach expected");
                                    else if (HexLineType == 6)
                                        Console.WriteLine("Data record was not 32-bit word aligned");
                                    else if (HexLineType == 7)
                                        Console.WriteLine("Invalid address - below base - don't program the requested address");
                                    else if (HexLineType == 8)
                                        Console.WriteLine("Invalid address - above max - don't program the requested address\n");
                                    else if (HexLineType == 9)
                                        Console.WriteLine("Wrong Record Type somethings terabbly wrong");

                                    // Codes 0 to 3 keep the read going, so a line that does not
                                    // start with ':' is skipped, not fatal. Codes 4 and up end the
                                    // load.
                                    if (HexLineType > 3)
                                    {
                                        Input_Stream.Close();
                                        return false;
                                    }
                                    HexLineString = null;
                                }

                                if (bytes_read == 0)
                                    break;

                                buffer_index += bytes_read;
                                remaining_bytes -= bytes_read;
                            }

                            Input_Stream.Close();
                        }
                    }
                }
                catch (Exception ex)
                {
                    Console.WriteLine("Error: Could not read file from disk. Original error: " + ex.Message);
                }
		    }
		    return false;
	    }
	
	    /// <summary>
	    /// Decodes one ASCII HEX line. It returns 0 for data, 1 for an extended or start address
	    /// record, 2 for EOF, 3 when there is no ':', 4 for more than 16 bytes, 5 for a checksum
	    /// mismatch, 6 when the data is not a multiple of 4, 7 when it is below the application
	    /// area, 8 when it is above it, and 9 for an unknown record type.
	    /// </summary>
	    byte ProcessHexLine(string HexLineString, out uint Total_Address, out Byte[] Program_Data)
	    {
		    Total_Address = 0;

            // A data record's buffer is cut to its own length before it is returned.
            Program_Data = new Byte[] { 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF };
		
		    ASCIIEncoding encoding = new ASCIIEncoding();
		    Byte [] Hex_Line = encoding.GetBytes(HexLineString);

		    uint byte_num = 0;
		
		    if(Hex_Line[byte_num++] != ':')
		    {
			    /* Lets Do Nothing and Log And Return */
			    return 3;
		    }

		    /*Get the amount of data in the hex line. */
		    Byte Hex_Data_Num_Upper_Nibble = Hex_Line[byte_num++];
            Byte Hex_Data_Num_Lower_Nibble = Hex_Line[byte_num++];

            Byte Program_Hex_Data_Length = AsciiToHexByte(Hex_Data_Num_Upper_Nibble, Hex_Data_Num_Lower_Nibble);

		    /* Copy the address data. */
		    /* Remember that HEX lines encode address MSB first (big endian). */

		    Byte HEX_Address_U_Msb = Hex_Line[byte_num++];
		    Byte HEX_Address_U_Lsb = Hex_Line[byte_num++];
		    Byte HEX_Address_L_Msb = Hex_Line[byte_num++];
		    Byte HEX_Address_L_Lsb = Hex_Line[byte_num++];

	        // The record address is 16 bits and big endian. For example, "4000" gives 0x4000.
	        uint Address_Offset = (uint)(((AsciiToHexByte(HEX_Address_U_Msb, HEX_Address_U_Lsb)) << 8) + AsciiToHexByte(HEX_Address_L_Msb, HEX_Address_L_Lsb));

		    /* Hex line record type */
		    Byte HEX_Line_Type_Upper_Nibble = Hex_Line[byte_num++];
		    Byte HEX_Line_Type_Lower_Nibble = Hex_Line[byte_num++];

		    Byte HEX_Line_Record_Type = AsciiToHexByte(HEX_Line_Type_Upper_Nibble, HEX_Line_Type_Lower_Nibble);
            /* Copy the correct amount of data from the hex line to our program buffer. */
		    if(Program_Hex_Data_Length > 0)
		    {
			    // The output buffer holds 16 bytes, so longer records are rejected before the loop
			    // can overrun it.
			    if(Program_Hex_Data_Length > 16)
			    {
				    /* Lets Do Nothing and Log And Return */
				    return 4;
			    }
			
			    bool upper_nibble_done = false;
			    uint Data_Byte_Count = 0;
			    byte Data_Nibble_High = 0;
			    byte Data_Nibble_Low = 0;
			
			    // Each pass reads one ASCII character. A byte is stored only after both characters
			    // of a pair have been read.
			    do
			    {
				    /* The data bytes are stored as ascii numeric encoded bytes.  Thus, an actual data byte of value 0x10 would be stored as 0x31, 0x30.  This string encoding must be parsed. */

				    /*ascii encoded data is stored MSB first.  Ex. 0x10 is stored as 0x31, 0x30.  So, we have to bump up the nibbles appropriately to make the actual byte value. */
				    if(!upper_nibble_done)
				    {
					    Data_Nibble_High = Hex_Line[byte_num++];
					    upper_nibble_done = true;
				    }
				    else
				    {
					    Data_Nibble_Low = Hex_Line[byte_num++];
					    Program_Data[Data_Byte_Count++] = AsciiToHexByte(Data_Nibble_High, Data_Nibble_Low);
					    upper_nibble_done = false;
				    }
			    }
			    while(Data_Byte_Count != Program_Hex_Data_Length);
		    }

            /* Fetch the two checksum bytes. */
            Byte Checksum_Upper_Nibble = Hex_Line[byte_num++];
            Byte Checksum_Lower_Nibble = Hex_Line[byte_num++];

            Byte Hex_Line_Checksum = AsciiToHexByte(Checksum_Upper_Nibble, Checksum_Lower_Nibble);
            
		    /* Now, ascii to hex conversions are complete.  In particualr, we have extracted all of the required HEX line data fields from the HEX line.  */
		    /* We have available, in our hex line decoded data buffer: */
		    /* Program_Hex_Data_Length */
		    /* HEX_Line_Record_Type */
		    /* Address_Offset */
		    /* Program_Data[] */
		    /* Hex_Line_Checksum */

		    /* Run a checksum to verify that the data is OK. */

		    /* Compute checksum */
		    Byte Expected_Checksum = (Byte)((Program_Hex_Data_Length) +
		    (Address_Offset & 0xFF) + ((Address_Offset >> 8) & 0xFF) + HEX_Line_Record_Type);
		
		    for(uint i = 0; i < Program_Hex_Data_Length; i++)
			    Expected_Checksum += Program_Data[i];
		    Expected_Checksum ^= 0xFF;
		    Expected_Checksum += 1;
		
		    if(Expected_Checksum != Hex_Line_Checksum)
		    {
			    /* Error! the HEX line does not contain the exptected bytes */
			    return 5;
		    }
		
		    /* Decode the type of HEX line - program data, extended (our program data can span 64kB), or EOF (end of HEX file data) */
		    /* Generate the 32-bit "total address" for the next page of flash which will be programmed. */
            switch(HEX_Line_Record_Type)
		    {
			    case 0x00: /* Data program records */
				    // Example: extended address 0x0800 with offset 0x4000 gives 0x08004000.
				    Total_Address = (Extended_Address << 16) + Address_Offset;
				
				    if((Program_Hex_Data_Length % 4) != 0)
				    {
					    /* Hex file data isn't 32-bit word aligned?  It probably should be. */
					    return 6;
				    }

				    if(Total_Address < MCU_FLASH_APPLICATION_START_ADDRESS)
				    {
					    /* Error: data address below the allowable application region */
					    return 7;
				    }

				    if((Total_Address + Program_Hex_Data_Length - 1) > MCU_FLASH_APPLICATION_END_ADDRESS)
				    {
					    /* Error: data address above the allowable application region */
					    return 8;
				    }
				    Array.Resize(ref Program_Data, Program_Hex_Data_Length);
				    return 0;

			    case 0x01: /* End of file */
				    /* The end of the HEX file was reached. */
				
				    return 2;
			
			    case 0x04:	/* Extended Linear Address Records -- sets the (upper bits of the) basic address for the following program data */
				    /* Obtain the 16-bit Extended Address.  This goes into the high 16-bits when deriving the 32-bit total address. */
				    Extended_Address = (uint)((Program_Data[0] << 8) + Program_Data[1]);
				
				    return 1;
			    case 0x05:	/*Start Linear Address Records */
				    /* Do nothing. */
				
				    return 1;
			    default:
				    /* Lets Do Nothing and Log And Return */
				    return 9;
		    }
	    }
	
	    byte AsciiToHexByte(byte m, byte l)
	    {
		    return (byte)((AsciiToHexNibble(m) << 4) | AsciiToHexNibble(l));
	    }
	
	    /// <summary>
	    /// A character that is not a hex digit decodes as 0 and raises no error. A corrupted line
	    /// is then caught only by the checksum.
	    /// </summary>
	    byte AsciiToHexNibble(byte data)
	    {
		    if((data >= '0') && (data <= '9'))
			    return (byte)(data - '0');
		    else if((data >= 'A') && (data <= 'F'))
			    return (byte)((data - 'A') + 0x0A);
		    else if((data >= 'a') && (data <= 'f'))
			    return (byte)((data-'a') + 0x0A);
		    else
			    return 0x00;
	    }
    }
}
