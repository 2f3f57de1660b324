namespace XNALibrary
{
    /// <summary>
    /// The volume a cancelled song fade is left at
    /// </summary>
    public enum FadeCancelOptions
    {
        Source,
        Target
    }
}
