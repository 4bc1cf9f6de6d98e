/*
 * Routes button clicks by a string key: it toggles and clears a text field, creates a section
 * named by that field's text, or forwards the key to MPerguntas, and any other key does nothing.
 */
using UnityEngine;

public class BotaoAd : MonoBehaviour
{
    [SerializeField] private GameObject[] objetosInterativos;

    public void Clicar(string botao)
    {
        switch (botao)
        {
            case "AdSeccao":
                if (objetosInterativos[0].activeSelf)
                {
                    objetosInterativos[0].SetActive(false);
                }
                else
                {
                    // Opening the field empties it and focuses it so typing starts at once.
                    objetosInterativos[0].SetActive(true);

                    TMPro.TMP_InputField caixaTexto = objetosInterativos[0].GetComponent<TMPro.TMP_InputField>();
                    caixaTexto.text = "";
                    caixaTexto.ActivateInputField();
                }

                break;

            case "CriarSeccao":
                objetosInterativos[0].SetActive(false);

                // The text is read after the field is hidden, and deactivating the field leaves
                // its text as it was.
                FindObjectOfType<MPerguntas>().CriarSeccao(objetosInterativos[0].GetComponent<TMPro.TMP_InputField>().text);

                break;

            case "AdPergunta":
                FindObjectOfType<MPerguntas>().ClicarBotao(botao);

                break;
        }

        
    }
}
