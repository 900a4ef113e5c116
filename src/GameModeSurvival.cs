/*
 * Survival mode: IsRoundFinished always returns false, so the base class never loads a next map
 * from this mode; it uses teams, and its setup hooks do nothing.
 */
using UnityEngine;

/// <summary>
/// Handles survival game mode logic
/// </summary>
public class GameModeSurvival : GameModeBase
{
    public const int TotalDeadEnemies = 0;

    public override void OnSetup()
    {
    }

    public override void OnTearDown()
    {
    }

    public override GameMode GetGameModeType()
    {
        return GameMode.Survival;
    }

    public void IncreaseTeamScore(Team team)
    {
       
    }

    public override bool IsRoundFinished()
    {
        return false;
    }

    public override bool IsUsingTeams()
    {
        return true;
    }    
}
