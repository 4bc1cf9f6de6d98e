/*
 * Links a TMP input field in the question editor to MEditorPerguntas's colour toggle and to
 * MPerguntas's removal of this GameObject.
 */
using UnityEngine;
using TMPro;

public class ObResposta : MonoBehaviour
{

    private TMP_InputField _objeto;
    private MEditorPerguntas _mEdP;
    
    private void Start()
    {
        // The singleton is read once here, so MEditorPerguntas must exist before this Start runs.
        _mEdP = MEditorPerguntas.instancia;
        _objeto = GetComponent<TMP_InputField>();
    }

    public void AlternarCores() => _mEdP.AlternarCores(_objeto);

    public void RemResposta()
    {

    }

    public void AdResposta()
    {

    }

     public void RemPergunta() => MPerguntas.instancia.RemPergunta(gameObject);
}
