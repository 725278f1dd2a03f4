namespace App.Core
{
    /// <summary>
    /// Which guided hint the HintController shows; None when no hint runs.
    /// </summary>
    public enum HintMode
    {
        None,
        Settings,
        Connects,
        RestoreEye
    }
}
