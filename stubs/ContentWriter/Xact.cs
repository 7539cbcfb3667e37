// Part of the stand-in for the XACT tool, which does not exist on Linux: writes the global settings, sound banks and
// wave banks that MonoGame's AudioEngine, SoundBank and WaveBank read (shared/notes/formats.md, "XACT files"), with a
// generated tone for each cue.
using System;
using System.IO;
using System.Text;

namespace ContentWriter
{
    /// <summary>
    /// A BGM cue: its name and whether it loops forever (else it plays once, about 2 seconds).
    /// </summary>
    public class BGMCue
    {
        public string Name;
        public bool Loop;

        public BGMCue(string name, bool loop)
        {
            Name = name;
            Loop = loop;
        }
    }

    /// <summary>
    /// Writes Audio.xgs, BGM.xsb/.xwb and SE.xsb/.xwb.
    /// </summary>
    public static class Xact
    {
        private const int SampleRate = 22050;
        private const byte Platform = 1;
        private const byte ZeroDecibels = 0xB4;
        private const uint None = 0xFFFFFFFF;
        private const byte LoopForever = 255;

        /// <summary>
        /// The categories of every XACT project; sounds use Default (SE) and Music (BGM), both children of Global.
        /// </summary>
        private static readonly string[] Categories = { "Global", "Default", "Music" };
        private const ushort DefaultCategory = 1;
        private const ushort MusicCategory = 2;

        /// <summary>
        /// The variables of every XACT project (flags: 1 public, 2 read-only, 4 cue instance).
        /// </summary>
        private static readonly (string Name, byte Flags, float Init, float Min, float Max)[] Variables =
        {
            ("SpeedOfSound", 1, 343.5f, 0f, 1000000f),
            ("Distance", 5, 0f, 0f, float.MaxValue),
            ("DopplerPitchScalar", 5, 1f, 0f, 4f),
            ("OrientationAngle", 5, 0f, -180f, 180f),
            ("NumCueInstances", 7, 0f, 0f, 1024f),
            ("AttackTime", 5, 0f, 0f, 80000f),
            ("ReleaseTime", 5, 0f, 0f, 80000f),
        };

        /// <summary>
        /// Writes the five XACT files into moduleDir: one cue per BGM and per SE name, each with its own tone.
        /// </summary>
        public static void WriteAudio(string moduleDir, BGMCue[] bgmCues, string[] seCues)
        {
            Directory.CreateDirectory(moduleDir);
            File.WriteAllBytes(Path.Combine(moduleDir, "Audio.xgs"), Settings());

            string[] bgmNames = new string[bgmCues.Length];
            bool[] bgmLoops = new bool[bgmCues.Length];
            short[][] bgmWaves = new short[bgmCues.Length][];
            for (int i = 0; i < bgmCues.Length; i++)
            {
                bgmNames[i] = bgmCues[i].Name;
                bgmLoops[i] = bgmCues[i].Loop;
                bgmWaves[i] = Melody(220.0 * Math.Pow(2.0, i / 3.0));
            }
            WriteBanks(moduleDir, "BGM", bgmNames, bgmLoops, MusicCategory, bgmWaves);

            short[][] seWaves = new short[seCues.Length][];
            for (int i = 0; i < seCues.Length; i++)
            {
                seWaves[i] = Tone(880.0 * Math.Pow(2.0, i / 4.0), 0.2, 0.4);
            }
            WriteBanks(moduleDir, "SE", seCues, new bool[seCues.Length], DefaultCategory, seWaves);
        }

        /// <summary>
        /// A 2-second pattern of eight notes on the given base frequency.
        /// </summary>
        private static short[] Melody(double baseFrequency)
        {
            double[] pattern = { 1.0, 1.25, 1.5, 2.0, 1.5, 1.25, 1.0, 0.75 };
            short[] wave = new short[0];
            foreach (double step in pattern)
            {
                short[] note = Tone(baseFrequency * step, 0.25, 0.3);
                Array.Resize(ref wave, wave.Length + note.Length);
                note.CopyTo(wave, wave.Length - note.Length);
            }
            return wave;
        }

