namespace MapControlDemo.ViewControl
{
    /// <summary>
    /// MainPage imports MapControlDemo.ViewControl; nothing of it is used.
    /// </summary>
    public static class ViewControlNamespace
    {
    }
}
