/*
 * Judges a racer's answer when it drives through this portal's trigger. It checks the answer for
 * this portal's section, then plays a sound, updates the score, flashes a colour and changes
 * speed.
 */
using UnityEngine;

public class ColisaoPortal : MonoBehaviour
{
    [SerializeField] private Portal _portal;
    [SerializeField] private int _seccao;

    private Color _corCerta;
    private Color _corErrada;

    private void Start()
    {
        ColorUtility.TryParseHtmlString("#5CFF78", out _corCerta);
        ColorUtility.TryParseHtmlString("#CE4040", out _corErrada);
    }

    private void OnTriggerEnter(Collider outro)
    {
        Jogador2 jogador = outro.GetComponent<Jogador2>();

        if (!jogador) { return; }

        if (jogador.haPortalColididoSN) { return; }

        // The portal is registered before scoring, so repeat trigger events from the same pass are
        // stopped by the check above.
        jogador.AdPortalColidido(this);

        if (_portal.DevRespostas(jogador.jogador1.nJogador, _seccao).correta)
        {
            jogador.jogador1.TocarSom("RespostaCerta");
            jogador.jogador1.AdCertas(1);
            jogador.jogador1.AnimarCorAviso(_corCerta, 1.5f, 0.1f);

            jogador.Acelerar(2.3f, 1f, 1f);
        }
        else
        {
            jogador.jogador1.TocarSom("RespostaErrada");
            jogador.jogador1.AdErradas(1);
            jogador.Acelerar(0.1f, 1f, 1f);
            jogador.jogador1.AnimarCorAviso(_corErrada, 1.5f, 0.1f);
        }

        // The player's question is cleared after scoring, whether the answer was right or wrong.
        _portal.LimparPergunta(jogador.jogador1);
    }
}
