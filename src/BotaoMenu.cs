/*
 * A start-menu button that plays a confirm sound and asks MenuInicial to load the scene named in
 * _nome, optionally after a click animation. It also reports its own selection to MenuInicial.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BotaoMenu : MonoBehaviour
{
    [SerializeField]
    bool _animar = false;

    [SerializeField]
    private string _nome;

    [SerializeField]
    private GameObject _obImagemSel;

    [SerializeField]
    private Animator _animClique;

    public void ClicarBotao()
    {
        Sistema.instancia.audioJogo.Tocar("Prosseguir", 1);

        if (_animar) 
        {
            _animClique.SetTrigger("Clicar");

            StartCoroutine(AnimClicarBotao());
        }
        else
        {
            ClicarOpcao();
        }
    }

    public void Selecionar(bool selecionar)
    {
        // Deselecting clears MenuInicial's selected button rather than restoring another one.
        MenuInicial.instancia.AlterarBotaoSelecionado(selecionar ? this : null);
        _obImagemSel.SetActive(selecionar);
    }

    private IEnumerator AnimClicarBotao()
    {
        // The delay lets the Clicar animation play before the scene load begins.
        yield return new WaitForSeconds(0.3f);

        ClicarOpcao();
    }

    private void ClicarOpcao()
    {
        MenuInicial.instancia.IniciarAnimCarregarCena(_nome);
    }

    public string nome
    {
        get
        {
            return _nome;
        }
    }
}
