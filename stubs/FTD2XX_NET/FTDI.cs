// Stand-in for FTDI's managed wrapper FTD2XX_NET (the USB bridge driver cannot be had here).
// Only the members the program's clsFTDI calls. It behaves as one FT232H whose MPSSE engine is
// wired to the stand-in board in SimBoard.cs: Write decodes the MPSSE commands, the bytes clocked
// in are queued and served by Read / GetRxBytesAvailable. Opening powers up the board that the
// environment variable DM_BOARD describes (see SimBoard).
using System.Collections.Generic;
using FTD2XX_NET.Sim;

namespace FTD2XX_NET
{
    public class FTDI
    {
        public enum FT_STATUS
        {
            FT_OK = 0,
            FT_INVALID_HANDLE,
            FT_DEVICE_NOT_FOUND,
            FT_DEVICE_NOT_OPENED,
            FT_IO_ERROR,
            FT_INSUFFICIENT_RESOURCES,
            FT_INVALID_PARAMETER,
            FT_INVALID_BAUD_RATE,
            FT_DEVICE_NOT_OPENED_FOR_ERASE,
            FT_DEVICE_NOT_OPENED_FOR_WRITE,
            FT_FAILED_TO_WRITE_DEVICE,
            FT_EEPROM_READ_FAILED,
            FT_EEPROM_WRITE_FAILED,
            FT_EEPROM_ERASE_FAILED,
            FT_EEPROM_NOT_PRESENT,
            FT_EEPROM_NOT_PROGRAMMED,
            FT_INVALID_ARGS,
            FT_OTHER_ERROR = 17,
        }

        public class FT_PURGE
        {
            public const byte FT_PURGE_RX = 0x01;
            public const byte FT_PURGE_TX = 0x02;
        }

        public class FT_BIT_MODES
        {
            public const byte FT_BIT_MODE_RESET = 0x00;
            public const byte FT_BIT_MODE_MPSSE = 0x02;
        }

        private bool open;
        private byte bitMode;
        private readonly Queue<byte> rx = new Queue<byte>();

        public bool IsOpen
        {
            get { return open; }
        }

        public FT_STATUS OpenByIndex(uint index)
        {
            if (open)
            {
                return FT_STATUS.FT_DEVICE_NOT_OPENED;
            }
            if (index != 0)
            {
                return FT_STATUS.FT_DEVICE_NOT_FOUND;
            }
            SimBoard.PowerUp();
            open = true;
            bitMode = FT_BIT_MODES.FT_BIT_MODE_RESET;
            rx.Clear();
            return FT_STATUS.FT_OK;
        }

        public FT_STATUS Close()
        {
            if (!open)
            {
                return FT_STATUS.FT_DEVICE_NOT_OPENED;
            }
            open = false;
            return FT_STATUS.FT_OK;
        }

        public FT_STATUS ResetDevice()
        {
            return open ? FT_STATUS.FT_OK : FT_STATUS.FT_DEVICE_NOT_OPENED;
        }

        public FT_STATUS Purge(uint purgemask)
        {
            if (open && (purgemask & FT_PURGE.FT_PURGE_RX) != 0)
            {
                rx.Clear();
            }
            return open ? FT_STATUS.FT_OK : FT_STATUS.FT_DEVICE_NOT_OPENED;
        }

        /// <summary>
        /// The timeouts are ignored in this stub, so Read never waits and returns at once with
        /// whatever is queued. FTDI's driver waits up to the read timeout for the bytes asked for.
        /// </summary>
        public FT_STATUS SetTimeouts(uint ReadTimeout, uint WriteTimeout)
        {
            return open ? FT_STATUS.FT_OK : FT_STATUS.FT_DEVICE_NOT_OPENED;
        }

        public FT_STATUS SetLatency(byte Latency)
        {
            return open ? FT_STATUS.FT_OK : FT_STATUS.FT_DEVICE_NOT_OPENED;
        }

        public FT_STATUS SetBitMode(byte Mask, byte BitMode)
        {
            if (!open)
            {
                return FT_STATUS.FT_DEVICE_NOT_OPENED;
            }
            bitMode = BitMode;
            return FT_STATUS.FT_OK;
        }

        public FT_STATUS Write(byte[] dataBuffer, int numBytesToWrite, ref uint numBytesWritten)
        {
            numBytesWritten = 0;
            if (!open)
            {
                return FT_STATUS.FT_DEVICE_NOT_OPENED;
            }
            // Outside MPSSE mode the bytes are counted as written but go nowhere and queue no
            // answer. The driver would send them out in the current mode.
            if (bitMode == FT_BIT_MODES.FT_BIT_MODE_MPSSE)
            {
                SimBoard.Mpsse(dataBuffer, numBytesToWrite, rx);
            }
            numBytesWritten = (uint)numBytesToWrite;
            return FT_STATUS.FT_OK;
        }

        // As the real one: returns FT_OK also when fewer bytes than asked for were there.
        public FT_STATUS Read(byte[] dataBuffer, uint numBytesToRead, ref uint numBytesRead)
        {
            numBytesRead = 0;
            if (!open)
            {
                return FT_STATUS.FT_DEVICE_NOT_OPENED;
            }
            while (numBytesRead < numBytesToRead && numBytesRead < dataBuffer.Length && rx.Count > 0)
            {
                dataBuffer[numBytesRead++] = rx.Dequeue();
            }
            return FT_STATUS.FT_OK;
        }

        public FT_STATUS GetRxBytesAvailable(ref uint RxQueue)
        {
            RxQueue = (uint)rx.Count;
            return open ? FT_STATUS.FT_OK : FT_STATUS.FT_DEVICE_NOT_OPENED;
        }
    }
}
