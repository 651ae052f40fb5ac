namespace belrovex.functions
{
    /// <summary>
    /// Named only by a field of MainWindow; it has no members.
    /// </summary>
    class managedlls
    {
    }
}
