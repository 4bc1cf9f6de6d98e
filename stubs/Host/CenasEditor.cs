/*
 * Stand-in for the game's Unity scenes and prefabs (question-set editor), as code, wired as the inspector would.
 */
using UnityEngine;

static partial class Cenas
{
    private static void PrefabsEditor() { }

    private static void EditorPerguntas() => NovoSistemaJogo("menuEditorPerguntas");
}
