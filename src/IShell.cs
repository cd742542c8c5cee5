namespace VS2ThemeEditor
{
    /// <summary>
    /// The contract under which ShellViewModel is exported.
    /// </summary>
    public interface IShell
    {
    }
}
