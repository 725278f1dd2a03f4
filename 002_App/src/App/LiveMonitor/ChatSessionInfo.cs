/*
 * Holds a live flag with session and title strings.
 */
using Localization;

namespace App.LiveMonitor
{
  public sealed class ChatSessionInfo
  {
    public bool Live;
    public string Session = StringTable.CachedString3();
    public string Title = StringTable.CachedString3();
  }
}