        /// <summary>
        /// A sine tone with 5 ms fades at both ends, so notes join (and loops wrap) without clicks.
        /// </summary>
        private static short[] Tone(double frequency, double seconds, double amplitude)
        {
            int count = (int)(seconds * SampleRate);
            int fade = SampleRate / 200;
            short[] wave = new short[count];
            for (int i = 0; i < count; i++)
            {
                double envelope = Math.Min(1.0, Math.Min(i, count - 1 - i) / (double)fade);
                wave[i] = (short)(amplitude * envelope * short.MaxValue * Math.Sin(2 * Math.PI * frequency * i / SampleRate));
            }
            return wave;
        }

        /// <summary>
        /// The .xgs: header, categories, variables and their names; no RPCs or DSP presets.
        /// </summary>
        private static byte[] Settings()
        {
            MemoryStream ms = new MemoryStream();
            BinaryWriter w = new BinaryWriter(ms);
            w.Write(Encoding.ASCII.GetBytes("XGSF"));
            w.Write((ushort)46);
            w.Write((ushort)42);
            // XACT writes a checksum and a modification time here; this stub always writes zeros.
            w.Write((ushort)0);
            w.Write(0L);
            w.Write(Platform);
            w.Write((ushort)Categories.Length);
            w.Write((ushort)Variables.Length);
            w.Write((ushort)0);
            w.Write((ushort)0);
            w.Write((ushort)0);
            w.Write((ushort)0);
            w.Write((ushort)0);
            long offsets = ms.Position;
            ms.Position += 11 * 4;

            uint categories = (uint)ms.Position;
            for (int i = 0; i < Categories.Length; i++)
            {
                w.Write((byte)0xFF);
                w.Write((ushort)0);
                w.Write((ushort)0);
                w.Write((byte)0);
                w.Write(i == 0 ? (ushort)0xFFFF : (ushort)0);
                w.Write(ZeroDecibels);
                w.Write(i == MusicCategory ? (byte)3 : (byte)2);
            }
            uint variables = (uint)ms.Position;
            foreach (var v in Variables)
            {
                w.Write(v.Flags);
                w.Write(v.Init);
                w.Write(v.Min);
                w.Write(v.Max);
            }
            uint categoryNames = (uint)ms.Position;
            foreach (string name in Categories)
            {
                WriteName(w, name);
            }
            uint variableNames = (uint)ms.Position;
            foreach (var v in Variables)
            {
                WriteName(w, v.Name);
            }
            Patch(ms, offsets, categories, variables, None, None, None, None, categoryNames, variableNames, None, None, None);
            return ms.ToArray();
        }

        /// <summary>
        /// Writes bank.xsb and bank.xwb: wave i plays for cue i.
        /// </summary>
        private static void WriteBanks(string dir, string bank, string[] names, bool[] loops, ushort category, short[][] waves)
        {
            File.WriteAllBytes(Path.Combine(dir, bank + ".xsb"), SoundBank(bank, names, loops, category));
            File.WriteAllBytes(Path.Combine(dir, bank + ".xwb"), WaveBank(bank, waves));
        }

