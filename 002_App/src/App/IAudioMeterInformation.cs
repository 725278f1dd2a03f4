using System.Runtime.InteropServices;

namespace App
{
    /// <summary>
    /// A session's peak meter. GetPeakValue returns its HRESULT, which AudioMeter checks itself.
    /// </summary>
    [ComImport, Guid("C02216F6-8C67-4B5B-9D00-D008E73E0064"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    internal interface IAudioMeterInformation
    {
        [PreserveSig] int GetPeakValue(out float peak);
        void GetMeteringChannelCount(out uint count);
        void GetChannelsPeakValues(uint count, [Out, MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 0)] float[] peaks);
        void QueryHardwareSupport(out uint mask);
    }
}
