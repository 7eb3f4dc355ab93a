// The namespace the status info delegate file imports. It uses none of its members, so the namespace stays empty.
namespace VALROVIA.Json
{
}
