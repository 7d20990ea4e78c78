namespace CMMath
{
    /// <summary>
    /// Result codes of CMMathParser: CheckError gives 0 when the parser reported no error.
    /// </summary>
    public static class CMMErrorCodes
    {
        public const int CME_SUCCESS = 0;
    }

    /// <summary>
    /// The same success code, as the equation compares it.
    /// </summary>
    public enum ERROR_ENUM : int
    {
        NOERROR = CMMErrorCodes.CME_SUCCESS
    }
}
