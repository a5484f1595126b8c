using System;

/// <summary>
/// Achievements already unlocked, kept in the save so each one is sent only once.
/// </summary>
[Serializable]
public class Achievements
{
    public bool timedGame;
    public bool firstMultiplier;
    public bool maxMultiplier;
}
