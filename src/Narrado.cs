/*
 * Holds a question set's file name, display title and full path as read-only values, stored in the
 * order the caller passes them.
 */
using UnityEngine;

public class Narrado
{
    private string _titulo;
    private string _nome;
    private string _loc;

    public Narrado(string titulo, string nome, string loc)
    {
        _titulo = titulo;
        _nome = nome;
        _loc = loc;
    }

    #region Propriedades

    public string titulo { get => _titulo; }

    public string nome { get => _nome; }

    public string loc { get => _loc; }

    #endregion
}
