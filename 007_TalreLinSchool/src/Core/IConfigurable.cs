/*
 * Takes one configuration of type C; the in modifier makes C contravariant.
 */
namespace TalreLin.School.Core
{
    public interface IConfigurable<in C>
    {
        void Configure(C config);
    }
}
