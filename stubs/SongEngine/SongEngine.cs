// Stands in for the song recogniser program that the main program starts beside itself
// (SongEngine/SongEngine.exe). It reads a WAV file on standard input and writes one JSON object
// with the title and artist on standard output. Recognising music is what nothing here can do, so
// every WAV gets the answer "no match" (an empty title); input that is not a WAV file is refused
// with a non-zero exit code.
using System;
using System.IO;
using System.Text;

static class SongEngine
{
    static int Main()
    {
        byte[] input;
        using (var buffer = new MemoryStream())
        {
            Console.OpenStandardInput().CopyTo(buffer);
            input = buffer.ToArray();
        }
        if (!IsWave(input))
        {
            Console.Error.WriteLine("SongEngine: the input is not a WAV file");
            return 1;
        }
        Console.Out.Write("{\"title\":\"\",\"artist\":\"\"}");
        return 0;
    }

    // A RIFF/WAVE file whose chunks fit in it, with a format chunk before its data chunk.
    static bool IsWave(byte[] file)
    {
        if (file.Length < 12 || Encoding.ASCII.GetString(file, 0, 4) != "RIFF" || Encoding.ASCII.GetString(file, 8, 4) != "WAVE") return false;
        bool format = false;
        for (long at = 12; at + 8 <= file.Length; )
        {
            string id = Encoding.ASCII.GetString(file, (int)at, 4);
            long length = BitConverter.ToUInt32(file, (int)at + 4);
            if (at + 8 + length > file.Length) return false;
            if (id == "fmt ") format = length >= 16;
            if (id == "data") return format;
            at += 8 + length + (length & 1);
        }
        return false;
    }
}
