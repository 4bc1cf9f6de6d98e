/*
 * Data for one map: an identifier, image, title, description, place and lap count, all set in the
 * constructor. Only the lap count can be changed later, and SistemaJogo uses it both as the number
 * of laps and as the number of questions each portal gets per player.
 */
using UnityEngine;

public class InfoMapa
{
    private string _mapa;
    private Sprite _imagem;
    private string _titulo;
    private string _descricao;
    private string _lugar;
    private int _nVoltas;

    public InfoMapa(string mapa, Sprite imagem, string titulo, string descricao, string lugar, int nVoltas)
    {
        _mapa = mapa;
        _imagem = imagem;
        _titulo = titulo;
        _descricao = descricao;
        _lugar = lugar;
        _nVoltas = nVoltas;
    }

    public string mapa { get => _mapa; }

    public Sprite imagem { get => _imagem; }

    public string titulo { get => _titulo; }

    public string descricao { get => _descricao; }

    public string lugar { get => _lugar; }

    public int nVoltas { get => _nVoltas; set => _nVoltas = value; }
}
