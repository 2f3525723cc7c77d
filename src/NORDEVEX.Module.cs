// Named by a using in the project's files; nothing of it is called.
namespace NORDEVEX.Module
{
}
