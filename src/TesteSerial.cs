/*
 * Turns keyboard axes and serial controller lines into per-player axis and button state for a
 * two-player game. Start builds four buttons and six axes in a fixed order. FixedUpdate reads
 * keyboard input for the four player axes and sums it into the two shared ones. AoReceberDados
 * parses each serial line, writes the controller part of the same axes and buttons, and re-sums
 * the shared pair. Each axis adds its keyboard and controller parts and runs a press, hold and
 * release state machine on the sum. The static lists exist only after Start.
 */
using UnityEngine;
using System.Collections.Generic;
/// <summary>
///	Script para avaliar a serial.
/// - Funciona colocando este script numa cena.
/// </summary>
public class TesteSerial : MonoBehaviour
{
	#region AtributosPrivados
	private enum Estado
	{
		Neutro,
		Premido,
		Mantido,
		Largado
	}
	private class Botao
	{
		private string _nome;
		/// <summary>
		/// The flag starts clear, so the button is released until a serial line presses it.
		/// </summary>
		private bool _premido = false;
		public Botao (string nome)
		{
			_nome = nome;
		}
		/// <summary>
		/// Returns true only while the flag is set. A non-continuous query clears it, so it returns
		/// true once per press; a continuous one returns true on every query until Atualizar(false).
		/// </summary>
		public bool Premido (bool cliqueContinuo)
		{
			if (!_premido) {
				return false;
			}
			if (!cliqueContinuo)
				Atualizar (false);
			return true;
		}
		public void Atualizar(bool premir)
		{
			_premido = premir;
		}
		public string nome{ get { return _nome; } }
	}

	public class Eixo
	{
		private string _nome;
		private float _valorEixoComando;
		private float _valorEixoTeclado;
		private float _valorEixoSomado;
		private Estado _estadoAtual;

		public Eixo (string nome)
		{
			_nome = nome;
		}
		public void Atualizar()
		{
			AtEixoTeclado (Input.GetAxis (_nome));
		}
		public void AtEixoTeclado(float eixoTeclado)
		{
			_valorEixoTeclado = eixoTeclado;
			AtEstado (_valorEixoComando + _valorEixoTeclado);
		}
		public void AtEixoComando (float eixo)
		{
			_valorEixoComando = eixo;
			AtEstado (_valorEixoComando + _valorEixoTeclado);
		}
		/// <summary>
		/// With the 0.2 margin, a sum of 0.15 gives 0 and -0.5 gives -1.
		/// </summary>
		public int DevDirecao () {
			if (_valorEixoSomado < -_MARGEM_CONTROLOS)
				return -1;
			else if (_valorEixoSomado > _MARGEM_CONTROLOS)
				return 1;
			return 0;
		}
		public float DevEixo () {
			if (System.Math.Abs (_valorEixoSomado) < _MARGEM_CONTROLOS)
				return 0f;
			return _valorEixoSomado;
		}
		public float DevEixoComando() {
			return _valorEixoComando;
		}
		public float DevEixoTeclado() {
			return _valorEixoTeclado;
		}
		/// <summary>
		/// Returns false only while held. In every other state, including Neutro, it returns true
		/// with the current direction, which is 0 when the sum is within the margin.
		/// </summary>
		public bool Premido(out int direcao) {
			direcao = 0;
			if (_estadoAtual == Estado.Mantido)
				return false;
			direcao = DevDirecao ();
			return true;
		}
		/// <summary>
		/// Each call moves at most one step, so Premido and Largado last exactly one update.
		/// Keyboard and controller writes both call this, so an axis can step twice in one frame.
		/// </summary>
		private void AtEstado(float valorEixo)
		{
			_valorEixoSomado = valorEixo;
			switch (_estadoAtual) {
			case Estado.Neutro:
				if (valorEixo < -_MARGEM_CONTROLOS || valorEixo > _MARGEM_CONTROLOS)
					_estadoAtual = Estado.Premido;
				break;
			case Estado.Premido:
				_estadoAtual = Estado.Mantido;
				break;
			case Estado.Mantido:
				if (valorEixo > -_MARGEM_CONTROLOS && valorEixo < _MARGEM_CONTROLOS)
					_estadoAtual = Estado.Largado;
				break;
			case Estado.Largado:
				_estadoAtual = Estado.Neutro;
				break; 
			}
		}
		public string nome{ get { return _nome; } }
	}

