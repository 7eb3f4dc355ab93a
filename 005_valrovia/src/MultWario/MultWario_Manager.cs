/*
 * Holds one public constant, MaxMultiplier, fixed at 12.
 */
namespace VALROVIA.MultWario
{
    public class MultWario_Manager
    {
        public const int MaxMultiplier = 12;
    }
}
