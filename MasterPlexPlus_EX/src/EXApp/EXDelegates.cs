namespace MasterPlexPlus_EX.EXApp
{
    /// <summary>
    /// Callback for initializing a grid with the given dimensions
    /// </summary>
    public delegate void InitGridFunction(int row, int col);

    /// <summary>
    /// Callback for an update
    /// </summary>
    public delegate void UpdateFunction();
}
