/*
 * Empty MonoBehaviour base that ComposeCutSceneControl and ComposeDirectionTime derive from.
 */
using UnityEngine;


public class ComposeDelegate : MonoBehaviour
{
	public ComposeDelegate ()
	{
	}
}
