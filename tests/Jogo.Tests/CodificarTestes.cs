/*
 * Codificar's AES round trip.
 */
using Xunit;

public class CodificarTestes
{
    [Fact]
    public void DesencriptarDevolveOTextoEncriptado()
    {
        byte[] encriptado = Codificar.Encriptar("Perguntas à prova");
        Assert.NotEqual("Perguntas à prova"u8.ToArray(), encriptado);
        // The call with no argument is expected to give back the text from the preceding
        // Encriptar, so these two calls must keep this order.
        Assert.Equal("Perguntas à prova", Codificar.Desencriptar());
        Assert.Equal("Perguntas à prova", Codificar.Desencriptar(encriptado));
    }
}
