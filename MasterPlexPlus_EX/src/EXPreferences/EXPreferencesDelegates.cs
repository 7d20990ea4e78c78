namespace MasterPlexPlus_EX.EXPreferences
{
    /// <summary>
    /// Callback for setting a preference on or off
    /// </summary>
    public delegate void Set(object sender, bool @set);
}
