/*
 * Stand-in for the game's Unity scenes and prefabs (race level and its player prefab), as code, wired as the inspector would.
 */
using UnityEngine;

static partial class Cenas
{
    private static void PrefabsCorrida() { }

    private static void Nivel() => NovoSistemaJogo("1");
}
