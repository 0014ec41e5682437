/*
 * Sprint (4 ms) switch passed to Initialize; callers only use no, which is 0 like set_no.
 */
namespace ZalriVia
{
    public enum ms_Type
    {
        ms_no = 0
    }
}
