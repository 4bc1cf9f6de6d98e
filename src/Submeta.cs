/*
 * Controls one flag on the track. Ativar stores whether it is active and hides the mesh while it
 * is active, showing it again when it is turned off. Setting the ativada property directly changes
 * only the stored flag and leaves the mesh as it was.
 */
using UnityEngine;

/// <summary>
/// classe da submeta para os jogadores
/// </summary>
public class Submeta : MonoBehaviour
{
    /// <summary>
    /// se esta ativa ou nao
    /// </summary>
    private bool _ativada;

    /// <summary>
    /// forma visual da bandeira
    /// </summary>
    private MeshRenderer _forma;

    /// <summary>
    /// The renderer is fetched here, so Ativar must not run before this object's Awake.
    /// </summary>
    private void Awake() {
        _forma = GetComponent<MeshRenderer>();
    }

    public void Ativar(bool ativar)
    {
        _ativada = ativar;

        //is the cloth displayed
        _forma.enabled = !ativar;
    }

    /// <summary>
    /// propriedades
    /// </summary>
    public bool ativada { get => _ativada; set => _ativada = value; }

}
