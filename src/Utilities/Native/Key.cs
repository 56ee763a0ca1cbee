namespace DeepL.Utilities.Native
{
    /// <summary>
    /// Windows virtual-key codes.
    /// </summary>
    public enum Key
    {
        F9 = 0x78,
    }
}
