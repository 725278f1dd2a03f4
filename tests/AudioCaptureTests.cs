using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using App;
using Xunit;

public class AudioCaptureTests
{
    [Fact]
    public void RecordingHasTheRequestedLengthAndTheSamplesTheDevicePlays()
    {
        // One second of 8 kHz mono 16-bit PCM in which every sample differs: a rising ramp.
        short[] ramp = Enumerable.Range(0, 8000).Select(i => (short)(i * 4 - 16000)).ToArray();
        string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".wav");
        using (var writer = new BinaryWriter(File.Create(path)))
        {
            writer.Write(Encoding.ASCII.GetBytes("RIFF"));
            writer.Write(36 + ramp.Length * 2);
            writer.Write(Encoding.ASCII.GetBytes("WAVEfmt "));
            writer.Write(16);
            writer.Write((short)1);
            writer.Write((short)1);
            writer.Write(8000);
            writer.Write(16000);
            writer.Write((short)2);
            writer.Write((short)16);
            writer.Write(Encoding.ASCII.GetBytes("data"));
            writer.Write(ramp.Length * 2);
            foreach (short sample in ramp) writer.Write(sample);
        }
        Environment.SetEnvironmentVariable("AUDIO_DEVICE_WAV", path);
        byte[] wave = AudioCapture.RecordAudio(CancellationToken.None, null, 1);
        Assert.Equal(8000, BitConverter.ToInt32(wave, 24));
        int count = BitConverter.ToInt32(wave, 40) / 2;
        Assert.InRange(count, 7600, 8400);
        // The recording starts wherever the device is in the file and follows it, repeating it.
        int start = (BitConverter.ToInt16(wave, 44) + 16000) / 4;
        for (int i = 0; i < count; i++) Assert.Equal(ramp[(start + i) % ramp.Length], BitConverter.ToInt16(wave, 44 + 2 * i));
    }
}
