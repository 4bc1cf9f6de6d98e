/*
 * Encrypts a string to AES bytes and decrypts such bytes back to a string, and every call shares
 * one key and IV held in static fields. Bytes from Encriptar are meant to go to
 * Desencriptar(byte[]), which reverses each stream step in the opposite order.
 */
using UnityEngine;
using System.Security.Cryptography;
using System.IO;

public class Codificar : MonoBehaviour
{
    private const string _hashIV = "AAAAAAAAAAAAAAAAAAAAAA==";
    private const string _hashKey = "AAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAA=";

    private static byte[] iv = System.Convert.FromBase64String(_hashIV);
    private static byte[] key = System.Convert.FromBase64String(_hashKey);
    private static byte[] _encriptado;


    public static byte[] Encriptar(string texto)
    {
        using (AesManaged aesManaged = new AesManaged())
        {
            aesManaged.IV = iv;
            aesManaged.Key = key;

            using (MemoryStream memoryStream = new MemoryStream())
            {
                using (ICryptoTransform encryptor = aesManaged.CreateEncryptor())
                {
                    using (CryptoStream cryptoStream = new CryptoStream(memoryStream, encryptor, CryptoStreamMode.Write))
                    {
                        using (StreamWriter streamWriter = new StreamWriter(cryptoStream))
                        {
                            // StreamWriter encodes the text as UTF-8 before it reaches the cipher.
                            streamWriter.Write(texto);
                        }
                    }
                }

                // ToArray runs only after the writer, crypto stream and encryptor are disposed,
                // because closing the CryptoStream writes the final padded block; ToArray still
                // works on the closed MemoryStream.
                _encriptado = memoryStream.ToArray();
                return _encriptado;
            }
        }
    }

    public static string Desencriptar()
    {
        return Desencriptar(_encriptado);
    }

    public static string Desencriptar(byte[] encriptado)
    {
        using (AesManaged aesManaged = new AesManaged())
        {
            aesManaged.IV = iv;
            aesManaged.Key = key;

            using (MemoryStream memoryStream = new MemoryStream(encriptado))
            {
                using (ICryptoTransform encryptor = aesManaged.CreateDecryptor())
                {
                    using (CryptoStream cryptoStream = new CryptoStream(memoryStream, encryptor, CryptoStreamMode.Read))
                    {
                        using (StreamReader streamWriter = new StreamReader(cryptoStream))
                        {
                            // Reads all decrypted bytes and decodes them as text, undoing the
                            // StreamWriter step of Encriptar.
                            return streamWriter.ReadToEnd();
                        }
                    }
                }

                
            }
        }
    }
}
