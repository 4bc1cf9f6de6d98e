/*
 * Data for one player's choices (piece, name and color), fixed at construction; Sistema starts one
 * player for each such record.
 */
using UnityEngine;

public class InfoJogador
{
    private string _nome;

    private InfoFicha _ficha;

    private Color32 _cor;

    public InfoJogador(InfoFicha ficha, string nome, Color32 cor)
    {
        _ficha = ficha;
        _nome = nome;
        _cor = cor;
    }

    public InfoFicha ficha { get => _ficha; }

    public string nome { get => _nome; }

    public Color32 cor { get => _cor; }
}
