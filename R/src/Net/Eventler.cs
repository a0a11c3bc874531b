namespace R.Net
{
    /// <summary>
    /// EventManager kuyruğundaki olayların adları.
    /// </summary>
    internal enum Eventler
    {
        connectionComplete,
        error,
    }
}
