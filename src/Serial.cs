/*
 * Connects the serial controller. Awake opens the port named by _nomePorta when one is set; each
 * frame Update hands every complete line read from it to TesteSerial.AoReceberDados on this object
 * through SendMessage. portaAberta tells whether the controller is connected, and Write sends it
 * text.
 */
using System.IO.Ports;
using UnityEngine;

public class Serial : MonoBehaviour
{
    /// <summary>
    /// nome da porta do comando (vazio: sem comando)
    /// </summary>
    [SerializeField]
    private string _nomePorta;

    [SerializeField]
    private int _velocidade = 9600;

    private static SerialPort _porta;

    /// <summary>
    /// Text read after the last line break, kept until the rest of its line arrives.
    /// </summary>
    private string _resto = "";

    private void Awake()
    {
        if (string.IsNullOrEmpty(_nomePorta))
        {
            return;
        }

        try
        {
            _porta = new SerialPort(_nomePorta, _velocidade);
            _porta.Open();
        }
        catch (System.Exception e)
        {
            Debug.LogWarning("Comando: a porta " + _nomePorta + " não abriu (" + e.Message + ")");
            _porta = null;
        }
    }

    private void Update()
    {
        if (!portaAberta || _porta.BytesToRead == 0)
        {
            return;
        }

        _resto += _porta.ReadExisting();
        int fim;
        while ((fim = _resto.IndexOf('\n')) >= 0)
        {
            string linha = _resto.Substring(0, fim).Trim('\r');
            _resto = _resto.Substring(fim + 1);
            if (linha != "")
            {
                SendMessage("AoReceberDados", linha);
            }
        }
    }

    public static void Write(string texto)
    {
        if (portaAberta)
        {
            _porta.Write(texto);
        }
    }

    public static bool portaAberta
    {
        get => _porta != null && _porta.IsOpen;
    }
}
