/*
 * Data for one selectable piece: a name, a piece name and a description, all fixed at construction
 * and exposed read-only.
 */
using UnityEngine;

public class InfoFicha
{
    private string _nome;

    private string _nomeFicha;

    private string _descricao;

    public InfoFicha(string nome, string nomeFicha, string descricao)
    {
        _nome = nome;
        _nomeFicha = nomeFicha;
        _descricao = descricao;
    }

    public string nome { get => _nome; }

    public string ficha { get => _nomeFicha; }

    public string descricao { get => _descricao; }
}
