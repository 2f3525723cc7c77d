/*
 * Component derived from ComposeDelegate whose Start and Update are empty.
 */
using UnityEngine;


public class ComposeDirectionTime : ComposeDelegate
{
	public ComposeDirectionTime ()
	{
	}


	private void Start ()
	{
	}


	private void Update ()
	{
	}
}
