/*
 * Quiz answer: its text and whether it is correct, both set only by the constructor.
 */
using UnityEngine;

public class Resposta
{
    private string _texto;
    private bool _correta;

    public Resposta(string texto, bool correta) 
    {
        _texto = texto;
        _correta = correta;
    }


    public string texto { get { return _texto; } }
    public bool correta { get { return _correta;} }
}
