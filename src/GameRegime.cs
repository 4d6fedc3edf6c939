/*
 * How the menu opens a scene: Free shows the level list, Missions loads it at level 0.
 */
public enum GameRegime
{
    Free,
    Missions
}
