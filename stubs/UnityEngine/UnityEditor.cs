// Stands in for the UnityEditor namespace, which the game only names in a using line.
namespace UnityEditor
{
	public static class EditorNamespace { }
}
