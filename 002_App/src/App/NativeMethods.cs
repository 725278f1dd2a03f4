/*
 * Provides the native plumbing for an overlay form: drawing it as a per-pixel-alpha layered
 * window, making it topmost or click-through, and deciding when it should hide. The hiding checks
 * share TryGetWindowBounds, Covers and IsIgnoredWindowClass. ShouldAutoHide inspects the
 * foreground window together with the cursor state, while ShouldHideOnMonitor tests whichever
 * window lies under a point near the top of a monitor. DibCanvas and UpdateLayeredBitmap both end
 * in UpdateLayeredWindow with ULW_ALPHA. FrameTimer paces frames on its own thread and hands each
 * tick to the form through BeginInvoke. AudioMeter is polled through Update and re-enumerates
 * audio sessions at most every four seconds.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Linq;
using System.Linq;

namespace App{internal static class NativeMethods{[DllImport("user32.dll")]static extern IntPtr GetDC(IntPtr hWnd);[DllImport("user32.dll")]static extern int ReleaseDC(IntPtr hWnd,IntPtr hdc);
/// <summary>
/// Private imports are reached only through the helpers below, while the public ones are called
/// directly by other code; signatures follow the user32, gdi32, winmm, dwmapi and kernel32 exports.
/// </summary>
[DllImport("gdi32.dll")]static extern IntPtr CreateCompatibleDC(IntPtr hdc);[DllImport("gdi32.dll")]static extern bool DeleteDC(IntPtr hdc);[DllImport("gdi32.dll")]static extern IntPtr SelectObject(IntPtr hdc,IntPtr obj);[DllImport("gdi32.dll")]static extern bool DeleteObject(IntPtr obj);[DllImport("gdi32.dll")]static extern IntPtr CreateDIBSection(IntPtr hdc,ref BitmapInfoHeader info,uint usage,out IntPtr bits,IntPtr section,uint offset);[DllImport("gdi32.dll")]static extern bool BitBlt(IntPtr destDc,int x,int y,int width,int height,IntPtr sourceDc,int sourceX,int sourceY,uint rop);[DllImport("winmm.dll")]public static extern uint timeBeginPeriod(uint period);[DllImport("winmm.dll")]public static extern uint timeEndPeriod(uint period);[DllImport("user32.dll",SetLastError=true)]static extern bool UpdateLayeredWindow(IntPtr hWnd,IntPtr screenDc,ref NativePoint position,ref NativeSize size,IntPtr sourceDc,ref NativePoint sourcePosition,int colorKey,ref BlendFunction blend,int flags);[DllImport("user32.dll")]public static extern int GetWindowLong(IntPtr hWnd,int index);[DllImport("user32.dll")]public static extern int SetWindowLong(IntPtr hWnd,int index,int value);[DllImport("user32.dll")]public static extern bool SetWindowPos(IntPtr hWnd,IntPtr insertAfter,int x,int y,int width,int height,uint flags);[DllImport("user32.dll")]public static extern bool RegisterHotKey(IntPtr hWnd,int id,uint modifiers,uint key);[DllImport("user32.dll")]public static extern bool UnregisterHotKey(IntPtr hWnd,int id);[DllImport("gdi32.dll")]static extern uint GetPixel(IntPtr hdc,int x,int y);[DllImport("user32.dll")]static extern IntPtr GetWindow(IntPtr hWnd,uint command);[DllImport("user32.dll")]static extern IntPtr GetForegroundWindow();[DllImport("user32.dll")]static extern bool GetWindowRect(IntPtr hWnd,out NativeRect rect);[DllImport("user32.dll")]static extern bool GetClientRect(IntPtr hWnd,out NativeRect rect);[DllImport("user32.dll")]static extern bool ClientToScreen(IntPtr hWnd,ref NativePoint point);[DllImport("user32.dll")]static extern uint GetWindowThreadProcessId(IntPtr hWnd,out uint processId);[DllImport("user32.dll")]static extern int GetClassName(IntPtr hWnd,System.Text.StringBuilder name,int capacity);[DllImport("user32.dll")]public static extern bool IsWindowVisible(IntPtr hWnd);[DllImport("user32.dll")]static extern bool IsIconic(IntPtr hWnd);[DllImport("dwmapi.dll")]static extern int DwmGetWindowAttribute(IntPtr hWnd,int attribute,out NativeRect value,int size);[DllImport("user32.dll")]static extern bool EnumWindows(EnumWindowsProc callback,IntPtr param);[DllImport("kernel32.dll")]static extern uint GetCurrentProcessId();[DllImport("dwmapi.dll")]static extern int DwmGetWindowAttribute(IntPtr hWnd,int attribute,out int value,int size);[DllImport("user32.dll")]static extern IntPtr SetWinEventHook(uint eventMin,uint eventMax,IntPtr module,WinEventProc callback,uint processId,uint threadId,uint flags);[DllImport("user32.dll")]static extern bool UnhookWinEvent(IntPtr hook);
/// <summary>
/// GetCursorInfo and GetGUIThreadInfo need their struct's Size field set before the call, which
/// ShouldAutoHide does with Marshal.SizeOf.
/// </summary>
[DllImport("user32.dll")]static extern bool GetCursorInfo(ref CursorInfo info);[DllImport("user32.dll")]static extern bool GetClipCursor(out NativeRect rect);[DllImport("user32.dll")]static extern bool GetGUIThreadInfo(uint threadId,ref GuiThreadInfo info);
/// <summary>
/// EnumWindows visits top-level windows from the top of the Z-order down, so the first window that
/// has valid bounds, contains anchor and is not an ignored class decides hidden; returning false
/// stops the enumeration there, and returning true skips to the next window.
/// </summary>
private sealed class TopmostWindowProbe{public Point anchor;public Rectangle monitor;public bool hidden;public bool OnWindowEnumerated(IntPtr window,IntPtr param)
{Rectangle frame,client;if(!TryGetWindowBounds(window,out frame,out client)||!frame.Contains(anchor)||IsIgnoredWindowClass(window))return true;hidden=IsFullyWithin(frame,client,monitor);return false;}}

/// <summary>
/// Field order matches the Win32 POINT layout, because instances are passed by ref to
/// UpdateLayeredWindow and ClientToScreen.
/// </summary>
struct NativePoint{public int X,Y;public NativePoint(int x,int y){X=x;Y=y;}}
/// <summary>
/// BlendFunction packs to four bytes like BLENDFUNCTION, and BitmapInfoHeader keeps
/// BITMAPINFOHEADER's field order. FrameTimer uses two Interlocked flags: resetRequested restarts
/// the schedule, and dispatchPending keeps at most one Tick queued on the form.
/// </summary>
struct NativeSize{public int Width,Height;public NativeSize(int width,int height){Width=width;Height=height;}}[StructLayout(LayoutKind.Sequential,Pack=1)]struct BlendFunction{public byte BlendOp;public byte Flags;public byte Alpha;public byte Format;}struct NativeRect{public int Left,Top,Right,Bottom;public Rectangle Bounds=>Rectangle.FromLTRB(Left,Top,Right,Bottom);}struct BitmapInfoHeader{public uint Size;public int Width,Height;public ushort Planes,Bits;public uint Compression,ImageSize;public int X,Y;public uint Colors,Important;}public sealed class FrameTimer:IDisposable
{int dispatchPending,resetRequested;Thread thread;readonly Form form;readonly Action callback;IntPtr wakeEvent;volatile bool running=true;public volatile int Rate=60;[DllImport("kernel32.dll",CharSet=CharSet.Unicode)]static extern IntPtr CreateWaitableTimerEx(IntPtr attributes,string name,uint flags,uint access);[DllImport("kernel32.dll")]static extern bool SetWaitableTimer(IntPtr timer,ref long dueTime,int period,IntPtr completion,IntPtr argument,bool resume);[DllImport("kernel32.dll",CharSet=CharSet.Unicode)]static extern IntPtr CreateEvent(IntPtr attributes,bool manualReset,bool initialState,string name);[DllImport("kernel32.dll")]static extern bool SetEvent(IntPtr handle);[DllImport("kernel32.dll")]static extern uint WaitForMultipleObjects(uint count,IntPtr[] handles,bool waitAll,uint milliseconds);
/// <summary>
/// Reading form.Handle creates the window handle on the constructing thread, so BeginInvoke from
/// the worker thread has a target. The wake event is auto-reset, so each SetEvent releases exactly
/// one wait.
/// </summary>
[DllImport("kernel32.dll")]static extern bool CloseHandle(IntPtr handle);public FrameTimer(Form form,Action callback){this.form=form;this.callback=callback;_=this.form.Handle;wakeEvent=CreateEvent(IntPtr.Zero,false,false,null);thread=new Thread(Run){IsBackground=true,Name=Localization.StringTable.TM()};thread.Start();}void Run()
{var timer=IntPtr.Zero;try{timer=CreateWaitableTimerEx(IntPtr.Zero,null,2u,0x1F0003u);if(timer==IntPtr.Zero)timer=CreateWaitableTimerEx(IntPtr.Zero,null,0u,0x1F0003u);var due=System.Diagnostics.Stopwatch.GetTimestamp();while(running){if(Interlocked.Exchange(ref resetRequested,0)!=0)due=System.Diagnostics.Stopwatch.GetTimestamp();var interval=System.Diagnostics.Stopwatch.Frequency/Math.Max(1,Rate);var now=System.Diagnostics.Stopwatch.GetTimestamp();if(now<due){if(timer!=IntPtr.Zero&&wakeEvent!=IntPtr.Zero){var dueTime=-Math.Max(1L,(due-now)*10000000L/System.Diagnostics.Stopwatch.Frequency);SetWaitableTimer(timer,ref dueTime,0,IntPtr.Zero,IntPtr.Zero,false);WaitForMultipleObjects(2u,new[]{timer,wakeEvent},false,20u);}else Thread.Sleep(1);continue;}due+=interval;if(now-due>interval)due=now+interval;if(Interlocked.CompareExchange(ref dispatchPending,1,0)==0){try{form.BeginInvoke(new Action(Tick));}catch(InvalidOperationException){Interlocked.Exchange(ref dispatchPending,0);}}}}finally{if(timer!=IntPtr.Zero)CloseHandle(timer);var handle=wakeEvent;wakeEvent=IntPtr.Zero;if(handle!=IntPtr.Zero)CloseHandle(handle);}}

/// <summary>
/// Wake makes Run restart its schedule from the current time and cuts short any pending wait.
/// Copying wakeEvent into a local guards against Run clearing it between the check and the SetEvent
/// call.
/// </summary>
public void Wake()
{Interlocked.Exchange(ref resetRequested,1);var handle=wakeEvent;if(handle!=IntPtr.Zero)SetEvent(handle);}
/// <summary>
/// Dispose waits at most 40 ms for the worker thread and skips the join when called from that
/// thread, which would otherwise deadlock. Tick clears dispatchPending in finally, so a throwing
/// callback does not stop later ticks from being queued.
/// </summary>
public void Stop()
{running=false;Wake();}public void Dispose(){Stop();if(thread!=null&&!ReferenceEquals(thread,Thread.CurrentThread))thread.Join(40);thread=null;}void Tick(){try{if(running&&!form.IsDisposed)callback();}finally{Interlocked.Exchange(ref dispatchPending,0);}}}

/// <summary>
/// GetPixel returns CLR_INVALID (0xFFFFFFFF) when the point is off-screen, and white is used then.
/// Otherwise the COLORREF holds red in the low byte and blue in bits 16 to 23, and the result is
/// the text colour that contrasts with that pixel, not the pixel itself.
/// </summary>
struct CursorInfo{public int Size,Flags;public IntPtr Cursor;public Point Position;}struct GuiThreadInfo{public int Size,Flags;public IntPtr Active,Focus,Capture,MenuOwner,MoveSize,Caret;public NativeRect CaretRect;}public static Color GetScreenPixelColor(int x,int y){var screenDc=GetDC(IntPtr.Zero);try{var pixel=GetPixel(screenDc,x,y);if(pixel==uint.MaxValue)return Color.White;return GetContrastingTextColor(Color.FromArgb((int)(pixel&255),(int)((pixel>>8)&255),(int)((pixel>>16)&255)));}finally{ReleaseDC(IntPtr.Zero,screenDc);}}

/// <summary>
/// Strongly green backgrounds get white text before any luminance check: for (0,200,0), G exceeds
/// both R and B by more than 90. Otherwise the sRGB channels are linearised and weighted with Rec.
/// 709 coefficients. For mid grey (128,128,128), each channel linearises to about 0.216, which is
/// above the 0.179 threshold, so the dark colour (12,14,19) is returned.
/// </summary>
public static Color GetContrastingTextColor(Color color)
{if(color.G>color.R+90&&color.G>color.B+90)return Color.White;var red=ToLinear(color.R/255d);var green=ToLinear(color.G/255d);var blue=ToLinear(color.B/255d);var luminance=.2126*red+.7152*green+.0722*blue;if(luminance<=.179)return Color.White;return Color.FromArgb(12,14,19);}

/// <summary>
/// This is the sRGB decoding curve: a linear segment below 0.04045 and a 2.4 power above it, taking
/// a 0 to 1 channel to linear light.
/// </summary>
static double ToLinear(double value)
{return value<=.04045?value/12.92:Math.Pow((value+.055)/1.055,2.4);}

/// <summary>
/// Index -20 is GWL_EXSTYLE and 0x20 is WS_EX_TRANSPARENT; setting the bit passes mouse input to
/// windows underneath, and clearing it restores hit-testing. The other style bits are preserved.
/// </summary>
public static void SetClickThrough(Form form,bool enabled)
{var style=GetWindowLong(form.Handle,-20);SetWindowLong(form.Handle,-20,enabled?style|0x20:style&~0x20);}

/// <summary>
/// Inserts the window after HWND_TOPMOST (-1). Flags 0x213 keep its size, position and owner order,
/// and do not activate it. Hidden or disposed forms are skipped.
/// </summary>
public static void ForceTopmost(Form form)
{if(form.IsDisposed||!form.Visible)return;SetWindowPos(form.Handle,new IntPtr(-1),0,0,0,0,0x213);}

/// <summary>
/// Walks GW_HWNDNEXT (2) down the Z-order from form and reports whether other appears before the
/// chain ends. The 10000-step cap bounds the walk if the chain keeps changing during enumeration.
/// </summary>
public static bool IsWindowBelow(Form form,Form other)
{var window=form.Handle;for(var step=0;step<10000;step++){window=GetWindow(window,2u);if(window==other.Handle)return true;if(window==IntPtr.Zero)return false;}return false;}

/// <summary>
/// Hooks EVENT_SYSTEM_FOREGROUND (3 to 3) out of context, so action runs on the subscribing
/// thread's message loop each time the foreground window changes. Exceptions are swallowed because
/// they would otherwise unwind into the native callback.
/// </summary>
public static System.IDisposable SubscribeWinEvent(Action action)
{return new WinEventHook(action);}sealed class WinEventHook:System.IDisposable
{WinEventProc callback;IntPtr hook;public WinEventHook(Action action){callback=(hookHandle,eventType,window,objectId,childId,threadId,time)=>{try{action();}catch{}};hook=SetWinEventHook(3u,3u,IntPtr.Zero,callback,0u,0u,0u);}public void Dispose(){if(hook!=IntPtr.Zero)UnhookWinEvent(hook);hook=IntPtr.Zero;GC.KeepAlive(callback);}}

/// <summary>
/// GetHbitmap is given a fully transparent background so alpha is kept, and the blend uses
/// AC_SRC_ALPHA with ULW_ALPHA (2). The bitmap's earlier selection is restored before DeleteObject,
/// because a GDI bitmap still selected into a DC cannot be deleted. Failure raises Win32Exception
/// with the last error.
/// </summary>
public static void UpdateLayeredBitmap(Form form,Bitmap bitmap,int x,int y,byte alpha=255)
{var screenDc=GetDC(IntPtr.Zero);var memoryDc=CreateCompatibleDC(screenDc);var hBitmap=IntPtr.Zero;var previous=IntPtr.Zero;try{hBitmap=bitmap.GetHbitmap(Color.FromArgb(0));previous=SelectObject(memoryDc,hBitmap);var position=new NativePoint(x,y);var size=new NativeSize(bitmap.Width,bitmap.Height);var source=new NativePoint(0,0);var blend=new BlendFunction{BlendOp=0,Alpha=alpha,Format=1};if(!UpdateLayeredWindow(form.Handle,screenDc,ref position,ref size,memoryDc,ref source,0,ref blend,2))throw new System.ComponentModel.Win32Exception(Marshal.GetLastWin32Error());}finally{if(previous!=IntPtr.Zero)SelectObject(memoryDc,previous);if(hBitmap!=IntPtr.Zero)DeleteObject(hBitmap);DeleteDC(memoryDc);ReleaseDC(IntPtr.Zero,screenDc);}}

/// <summary>
/// EvaluateVisibility's result is what ShouldAutoHide returns. A visible, unclipped cursor yields
/// true only when the foreground window holds mouse capture and is fullscreen; a hidden or clipped
/// cursor yields true outright. ShouldAutoHide returns false for this process's own windows,
/// ignored classes and any exception.
/// </summary>
internal static bool EvaluateVisibility(bool suppressed,bool cursorShowing,bool cursorClipped,bool mouseCaptured,bool foregroundFullscreen)
{if(suppressed)return false;if(cursorShowing&&!cursorClipped)return mouseCaptured&&foregroundFullscreen;return true;}internal static bool ShouldAutoHide()
{try{var foreground=GetForegroundWindow();if(foreground==IntPtr.Zero||IsIgnoredWindowClass(foreground))return false;uint processId;var threadId=GetWindowThreadProcessId(foreground,out processId);if(processId==GetCurrentProcessId())return false;var cursor=new CursorInfo{Size=Marshal.SizeOf(typeof(CursorInfo))};if(!GetCursorInfo(ref cursor))return false;NativeRect clip;var virtualScreen=SystemInformation.VirtualScreen;var clipped=GetClipCursor(out clip)&&clip.Bounds.Width>0&&clip.Bounds.Height>0&&!Covers(clip.Bounds,virtualScreen);var guiInfo=new GuiThreadInfo{Size=Marshal.SizeOf(typeof(GuiThreadInfo))};var captured=GetGUIThreadInfo(threadId,ref guiInfo)&&guiInfo.Capture!=IntPtr.Zero;Rectangle frame,client;var fullscreen=TryGetWindowBounds(foreground,out frame,out client)&&IsFullyWithin(frame,client,Screen.FromHandle(foreground).Bounds);return EvaluateVisibility(false,(cursor.Flags&1)!=0,clipped,captured,fullscreen);}catch{return false;}}delegate void WinEventProc(IntPtr hook,uint eventType,IntPtr window,int objectId,int childId,uint threadId,uint time);delegate bool EnumWindowsProc(IntPtr window,IntPtr param);

/// <summary>
/// Covers lets each edge miss by one pixel. For monitor (0,0)-(1920,1080), a frame from (1,1) to
/// (1919,1079) still counts as covering, but one from (2,0) does not. TryGetWindowBounds rejects
/// minimised, invisible, DWM-cloaked (attribute 14) and own-process windows. It prefers the DWM
/// extended frame (attribute 9) over GetWindowRect, and rejects frames narrower or shorter than 10
/// pixels. The client rectangle is its screen origin plus GetClientRect's Right and Bottom, which
/// are the width and height because GetClientRect's origin is zero.
/// </summary>
public static bool IsFullyWithin(Rectangle frame,Rectangle client,Rectangle monitor)
{return Covers(frame,monitor)&&Covers(client,monitor);}static bool Covers(Rectangle outer,Rectangle inner)
{return outer.Left<=inner.Left+1&&outer.Top<=inner.Top+1&&outer.Right>=inner.Right-1&&outer.Bottom>=inner.Bottom-1;}static bool TryGetWindowBounds(IntPtr window,out Rectangle frame,out Rectangle client)
{frame=client=Rectangle.Empty;if(window==IntPtr.Zero||!IsWindowVisible(window)||IsIconic(window))return false;uint processId;GetWindowThreadProcessId(window,out processId);if(processId==GetCurrentProcessId())return false;int cloaked;if(DwmGetWindowAttribute(window,14,out cloaked,4)==0&&cloaked!=0)return false;NativeRect windowRect,clientRect;if(!GetWindowRect(window,out windowRect)||!GetClientRect(window,out clientRect))return false;NativeRect extendedFrame;if(DwmGetWindowAttribute(window,9,out extendedFrame,Marshal.SizeOf(typeof(NativeRect)))==0)windowRect=extendedFrame;frame=windowRect.Bounds;if(frame.Width<10||frame.Height<10)return false;NativePoint origin=default(NativePoint);ClientToScreen(window,ref origin);client=new Rectangle(origin.X,origin.Y,clientRect.Right,clientRect.Bottom);return true;}

/// <summary>
/// GetClassName fills up to 80 characters into the buffer, and the result is matched exactly
/// against the four class names from the string table.
/// </summary>
static bool IsIgnoredWindowClass(IntPtr window)
{var className=new System.Text.StringBuilder(80);GetClassName(window,className,80);return new[]{Localization.StringTable.Fx(),Localization.StringTable.FY(),Localization.StringTable.Fy(),Localization.StringTable.FZ()}.Contains(className.ToString());}

/// <summary>
/// The probe point sits at the horizontal centre of the monitor, 10 pixels below its top edge. The
/// foreground window is checked first; only if it does not cover that point are all windows
/// enumerated. The delegate is kept alive until EnumWindows returns.
/// </summary>
public static bool ShouldHideOnMonitor(Rectangle monitor)
{var probe=new TopmostWindowProbe();probe.monitor=monitor;probe.anchor=new Point(probe.monitor.Left+probe.monitor.Width/2,probe.monitor.Top+10);var foreground=GetForegroundWindow();Rectangle frame,client;if(TryGetWindowBounds(foreground,out frame,out client)&&frame.Contains(probe.anchor)&&!IsIgnoredWindowClass(foreground))return IsFullyWithin(frame,client,probe.monitor);probe.hidden=false;var callback=new EnumWindowsProc(probe.OnWindowEnumerated);EnumWindows(callback,IntPtr.Zero);GC.KeepAlive(callback);return probe.hidden;}

/// <summary>
/// A negative header height makes the DIB top-down, so row 0 is at bits and each row is width*4
/// bytes. Bitmap and Graphics draw straight into that memory, so Graphics.Flush is needed before
/// PresentTo hands the DC to UpdateLayeredWindow. BlitLine SRCCOPYs one screen row starting at
/// (x,y) into row 0, and GetPixelColor reads that row with x clamped to 0..Width-1, taking red from
/// bits 16 to 23 of the little-endian BGRA word. The constructor captures the Win32Exception before
/// Dispose so the error code is not overwritten. Dispose releases Graphics and Bitmap before the
/// DIB memory they point into.
/// </summary>
public sealed class DibCanvas:System.IDisposable
{IntPtr screenDc,memoryDc,dibSection,previousObject,bits;public Bitmap Bitmap;public Graphics Graphics;public int Width,Height;public DibCanvas(int width,int height)
{Width=width;Height=height;screenDc=GetDC(IntPtr.Zero);memoryDc=CreateCompatibleDC(screenDc);var header=new BitmapInfoHeader{Size=(uint)Marshal.SizeOf(typeof(BitmapInfoHeader)),Width=width,Height=-height,Planes=1,Bits=32};dibSection=CreateDIBSection(screenDc,ref header,0u,out bits,IntPtr.Zero,0u);if(dibSection==IntPtr.Zero){var error=new System.ComponentModel.Win32Exception();Dispose();throw error;}previousObject=SelectObject(memoryDc,dibSection);Bitmap=new Bitmap(width,height,width*4,PixelFormat.Format32bppPArgb,bits);Graphics=Graphics.FromImage(Bitmap);}public void PresentTo(Form form,int x,int y)
{Graphics.Flush();var position=new NativePoint(x,y);var size=new NativeSize(Width,Height);var source=new NativePoint(0,0);var blend=new BlendFunction{Alpha=255,Format=1};if(!UpdateLayeredWindow(form.Handle,screenDc,ref position,ref size,memoryDc,ref source,0,ref blend,2))throw new System.ComponentModel.Win32Exception(Marshal.GetLastWin32Error());}public void BlitLine(int x,int y)
{BitBlt(memoryDc,0,0,Width,1,screenDc,x,y,13369376u);}public Color GetPixelColor(int x)
{var pixel=Marshal.ReadInt32(bits,Math.Max(0,Math.Min(Width-1,x))*4);return Color.FromArgb((pixel>>16)&255,(pixel>>8)&255,pixel&255);}public void Dispose()
{if(Graphics!=null)Graphics.Dispose();if(Bitmap!=null)Bitmap.Dispose();if(previousObject!=IntPtr.Zero)SelectObject(memoryDc,previousObject);if(dibSection!=IntPtr.Zero)DeleteObject(dibSection);if(memoryDc!=IntPtr.Zero)DeleteDC(memoryDc);if(screenDc!=IntPtr.Zero)ReleaseDC(IntPtr.Zero,screenDc);Graphics=null;Bitmap=null;memoryDc=dibSection=screenDc=previousObject=IntPtr.Zero;}}}internal static class TimeZoneLookup{
/// <summary>
/// The XML file beside the executable is read with DTDs ignored and no resolver. The first element
/// whose space-separated attribute list contains name supplies the id, and FindSystemTimeZoneById
/// runs only to throw if Windows lacks that zone. If nothing matches, ArgumentException is thrown.
/// </summary>
public static string FindTimeZoneId(string name){using(var reader=XmlReader.Create(Path.Combine(AppDomain.CurrentDomain.BaseDirectory,Localization.StringTable.Fz()),new XmlReaderSettings{DtdProcessing=DtdProcessing.Ignore,XmlResolver=null})){var document=XDocument.Load(reader);foreach(var element in document.Descendants(Localization.StringTable.fA()))if(((string)element.Attribute(Localization.StringTable.fa())).Split(' ').Contains(name)){var id=(string)element.Attribute(Localization.StringTable.fB());TimeZoneInfo.FindSystemTimeZoneById(id);return id;}}throw new ArgumentException(Localization.StringTable.fb());}}public sealed class AudioMeter:System.IDisposable
{readonly global::ActionBar.SliderController slider=new global::ActionBar.SliderController();readonly System.Collections.Generic.List<IAudioMeterInformation> meters=new System.Collections.Generic.List<IAudioMeterInformation>();DateTime nextRefresh=DateTime.MinValue;public float Value;public bool VolumeAvailable=>slider.IsRunning;public float Volume=>slider.CurrentVolume;public bool SetVolume(float volume)=>slider.RequestVolume(volume);public bool Available=>meters.Count>0;static void Release(object comObject){if(comObject!=null&&Marshal.IsComObject(comObject))Marshal.ReleaseComObject(comObject);}
/// <summary>
/// Value eases towards the loudest session peak: rising, it closes 65% of the gap, so 0 becomes
/// 0.65 and then 0.8775 at peak 1; falling, it is multiplied by 0.83, so 0.8775 becomes about
/// 0.728. With active false the peak is 0 and Value only decays. Meters that fail are skipped.
/// </summary>
public void Update(bool active)
{if(DateTime.UtcNow>=nextRefresh){RefreshSessions();nextRefresh=DateTime.UtcNow.AddSeconds(4);}float peak=0;if(active)foreach(var meter in meters)try{if(meter.GetPeakValue(out float level)>=0)peak=Math.Max(peak,level);}catch{}Value=peak>Value?Value+(peak-Value)*.65f:Value*.83f;}
/// <summary>
/// Only active render endpoints (eRender, DEVICE_STATE_ACTIVE) are scanned, and only sessions whose
/// process id belongs to a process with the table-supplied name are kept. Setting session to null
/// after adding it moves ownership to meters, so the finally block does not release a meter still
/// in use. Any failure leaves whatever meters were gathered so far.
/// </summary>
void RefreshSessions()
{foreach(var meter in meters)Release(meter);meters.Clear();object enumeratorObject=null;IMMDeviceCollection devices=null;try{try{enumeratorObject=new MMDeviceEnumeratorComObject();var enumerator=(IMMDeviceEnumerator)enumeratorObject;enumerator.EnumAudioEndpoints(0,1u,out devices);devices.GetCount(out uint count);var processIds=new HashSet<uint>();foreach(var process in System.Diagnostics.Process.GetProcessesByName(Localization.StringTable.fC())){processIds.Add((uint)process.Id);process.Dispose();}for(uint index=0;index<count;index++){IMMDevice device=null;object managerObject=null;IAudioSessionEnumerator sessions=null;try{devices.Item(index,out device);var managerId=typeof(IAudioSessionManager2).GUID;device.Activate(ref managerId,23u,IntPtr.Zero,out managerObject);((IAudioSessionManager2)managerObject).GetSessionEnumerator(out sessions);sessions.GetCount(out int sessionCount);for(var sessionIndex=0;sessionIndex<sessionCount;sessionIndex++){object session=null;try{sessions.GetSession(sessionIndex,out session);((IAudioSessionControl)session).GetProcessId(out uint processId);if(processIds.Contains(processId)){var meter=session as IAudioMeterInformation;if(meter!=null){meters.Add(meter);session=null;}}}catch{}finally{Release(session);}}}catch{}finally{Release(sessions);Release(managerObject);Release(device);}}}catch{}}finally{Release(devices);Release(enumeratorObject);}}
/// <summary>
/// Releases the meters' COM references and clears the list, so Available turns false afterwards.
/// </summary>
public void Dispose()
{slider.Dispose();foreach(var meter in meters)Release(meter);meters.Clear();}}}
