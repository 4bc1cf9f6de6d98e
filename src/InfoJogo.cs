/*
 * Holds the current match setup that Sistema keeps across scenes: the chosen map, the players, the
 * selected question set and a string of preference flags.
 */
using UnityEngine;
using System.Collections.Generic;

public class InfoJogo
{
    /// <summary>
    /// mapa
    /// </summary>
    private InfoMapa _mapa;

    /// <summary>
    /// lista de jogadores
    /// </summary>
    private List<InfoJogador> _jogadores;

    /// <summary>
    /// Each character is one flag, and '1' means on; preference 0 chooses whether the players get
    /// different question orders.
    /// </summary>
    public char[] prefas0;

    /// <summary>
    /// caso exita aqui será guardado o narrado selecionado caso contrario ficarao queridos perguntar
    /// </summary>
    public Narrado narrado = null;
    

    public InfoJogo(InfoMapa mapa)
    {
        _mapa = mapa;
    }

    public InfoJogo(){}

    /// <summary>
    /// Stores the list reference itself, so later changes to that list are seen here.
    /// </summary>
    public void AdJogadores(List<InfoJogador> jogadores)
    {
        _jogadores = jogadores;
    }

    /// <summary>
    /// Any character other than '1' gives false; an index outside the array throws.
    /// </summary>
    public bool DevPrefa(int indice)
    {
        if (prefas0[indice] == '1')
        {
            return true;
        }
        return false;
    }

    public InfoMapa mapa
    {
        get => _mapa;
        set => _mapa = value;
    }
    public List<InfoJogador> jogadores
    {
        get => _jogadores;
    }
}
