/*
 * Declares the Set callback, taking the sender and a boolean flag.
 */
namespace MasterPlexPlus_AQS
{
    public delegate void Set(object sender, bool set);
}
