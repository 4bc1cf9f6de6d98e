/*
 * Lets the mouse wheel move a UI Scrollbar on the same object.
 */
using UnityEngine;

public class BDeslocamento : MonoBehaviour
{
    [SerializeField] private RectTransform _janelaDeslocada;
    private UnityEngine.UI.Scrollbar _bDeslocamento;
    private Vector3 _posJanelaMIN_IN;
    private float _altJanela;
    private MPerguntas _mPerguntas;

    private void Start()
    {
        _mPerguntas = MPerguntas.instancia;
        _bDeslocamento = GetComponent<UnityEngine.UI.Scrollbar>();

        _posJanelaMIN_IN = _janelaDeslocada.transform.localPosition;
    }

    private void Update()
    {
        if (Input.GetAxis("Roda do Rato") != 0)
        {
            // The axis value is subtracted, so a positive wheel reading lowers the value, which
            // the Scrollbar keeps within 0..1.
            _bDeslocamento.value -= Input.GetAxis("Roda do Rato");
        }
    }
}
