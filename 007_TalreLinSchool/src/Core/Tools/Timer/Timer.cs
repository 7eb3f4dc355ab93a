// The namespace HandMaster and HandMasterMenu import. They use none of its members, so the namespace stays empty.
namespace TalreLin.School.Core.Tools.Timer
{
}
