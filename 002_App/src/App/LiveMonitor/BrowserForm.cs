using System;
using System.Drawing;
using System.Threading.Tasks;
using System.Windows.Forms;
using Microsoft.Web.WebView2.Core;
using Microsoft.Web.WebView2.WinForms;

namespace App.LiveMonitor
{
/// <summary>
/// Hosts a chat service's web page in a WebView2 control. Strings the page posts go to the string
/// listeners; closing the window goes to the plain listeners. The window stays hidden until shown
/// for sign-in or for opening a chat. The settings the callers pass are not needed here.
/// </summary>
public sealed class BrowserForm : Form
{
    private Action<string> messageReceived;
    private Action closed;
    private WebView2 view;

    public BrowserForm(AppSettings settings)
    {
        ClientSize = new Size(900, 700);
        StartPosition = FormStartPosition.Manual;
        FormClosed += delegate { closed?.Invoke(); };
    }

    public void AddMessageListener(Action<string> listener)
    {
        messageReceived += listener;
    }
    public void AddClosedListener(Action listener)
    {
        closed += listener;
    }

    /// <summary>
    /// Throws when the WebView2 runtime cannot start; the caller treats that as a failed connect.
    /// The browser profile is kept in the program's data folder. The service page's address is a
    /// hidden string that this repository does not hold, so no page is navigated to.
    /// </summary>
    public async Task InitializeAsync()
    {
        view = new WebView2 { Dock = DockStyle.Fill };
        Controls.Add(view);
        var environment = await CoreWebView2Environment.CreateAsync(null, Program.DataDir);
        await view.EnsureCoreWebView2Async(environment);
        view.CoreWebView2.WebMessageReceived += OnWebMessageReceived;
    }

    private void OnWebMessageReceived(object sender, CoreWebView2WebMessageReceivedEventArgs e)
    {
        string message;
        // Only plain strings are passed on; anything else the page posts is ignored.
        try { message = e.TryGetWebMessageAsString(); }
        catch (ArgumentException) { return; }
        messageReceived?.Invoke(message);
    }

    /// <summary>
    /// Does nothing while the page is still starting up.
    /// </summary>
    public Task PostMessageToPageAsync(string message)
    {
        view?.CoreWebView2?.PostWebMessageAsString(message);
        return Task.CompletedTask;
    }

    public void HideWindow()
    {
        Hide();
    }

    /// <summary>
    /// Centres the window on the owner, or on the screen under the cursor when there is none. An
    /// owner also becomes the window's Owner.
    /// </summary>
    public void ShowRelativeTo(Form owner)
    {
        if (owner != null)
            Owner = owner;
        Rectangle area = owner != null ? owner.Bounds : Screen.FromPoint(Cursor.Position).WorkingArea;
        Location = new Point(area.X + (area.Width - Width) / 2, area.Y + (area.Height - Height) / 2);
        Show();
        Activate();
    }
}
}
