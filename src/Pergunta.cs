/*
 * Quiz question that holds its text and an array of answers; both can be replaced through the
 * properties.
 */
using UnityEngine;

public class Pergunta
{
    private string _texto;
    private Resposta[] _respostas;

    public Pergunta(string texto, Resposta[] respostas)
    {
        _texto = texto;
        _respostas = respostas;
    }

    /// <summary>
    /// Starts with three blank answers, and only the first is marked correct.
    /// </summary>
    public Pergunta(string texto)
    {
        _texto = texto;
        _respostas = new Resposta[] {new Resposta("", true), new Resposta("", false), new Resposta("", false)};
    }

    public string texto { get { return _texto; } set { _texto = value;} }
    public Resposta [] respostas { get { return _respostas;} set { _respostas = value;}  }
}
