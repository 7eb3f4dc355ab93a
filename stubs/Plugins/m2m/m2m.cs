// Stand-in for the m2m library: ActivityController imports its namespace but uses none of its members.
namespace m2m
{
    internal static class Namespace
    {
    }
}