        /// <summary>
        /// The .xsb: simple cues only, each with one sound. A sound that plays once is a simple sound; a looping one
        /// is a complex sound whose one clip has a PlayWave event with loop count 255 (MonoGame loops the wave forever).
        /// </summary>
        private static byte[] SoundBank(string bank, string[] names, bool[] loops, ushort category)
        {
            byte[] nameTable = Encoding.UTF8.GetBytes(string.Join("\0", names) + (names.Length > 0 ? "\0" : ""));
            MemoryStream ms = new MemoryStream();
            BinaryWriter w = new BinaryWriter(ms);
            w.Write(Encoding.ASCII.GetBytes("SDBK"));
            w.Write((ushort)46);
            w.Write((ushort)43);
            // As in the global settings, the checksum and modification time that XACT fills in are
            // zeros here.
            w.Write((ushort)0);
            w.Write(0L);
            w.Write(Platform);
            w.Write((ushort)names.Length);
            w.Write((ushort)0);
            w.Write((ushort)0);
            w.Write((ushort)0);
            w.Write((byte)1);
            w.Write((ushort)names.Length);
            w.Write((ushort)nameTable.Length);
            w.Write((ushort)0);
            long offsets = ms.Position;
            ms.Position += 10 * 4;
            WriteFixedName(w, bank);

            uint waveBankNames = (uint)ms.Position;
            WriteFixedName(w, bank);
            uint simpleCues = (uint)ms.Position;
            for (int i = 0; i < names.Length; i++)
            {
                w.Write((byte)0x04);
                w.Write(0u);
            }
            uint cueNames = (uint)ms.Position;
            w.Write(nameTable);
            uint sounds = (uint)ms.Position;
            for (int i = 0; i < names.Length; i++)
            {
                Patch(ms, simpleCues + 5 * i + 1, (uint)ms.Position);
                w.Write(loops[i] ? (byte)1 : (byte)0);
                w.Write(category);
                w.Write(ZeroDecibels);
                w.Write((short)0);
                w.Write((byte)0);
                if (!loops[i])
                {
                    w.Write((ushort)12);
                    w.Write((ushort)i);
                    w.Write((byte)0);
                    continue;
                }
                w.Write((ushort)19);
                w.Write((byte)1);
                w.Write(ZeroDecibels);
                w.Write((uint)ms.Position + 8);
                w.Write((ushort)0);
                w.Write((ushort)0);
                w.Write((byte)1);
                w.Write(1u);
                w.Write((ushort)0);
                w.Write((byte)0);
                w.Write((byte)0);
                w.Write((ushort)i);
                w.Write((byte)0);
                w.Write(LoopForever);
                w.Write((ushort)0);
                w.Write((ushort)0);
            }
            Patch(ms, offsets, simpleCues, None, cueNames, None, None, None, waveBankNames, None, None, sounds);
            return ms.ToArray();
        }

        /// <summary>
        /// The .xwb (in-memory bank): 16-bit PCM mono entries at SampleRate, 4-byte aligned.
        /// </summary>
        private static byte[] WaveBank(string bank, short[][] waves)
        {
            const int Alignment = 4;
            MemoryStream ms = new MemoryStream();
            BinaryWriter w = new BinaryWriter(ms);
            w.Write(Encoding.ASCII.GetBytes("WBND"));
            w.Write(46);
            w.Write(44);
            long segments = ms.Position;
            ms.Position += 5 * 8;

            uint bankData = (uint)ms.Position;
            w.Write(0);
            w.Write(waves.Length);
            WriteFixedName(w, bank);
            w.Write(24);
            w.Write(0);
            w.Write(Alignment);
            w.Write(0);
            // XACT stores the bank's build time here; this stub always writes zero.
            w.Write(0L);
            uint entries = (uint)ms.Position;
            uint format = 0u | 1u << 2 | (uint)SampleRate << 5 | 2u << 23 | 1u << 31;
            int offset = 0;
            foreach (short[] wave in waves)
            {
                w.Write(wave.Length << 4);
                w.Write(format);
                w.Write(offset);
                w.Write(wave.Length * 2);
                w.Write(0);
                w.Write(0);
                offset += (wave.Length * 2 + Alignment - 1) / Alignment * Alignment;
            }
            uint data = (uint)ms.Position;
            foreach (short[] wave in waves)
            {
                foreach (short sample in wave)
                {
                    w.Write(sample);
                }
                while ((ms.Position - data) % Alignment != 0)
                {
                    w.Write((byte)0);
                }
            }
            uint end = (uint)ms.Position;
            Patch(ms, segments, bankData, entries - bankData, entries, data - entries, data, 0, data, 0, data, end - data);
            return ms.ToArray();
        }

        private static void WriteName(BinaryWriter w, string name)
        {
            w.Write(Encoding.UTF8.GetBytes(name));
            w.Write((byte)0);
        }

        /// <summary>
        /// A name in a 64-byte field, NUL-padded.
        /// </summary>
        private static void WriteFixedName(BinaryWriter w, string name)
        {
            byte[] field = new byte[64];
            Encoding.UTF8.GetBytes(name).CopyTo(field, 0);
            w.Write(field);
        }

        /// <summary>
        /// Writes u32 values at the given position and returns to the end.
        /// </summary>
        private static void Patch(MemoryStream ms, long at, params uint[] values)
        {
            long end = ms.Position;
            ms.Position = at;
            foreach (uint value in values)
            {
                ms.Write(BitConverter.GetBytes(value), 0, 4);
            }
            ms.Position = end;
        }
    }
}
