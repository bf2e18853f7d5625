/*
 * Shared game constants: scene indices numbered from 0 for scene loading, subworld count, layout
 * gap coefficients and three rising hint costs.
 */
using UnityEngine;

public class Const
{
    public enum SceneIndex
    {
        LOAD_SCENE = 0,
        HOME_SCENE,
        WORLD_SCENE,
        LEVEL_SCENE,
        GAME_SCENE,
    }

    public const int NUM_SUBWORLD = 5;
    public const float CELL_GAP_COEF = 0.06f;
    public const float COL_GAP_COEF = 0.4f;
    public const int HINT_COST_FIRST = 60;
    public const int HINT_COST_SECOND = 120;
    public const int HINT_COST_THIRD = 180;
}
