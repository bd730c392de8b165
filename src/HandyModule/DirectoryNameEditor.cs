namespace HandyModule
{
    /// <summary>
    /// Picks a folder in the property grid: the framework's folder editor.
    /// </summary>
    public class DirectoryNameEditor : System.Windows.Forms.Design.FolderNameEditor { }
}
