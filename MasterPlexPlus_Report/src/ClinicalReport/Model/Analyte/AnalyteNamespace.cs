namespace MasterPlexPlus_Report.ClinicalReport.Model.Analyte
{
    /// <summary>
    /// The EX product imports this namespace (MasterPlexPlus_EX Dashboard/EXDB_Model.cs) and uses no type from
    /// it. A namespace exists in an assembly only through a type it holds, so this empty class
    /// keeps it.
    /// </summary>
    public static class AnalyteNamespace
    {
    }
}
