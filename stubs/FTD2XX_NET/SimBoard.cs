// Stand-in of the motion board behind the FTDI bridge (part of the FTD2XX_NET stand-in, not FTDI's).
// A plain register-file model of the chips the program drives over SPI. It decodes the MPSSE stream
// (80 vv dd chip select on ADBUS3, 1x/3x clock bytes out / out and in, 86 8A 97 8D 85 87 set-up),
// stores what is written per unit and axis, answers reads from what was stored, and carries the few
// fixed identifications clsPCL.CheckHardWare looks for.
// Motion, plainly: a start command runs the pulse count at the top speed (no ramps, no sensors, so an
// origin return just runs its count, the push). While it runs the axis shows the status bits the
// device classes read as moving; the counter moves with the pulses run so far and is brought up to the
// wall clock whenever a frame begins; the stop command 0x49 ends the move at once. Per family:
//   PCL61x5, PCL6240, PSPC4: start 0x51-0x53, counter clear 0x20; PRMV (negative, or PRMD bit 3: minus)
//     at PRFH * 1200 (61x5) or 300 / (PRMG + 1), PRMG 0 (never written; the PSPC4 has none) as x1;
//     moving MSTS 0x4001 (61x5) or 0x0250; counter RCUN1 0xE3 (61x5) or 0xDA.
//   PCD46x1: start 0x11 / 0x15; RMV toward the last operation-mode command 0x40-0x7F (bit 3: CCW) at
//     RFH * 600 / (RMG + 1); moving status 0x08; counter RCUN 0x88 (the program clears it by writing 0).
//   PCD2112: start 0x41 / 0x43 / 0x51, counter clear 0x13; MV (MD bit 4: CCW) at FH1 * 1200 / (MG + 1);
//     moving STS bits 24-27 = 9; counter CUN 0x2E.
// Status set by hand stays as set; a move only adds its bits and takes them off when it ends.
//
// DM_BOARD (read at every open) lists the units at addresses 0, 1, ... comma separated, each
// "<DeviceType>[:<axes>]" (0 PSPC4, 1 PCL61x5, 2 PCD2112, 3 PCD46x1, 4 PCL6240; axes 1, 2 or 4 for
// types 1 and 3). An empty entry leaves that address empty; "empty" is a bus without chips.
// Not set: "1:4", one 4-axis PCL61x5.
// Tests read or set the state through SimBoard.Units[unit] (Reg, Msts, Ssts, Port, Mem) and SimBoard.Log.
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace FTD2XX_NET.Sim
{
    // One decoded write, in the order received. Kind: 'W' register (Code = write code, or the byte
    // address on the PCD2112), 'C' command (Code = command), 'P' port byte (Value).
    public struct SimWrite
    {
        public int Unit, Axis;
        public char Kind;
        public int Code;
        public uint Value;

        public override string ToString()
        {
            return Unit + "/" + Axis + " " + Kind + " " + Code.ToString("X2") + " " + Value.ToString("X");
        }
    }

    public static class SimBoard
    {
        public const string Variable = "DM_BOARD";
        public static SimChip[] Units = new SimChip[4];
        public static readonly List<SimWrite> Log = new List<SimWrite>();

        private static bool cs;
        private static readonly List<byte> frame = new List<byte>();

        public static void PowerUp()
        {
            Build(Environment.GetEnvironmentVariable(Variable) ?? "1:4");
        }

        public static void Build(string setting)
        {
            Units = new SimChip[4];
            Log.Clear();
            cs = false;
            frame.Clear();
            string[] parts = setting.Trim() == "empty" ? new string[0] : setting.Split(',');
            for (int u = 0; u < parts.Length && u < 4; u++)
            {
                string[] p = parts[u].Trim().Split(':');
                if (p[0] != "")
                {
                    int type = int.Parse(p[0]);
                    Units[u] = NewChip(type, p.Length > 1 ? int.Parse(p[1]) : 4);
                    Units[u].Type = type;
                    Units[u].Unit = u;
                }
            }
        }

        // The chip model of each DeviceType
        private static SimChip NewChip(int type, int axes)
        {
            switch (type)
            {
                case 0: return new SimPcl(2, 1, 4, 0);          // PSPC4: 16-bit file as the PCL6240, no ID (clsPSPC4 frames)
                case 1: return new SimPcl(4, 2, axes, 0);       // PCL61x5
                case 2: return new SimPcd2112();
                case 3: return new SimPcd46x1(axes);
                case 4: return new SimPcl(2, 1, 4, 0x0470);     // PCL6240: ID 0x0470 at 0xCF
            }
            throw new ArgumentException(Variable + ": no chip type " + type);
        }

        // MPSSE commands written to the bridge; bytes clocked in go to rx
        public static void Mpsse(byte[] buf, int n, Queue<byte> rx)
        {
            int i = 0;
            while (i < n)
            {
                byte op = buf[i++];
                if (op == 0x80 || op == 0x82 || op == 0x86)
                {
                    if (op == 0x80 && i + 1 < n)
                    {
                        Pins(buf[i], buf[i + 1]);
                    }
                    i += 2;
                }
                else if (op >= 0x10 && op < 0x40 && (op & 0x02) == 0)
                {
                    if (i + 1 >= n)
                    {
                        return;
                    }
                    int len = buf[i] | buf[i + 1] << 8;
                    i += 2;
                    for (int k = 0; k <= len; k++)
                    {
                        byte mosi = 0;
                        if ((op & 0x10) != 0)
                        {
                            if (i >= n)
                            {
                                return;
                            }
                            mosi = buf[i++];
                        }
                        byte miso = Clock(mosi);
                        if ((op & 0x20) != 0)
                        {
                            rx.Enqueue(miso);
                        }
                    }
                }
                else if (op != 0x84 && op != 0x85 && op != 0x87 && op != 0x8A && op != 0x8B && op != 0x8C
                         && op != 0x8D && op != 0x96 && op != 0x97)
                {
                    rx.Enqueue(0xFA);       // bad command
                    rx.Enqueue(op);
                }
            }
        }

        // ADBUS3 is the chip select, active low while driven
        private static void Pins(byte value, byte dir)
        {
            bool on = (dir & 0x08) != 0 && (value & 0x08) == 0;
            if (cs && !on)
            {
                foreach (SimChip c in Units)
                {
                    c?.Commit(frame);
                }
            }
            if (on != cs)
            {
                frame.Clear();
                foreach (SimChip c in Units)
                {
                    c?.Tick();
                }
            }
            cs = on;
        }

        // One byte on the SPI bus; an undriven MISO reads 0xFF
        private static byte Clock(byte mosi)
        {
            byte miso = 0xFF;
            if (cs)
            {
                foreach (SimChip c in Units)
                {
                    if (c != null)
                    {
                        miso &= c.Answer(frame);
                    }
                }
                frame.Add(mosi);
            }
            return miso;
        }
    }

    // One chip (unit) on the bus
    public class SimChip
    {
        public int Type, Unit, Axes;
        public uint[,] Reg = new uint[4, 64];   // per axis, index = register code & 0x3F
        public uint[] Msts = new uint[4];       // main status, 0 = stopped
        public byte[] Ssts = new byte[4];
        public byte[] Port = new byte[4];
        protected uint Busy;                    // MSTS bits of a moving axis
        protected int Cun;                      // Reg index of the counter

        private static readonly Stopwatch clock = Stopwatch.StartNew();
        private readonly bool[] run = new bool[4];
        private readonly int[] go = new int[4];             // pulses of the move, sign = direction
        private readonly uint[] from = new uint[4];         // counter at its start
        private readonly double[] t0 = new double[4], pps = new double[4];

        // MISO while the byte after f (the MOSI bytes so far in this frame) is clocked
        public virtual byte Answer(List<byte> f)
        {
            return 0xFF;
        }

        // The frame ended (chip select went high): apply what it writes
        public virtual void Commit(List<byte> f)
        {
        }

        // One command to axis ax (start, stop, counter clear of the chip family)
        protected virtual void Command(int ax, int code)
        {
        }

        protected virtual uint Counter(int ax)
        {
            return Reg[ax, Cun];
        }

        protected virtual void Count(int ax, uint v)
        {
            Reg[ax, Cun] = v;
        }

        protected virtual void Moving(int ax, bool on)
        {
            Msts[ax] = on ? Msts[ax] | Busy : Msts[ax] & ~Busy;
        }

        // Brings the moves up to the clock: counters by the pulses run so far, a move at its end stops
        internal void Tick()
        {
            for (int ax = 0; ax < Axes; ax++)
            {
                if (run[ax])
                {
                    double n = Math.Min(Math.Abs((double)go[ax]), (clock.Elapsed.TotalSeconds - t0[ax]) * pps[ax]);
                    Count(ax, from[ax] + (uint)(Math.Sign(go[ax]) * (int)n));
                    if (n >= Math.Abs((double)go[ax]))
                    {
                        run[ax] = false;
                        Moving(ax, false);
                    }
                }
            }
        }

        protected void Start(int ax, int pulses, double speed)
        {
            Tick();
            from[ax] = Counter(ax);
            go[ax] = pulses;
            pps[ax] = speed;
            t0[ax] = clock.Elapsed.TotalSeconds;
            run[ax] = true;
            Moving(ax, true);
        }

        protected void Stop(int ax)
        {
            Tick();
            if (run[ax])
            {
                run[ax] = false;
                Moving(ax, false);
            }
        }

        protected void Note(int ax, char kind, int code, uint value)
        {
            SimBoard.Log.Add(new SimWrite { Unit = Unit, Axis = ax, Kind = kind, Code = code, Value = value });
        }

        protected static byte Byte(uint v, int k)
        {
            return (byte)(v >> (8 * k));
        }

        // Data byte i of a frame carrying w bytes per selected axis (mask bits in ascending order):
        // which axis and which byte; false when no present axis owns it
        protected bool Slot(int mask, int i, int w, out int ax, out int k)
        {
            int s = i / w;
            k = i % w;
            for (ax = 0; ax < 4; ax++)
            {
                if ((mask >> ax & 1) != 0 && s-- == 0)
                {
                    return ax < Axes;
                }
            }
            return false;
        }

        // Little-endian values of w bytes per selected axis from f[start]; slots cut short are dropped
        protected void Slots(List<byte> f, int start, int mask, int w, Action<int, uint> set)
        {
            int p = start;
            for (int ax = 0; ax < 4; ax++)
            {
                if ((mask >> ax & 1) == 0)
                {
                    continue;
                }
                if (p + w > f.Count)
                {
                    return;
                }
                uint v = 0;
                for (int k = w - 1; k >= 0; k--)
                {
                    v = v << 8 | f[p + k];
                }
                p += w;
                if (ax < Axes)
                {
                    set(ax, v);
                }
            }
        }

        protected void Commands(int mask, int code)
        {
            for (int ax = 0; ax < Axes; ax++)
            {
                if ((mask >> ax & 1) != 0)
                {
                    Note(ax, 'C', code, 0);
                    Command(ax, code);
                }
            }
        }
    }

    // PCL family (PCL61x5, PCL6240, PSPC4). Header = unit<<6 | op<<4 | axis mask.
    // op 0: code < 0x80 command, 0x80-0xBF register write, 0xC0-0xFF read (index = code & 0x3F), w bytes
    // per axis; op 1: status 2 bytes; op 2: port write 1 byte; op 3: port read (PORT, SSTS on the 61x5)
    public class SimPcl : SimChip
    {
        private readonly int w, portBytes;
        private readonly uint id;

        public SimPcl(int w, int portBytes, int axes, uint id)
        {
            this.w = w;
            this.portBytes = portBytes;
            this.id = id;
            Axes = axes;
            Busy = w == 4 ? 0x4001u : 0x0250u;
            Cun = w == 4 ? 0x23 : 0x1A;
        }

        protected override void Command(int ax, int code)
        {
            if (code >= 0x51 && code <= 0x53)
            {
                int n = (Reg[ax, 7] & 8) != 0 ? -(int)Reg[ax, 0] : (int)Reg[ax, 0];
                Start(ax, n, Reg[ax, 2] * (Reg[ax, 5] == 0 ? 1 : (w == 4 ? 1200.0 : 300.0) / (Reg[ax, 5] + 1)));
            }
            else if (code == 0x49)
            {
                Stop(ax);
            }
            else if (code == 0x20)
            {
                Count(ax, 0);
            }
        }

        public override byte Answer(List<byte> f)
        {
            int i = f.Count, ax, k;
            if (i == 0 || f[0] >> 6 != Unit)
            {
                return 0xFF;
            }
            int op = f[0] >> 4 & 3, mask = f[0] & 0x0F;
            if (op == 0 && i >= 2 && f[1] >= 0xC0 && Slot(mask, i - 2, w, out ax, out k))
            {
                return Byte(id != 0 && (f[1] & 0x3F) == 0x0F ? id : Reg[ax, f[1] & 0x3F], k);
            }
            if (op == 1 && Slot(mask, i - 1, 2, out ax, out k))
            {
                return Byte(Msts[ax], k);
            }
            if (op == 3 && Slot(mask, i - 1, portBytes, out ax, out k))
            {
                return k == 0 ? Port[ax] : Ssts[ax];
            }
            return 0xFF;
        }

        public override void Commit(List<byte> f)
        {
            if (f.Count < 2 || f[0] >> 6 != Unit)
            {
                return;
            }
            int op = f[0] >> 4 & 3, mask = f[0] & 0x0F, code = f[1];
            if (op == 0 && code < 0x80)
            {
                Commands(mask, code);
            }
            else if (op == 0 && code < 0xC0)
            {
                Slots(f, 2, mask, w, (ax, v) =>
                {
                    // PRDS of the PCL61x5 keeps 13 bits
                    Reg[ax, code & 0x3F] = w == 4 && (code & 0x3F) == 0x0A ? v & 0x1FFF : v;
                    Note(ax, 'W', code, v);
                });
            }
            else if (op == 2)
            {
                Slots(f, 1, mask, 1, (ax, v) =>
                {
                    Port[ax] = (byte)v;
                    Note(ax, 'P', 0, v);
                });
            }
        }
    }

    // PCD46x1. Header = unit<<6 | op<<4 | axis mask. op 0: code 0x80-0x8C register write (LE, width by
    // code), other codes commands; op 1: register read; op 2: port read (RIOP); op 3: status 1 byte.
    // RENV (0x87) bits 20-22 read the axis count.
    public class SimPcd46x1 : SimChip
    {
        private static readonly int[] width = { 3, 2, 2, 2, 2, 3, 2, 3, 3, 2, 1, 1, 1 };
        private readonly bool[] ccw = new bool[4];

        public SimPcd46x1(int axes)
        {
            Axes = axes;
            Busy = 0x08;
            Cun = 0x08;
        }

        protected override void Command(int ax, int code)
        {
            if (code == 0x11 || code == 0x15)
            {
                int n = ccw[ax] ? -(int)Reg[ax, 0] : (int)Reg[ax, 0];
                Start(ax, n, Reg[ax, 2] * (Reg[ax, 4] == 0 ? 1 : 600.0 / (Reg[ax, 4] + 1)));
            }
            else if (code == 0x49)
            {
                Stop(ax);
            }
            else if ((code & 0xC0) == 0x40)
            {
                ccw[ax] = (code & 0x08) != 0;
            }
        }

        private static int Width(int code)
        {
            return code >= 0x80 && code <= 0x8C ? width[code - 0x80] : 0;
        }

        public override byte Answer(List<byte> f)
        {
            int i = f.Count, ax, k;
            if (i == 0 || f[0] >> 6 != Unit)
            {
                return 0xFF;
            }
            int op = f[0] >> 4 & 3, mask = f[0] & 0x0F;
            if (op == 1 && i >= 2 && Width(f[1]) > 0 && Slot(mask, i - 2, Width(f[1]), out ax, out k))
            {
                return Byte(Reg[ax, f[1] & 0x3F] | (f[1] == 0x87 ? (uint)Axes << 20 : 0), k);
            }
            if (op == 2 && Slot(mask, i - 1, 1, out ax, out k))
            {
                return Port[ax];
            }
            if (op == 3 && Slot(mask, i - 1, 1, out ax, out k))
            {
                return (byte)Msts[ax];
            }
            return 0xFF;
        }

        public override void Commit(List<byte> f)
        {
            if (f.Count < 2 || f[0] >> 6 != Unit || (f[0] >> 4 & 3) != 0)
            {
                return;
            }
            int mask = f[0] & 0x0F, code = f[1];
            if (Width(code) == 0 || code == 0x89)
            {
                Commands(mask, code);
                return;
            }
            Slots(f, 2, mask, Width(code), (ax, v) =>
            {
                Reg[ax, code & 0x3F] = code == 0x87 ? v & ~0x700000u : v;
                if (code == 0x8A)
                {
                    Port[ax] = (byte)v;
                }
                Note(ax, 'W', code, v);
            });
        }
    }

    // PCD2112 (one axis). Header = unit<<4 | 2 (write) or 3 (read), then a byte address into a 64-byte
    // memory, big-endian, auto-incrementing. COM is address 0x25, IOP 0x2C-0x2D (port = 0x2D), STS 0x26.
    public class SimPcd2112 : SimChip
    {
        public byte[] Mem = new byte[64];

        public SimPcd2112()
        {
            Axes = 1;
        }

        // Big-endian value of n bytes at address a
        private uint Word(int a, int n)
        {
            uint v = 0;
            for (int k = 0; k < n; k++)
            {
                v = v << 8 | Mem[a + k];
            }
            return v;
        }

        protected override void Command(int ax, int code)
        {
            if (code == 0x41 || code == 0x43 || code == 0x51)
            {
                int n = (Mem[0x24] & 0x10) != 0 ? -(int)Word(0x1F, 4) : (int)Word(0x1F, 4);
                Start(0, n, Word(0x1B, 2) * (Word(0x14, 2) == 0 ? 1 : 1200.0 / (Word(0x14, 2) + 1)));
            }
            else if (code == 0x49)
            {
                Stop(0);
            }
            else if (code == 0x13)
            {
                Count(0, 0);
            }
        }

        protected override uint Counter(int ax)
        {
            return Word(0x2E, 4);
        }

        protected override void Count(int ax, uint v)
        {
            for (int k = 0; k < 4; k++)
            {
                Mem[0x2E + k] = Byte(v, 3 - k);
            }
        }

        protected override void Moving(int ax, bool on)
        {
            Mem[0x26] = (byte)(Mem[0x26] & 0xF0 | (on ? 9 : 0));
        }

        public override byte Answer(List<byte> f)
        {
            int i = f.Count;
            if (i < 2 || f[0] != (Unit << 4 | 3) || f[1] + i - 2 >= Mem.Length)
            {
                return 0xFF;
            }
            return Mem[f[1] + i - 2];
        }

        public override void Commit(List<byte> f)
        {
            if (f.Count < 3 || f[0] != (Unit << 4 | 2))
            {
                return;
            }
            if (f[1] == 0x25)
            {
                Note(0, 'C', f[2], 0);
                Command(0, f[2]);
                return;
            }
            uint v = 0;
            for (int k = 2; k < f.Count && f[1] + k - 2 < Mem.Length; k++)
            {
                Mem[f[1] + k - 2] = f[k];
                v = v << 8 | f[k];
            }
            Port[0] = Mem[0x2D];
            Note(0, 'W', f[1], v);
        }
    }
}
