/*
 * Declares GetUnit, which returns the implementer's unit as a string.
 */
namespace TalreLin.School.Core
{
    public interface IUnitable
    {
        string GetUnit();
    }
}
