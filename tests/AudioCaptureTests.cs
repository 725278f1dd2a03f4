using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using App;
using Localization;
using Xunit;

public class AudioCaptureTests
{
    // One second of 8 kHz mono 16-bit PCM in which every sample differs: a rising ramp. The device
    // reads its WAV once in a process, so every test here gives it this one.
    static readonly short[] ramp = Enumerable.Range(0, 8000).Select(i => (short)(i * 4 - 16000)).ToArray();

    static void PlayRamp()
    {
        string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".wav");
        using (var writer = new BinaryWriter(File.Create(path)))
        {
            writer.Write(Encoding.ASCII.GetBytes("RIFF"));
            // RIFF size is the 36 header bytes after this field plus the data: 36 + 16000 = 16036.
            writer.Write(36 + ramp.Length * 2);
            writer.Write(Encoding.ASCII.GetBytes("WAVEfmt "));
            writer.Write(16);
            writer.Write((short)1);
            writer.Write((short)1);
            writer.Write(8000);
            // Byte rate: 8000 samples a second × 2 bytes.
            writer.Write(16000);
            writer.Write((short)2);
            writer.Write((short)16);
            writer.Write(Encoding.ASCII.GetBytes("data"));
            writer.Write(ramp.Length * 2);
            foreach (short sample in ramp) writer.Write(sample);
        }
        Environment.SetEnvironmentVariable("AUDIO_DEVICE_WAV", path);
    }

    [Fact]
    public void RecordingHasTheRequestedLengthAndTheSamplesTheDevicePlays()
    {
        PlayRamp();
        byte[] wave = AudioCapture.RecordAudio(CancellationToken.None, null, 1);
        // Offset 24 of the recorded header holds the sample rate.
        Assert.Equal(8000, BitConverter.ToInt32(wave, 24));
        // Offset 40 holds the data size in bytes; two bytes per sample.
        int count = BitConverter.ToInt32(wave, 40) / 2;
        // About 5% either way allows for recording timing.
        Assert.InRange(count, 7600, 8400);
        // The recording starts wherever the device is in the file and follows it, repeating it.
        int start = (BitConverter.ToInt16(wave, 44) + 16000) / 4;
        for (int i = 0; i < count; i++) Assert.Equal(ramp[(start + i) % ramp.Length], BitConverter.ToInt16(wave, 44 + 2 * i));
    }

    [Fact]
    public void MeterReadsWhatPlaysOnlyWhileAProcessUnderThePlayersNameRuns()
    {
        PlayRamp();
        string player = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString(), StringTable.fC());
        Directory.CreateDirectory(Path.GetDirectoryName(player));
        // A copy of sleep under the player's name, so a process by that name runs for 30 seconds.
        File.Copy("/bin/sleep", player);
        Environment.SetEnvironmentVariable("AUDIO_DEVICE_PROCESS", StringTable.fC());
        using (Process running = Process.Start(player, "30"))
        using (var meter = new AudioMeter())
        {
            try
            {
                Assert.True(SpinWait.SpinUntil(() => Process.GetProcessesByName(StringTable.fC()).Length > 0, 5000));
                meter.Update(true);
                Assert.True(meter.Value > 0);
            }
            finally { running.Kill(); running.WaitForExit(); File.Delete(player); }
        }
        // With that process gone, the meter must read exactly zero.
        using (var meter = new AudioMeter())
        {
            meter.Update(true);
            Assert.Equal(0f, meter.Value);
        }
    }
}
