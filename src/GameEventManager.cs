/*
 * Keeps a list of GameEvents and calls Update on each one once per frame. An event gets OnDestroy
 * when it leaves the list, and every event leaves when the manager is destroyed.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Runs the pending GameEvents every frame; an event removes itself through OnDone.
/// </summary>
public class GameEventManager : MonoBehaviour
{
	List<GameEvent> _GameEventList = new List<GameEvent>();

	static GameEventManager _instance = null;
	public static GameEventManager Instance
	{
		get
		{
			return _instance;
		}
	}

	void Awake()
	{
		_instance = this;
	}

	void OnDestroy()
	{
		RemoveGameEventAll();
		// Clears the static only if no newer manager has replaced it in Awake.
		if (_instance == this)
		{
			_instance = null;
		}
	}

	void Update()
	{
		// Iterating a copy lets an event add or remove events during Update, and the Contains
		// check skips any event removed earlier in the same pass.
		foreach (GameEvent gameEvent in _GameEventList.ToArray())
		{
			if (_GameEventList.Contains(gameEvent))
			{
				gameEvent.Update();
			}
		}
	}

	public void AddGameEvent(GameEvent gameEvent)
	{
		_GameEventList.Add(gameEvent);
	}

	public void RemoveGameEvent(GameEvent gameEvent)
	{
		// OnDestroy runs only when the event was in the list, so removing an event twice destroys
		// it once.
		if (_GameEventList.Remove(gameEvent))
		{
			gameEvent.OnDestroy();
		}
	}

	public void RemoveGameEventAll()
	{
		foreach (GameEvent gameEvent in _GameEventList.ToArray())
		{
			RemoveGameEvent(gameEvent);
		}
	}
}