	private const float _MARGEM_CONTROLOS = 0.2f;

	public static AoReceberDados aoReceberDados;
	private int _modoCanhoto1 = 1;
	private int _modoCanhoto2 = 1;
	private static List<Botao> _digitais;
	private static List<Eixo> _eixos;
	private static TesteSerial _instancia;
	private bool _reporEixos = false;
	private bool _comandoLigado;
	#endregion AtributosPrivados
	private void Awake()
	{
		// The last instance to wake becomes the one returned by instancia.
		_instancia = this;
		aoReceberDados = new AoReceberDados ();
	}
	private void Start()
	{
		_digitais = new List<Botao> ();
		_eixos = new List<Eixo> ();
		_digitais.Add (new Botao ("digitalA1" ));
		_digitais.Add (new Botao ("digitalA2" ));
		_digitais.Add (new Botao ("digitalB1" ));
		_digitais.Add (new Botao ("digitalB2"));
		_eixos.Add (new Eixo ("Horizontal1"));
		_eixos.Add (new Eixo ("Horizontal2"));
		_eixos.Add (new Eixo ("Vertical1"));
		_eixos.Add (new Eixo ("Vertical2"));
		_eixos.Add (new Eixo ("Horizontal"));
		_eixos.Add (new Eixo ("Vertical"));
	}
	private void FixedUpdate()
	{
		// Only the four player axes read Unity input. Indices 4 and 5 get the sum of the players'
		// keyboard values instead, so 0.5 and -0.5 give 0.
		for (int i = 0; i < 4; i++) {
			_eixos [i].Atualizar ();
		}
		_eixos [4].AtEixoTeclado (_eixos [0].DevEixoTeclado () + _eixos [1].DevEixoTeclado ());
		_eixos [5].AtEixoTeclado (_eixos [2].DevEixoTeclado () + _eixos [3].DevEixoTeclado ());
		if (Serial.portaAberta && !_reporEixos) {
			aoReceberDados.Invoke ();
		}
	}
	private void Update()
	{
		// Without an open port, the handler is invoked every frame here instead of from
		// FixedUpdate.
		if (!Serial.portaAberta) {
			aoReceberDados.Invoke();
			return;
		}

		// Zeroing the controller part also steps each axis's state machine.
		if (_reporEixos) {
			foreach (Eixo e in _eixos) {
				e.AtEixoComando (0f);
			}
		}
	}
	private void LigarComando() {
		_comandoLigado = true;
		// Skips the serial write on the macOS player.
		if (Application.platform != RuntimePlatform.OSXPlayer)
			Serial.Write ("w");
		MenuInicial.instancia.DevJanela (2).GetComponent<Animator> ().SetTrigger ("VemTe");
	}
	private void AoReceberDados(string linha)
	{
		// The first underscore-separated field selects the case. Unknown prefixes only re-sum the
		// shared axes below.
		string[] dados = linha.Split ('_');
		switch (dados [0]) {
		case "A":
			// The first three characters of each field are scaled to -1..1 over that field's
			// range, so 560 in 255..865 gives 0. The vertical pair is negated, and each axis is
			// multiplied by its player's handedness factor. A field shorter than three characters
			// makes Substring throw.
			_eixos [0].AtEixoComando (Mapear (int.Parse(dados[1].Substring(0,3)), 255, 865, -1f, 1f) * _modoCanhoto1);
			_eixos [1].AtEixoComando (Mapear (int.Parse(dados[2].Substring(0,3)), 155, 575, -1f, 1f) * _modoCanhoto2);
			_eixos [2].AtEixoComando (-Mapear (int.Parse(dados[3].Substring(0,3)), 295, 885, -1f, 1f) * _modoCanhoto1);
			_eixos [3].AtEixoComando (-Mapear (int.Parse(dados[4].Substring(0,3)), 130, 575, -1f, 1f) * _modoCanhoto2);
			// Runs once, on the first analog line.
			if (!_comandoLigado)
				LigarComando ();
			break;
		case "digitalA1":
		case "digitalB1":
			// When the player's factor is not 1, A and B are swapped. A value of "0" releases the
			// button; anything else presses it.
			DevBotao(_modoCanhoto1 == 1 ? dados [0] : (dados [0] == "digitalA1" ? "digitalB1" : "digitalA1")).Atualizar (dados [1] != "0");
			break;
		case "digitalA2":
		case "digitalB2":
			DevBotao(_modoCanhoto2 == 1 ? dados [0] : (dados [0] == "digitalA2" ? "digitalB2" : "digitalA2")).Atualizar (dados [1] != "0");
			break;
		}
		_eixos [4].AtEixoComando (_eixos [0].DevEixoComando () + _eixos [1].DevEixoComando ());
		_eixos [5].AtEixoComando (_eixos [2].DevEixoComando () + _eixos [3].DevEixoComando ());
		if (_reporEixos)
			aoReceberDados.Invoke();
	}
	/// <summary>
	/// Verifica se a variavel (join, 'a' de axis) com o nome recebido está premida
	/// </summary>
	/// <returns><c>true</c>, se variavel estiver premida, <c>false</c> caso contrario.</returns>
	/// <param name="digital">Nome</param>
	public static bool DigitalPremido(string digital, bool cliqueContinuo = false)
	{
		switch (digital) {
		
		case "digitalA1":
		case "digitalA2":	
		case "digitalB1":
		case "digitalB2":	
			return DevBotao (digital).Premido (cliqueContinuo);
		// If player 1's button reports true, player 2's is not queried, so its flag is left
		// unchanged.
		case "digitalA":
			if (!DigitalPremido("digitalA1", cliqueContinuo))
				return DigitalPremido("digitalA2", cliqueContinuo);
			return true;
		case "digitalB":
			if (!DigitalPremido ("digitalB1", cliqueContinuo))
				return DigitalPremido ("digitalB2", cliqueContinuo);
			return true;

		}
		return false;
	}
	/// <summary>
	/// Define se a variavel roda com +- 1 evidenciando um canhoto
	/// </summary>
	/// <param name="modo">1 se não for canhoto; -1 se for canhoto</param>
	public void AtModoCanhoto(int modo, int nJogador)
	{
		// Player numbers other than 1 or 2 are ignored. modo multiplies that player's axes, and
		// any value other than 1 swaps its buttons.
		switch (nJogador) {
		case 1:
			_modoCanhoto1 = modo;
			break;
		case 2:
			_modoCanhoto2 = modo;
			break;
		}
	}
	/// <summary>
	/// A linear rescale with no clamping, so readings outside the first range map beyond the
	/// second.
	/// </summary>
	private float Mapear(int valor, float limMin1, float limMax1, float limMin2, float limMax2)
	{
		return (valor - limMin1) / (limMax1 - limMin1) * (limMax2 - limMin2) + limMin2; 
	}
	public bool reporEixos
	{
		set{ _reporEixos = value; }
	}
	/// <summary>
	/// Returns null for an unknown name.
	/// </summary>
	private static Botao DevBotao(string nome)
	{
		foreach (Botao b in _digitais) {
			if (b.nome == nome)
				return b;
		}
		return null;
	}
	public static Eixo DevEixo(string nome)
	{
		foreach (Eixo e in _eixos) {
			if (e.nome == nome)
				return e;
		}
		return null;
	}
	/// <summary>
	/// Indices follow the order set in Start: 0 Horizontal1, 1 Horizontal2, 2 Vertical1, 3
	/// Vertical2, 4 Horizontal, 5 Vertical. Other indices throw.
	/// </summary>
	public static Eixo DevEixo(int indice)
	{
		return _eixos [indice];
	}
	public static TesteSerial instancia{ get { return _instancia; } }
}
