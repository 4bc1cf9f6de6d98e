/*
 * Stand-in for the game's Unity scenes and prefabs (video tutorials), as code, wired as the inspector would.
 */
using UnityEngine;

static partial class Cenas
{
    private static void Videotutoriais() => NovoSistemaJogo("menuVideotutoriais");
}
