/*
 * Abstract base with no members besides a public parameterless constructor.
 */
namespace MasterPlexPlus_EX.EXApp
{
    public abstract class ExNormalizationData
    {
        public ExNormalizationData()
        {
        }
    }
}
