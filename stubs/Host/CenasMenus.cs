/*
 * Stand-in for the game's Unity scenes and prefabs (map and piece choice, match check, controller
 * and credits menus, and the pieces), as code, wired as the inspector would.
 */
using System.IO;
using UnityEngine;
using static Inspector;

static partial class Cenas
{
    /// <summary>One piece prefab for each piece in Fichas.nar: an Animator, and its body, Corpo, and wings.</summary>
    private static void PrefabsMenus()
    {
        foreach (string linha in File.ReadAllLines(Path.Combine(Application.dataPath, "Recursos", "Fichas.nar")))
        {
            string ficha = linha.Split('|')[2];
            Resources.RegistarPrefab("Fichas/" + ficha, () =>
            {
                GameObject g = Objeto(ficha);
                g.Com<Animator>();
                Objeto("Corpo", g.transform).Com<MeshRenderer>();
                Objeto("Asas", g.transform).Com<MeshRenderer>();
                return g;
            });
        }
    }

    private static void MenuSelecaoMapa() => NovoSistemaJogo("menuSelecaoMapa");
    private static void MenuSelFicha() => NovoSistemaJogo("menuSelecaoFicha");
    private static void MenuVerifPartida() => NovoSistemaJogo("menuVerifPartida");
    private static void MenuControlosComando() => NovoSistemaJogo("menuControlosComando");
    private static void MenuCreditos() => NovoSistemaJogo("menuCreditos");
}
