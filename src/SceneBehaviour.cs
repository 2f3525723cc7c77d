/*
 * Declares construction and teardown hooks plus two bool-returning Android back-button calls.
 */
using UnityEngine;

	public interface SceneBehaviour
	{
		void Destructor();
		void Constructor();
		bool PushedAndroidBackButton();
		bool IsPushedAndroidBackButton();
	}
