/*
 * Abstract base that gives each character a type (Enemy, Player or Monster) and an owner, both set
 * only by subclasses.
 */
using UnityEngine;
using System;

public abstract class GameCharacter
{
    public enum Types
    {
        Enemy = 0,
        Player = 1,
        Monster = 2,
    }

    private CharacterPattern characterPattern = null;

    protected GameCharacter()
    {
    }

    public Types Type { get; protected set; }
    public GameCharacter Owner { get; protected set; }
}
